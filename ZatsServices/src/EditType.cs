using System;

namespace Zats.Services
{
    /// <summary>
    /// Edit permissions
    /// </summary>
    [Flags]
    public enum EditType
    {
        /// <summary>
        /// Readonly is zero, so HasFlag(Readonly) is always true; test it with == instead.
        /// </summary>
        Readonly = 0,
        Config = 1,
        Edit = 2,
        View = 4,
        // The names the front end reads, standing for the flags above.
        Endpoints = Config,
        ExposedOnlyWhenConfiguringSupport = Config,
        Runtime = Edit,
        ExposedOnlyWhenRuntimeSupport = Edit,
        StaticFirst = View,
        ExposedInView = View,
        ReadWrite = Config | View
    }
}
