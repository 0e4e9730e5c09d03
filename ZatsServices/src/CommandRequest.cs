using System;

namespace Zats.Services
{
    /// <summary>
    /// Serialised to JSON as the PUT body that forwards a method call to a device.
    /// </summary>
    public class CommandRequest
    {
        /// <summary>
        /// The original name of the method that was called
        /// </summary>
        public string MethodName { get; set; }

        /// <summary>
        /// Array of the original method parameters
        /// </summary>
        public object[] Params { get; set; }
    }
}
