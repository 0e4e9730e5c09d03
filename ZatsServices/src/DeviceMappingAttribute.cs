using System;

namespace Zats.Services
{
    /// <summary>
    /// A device a test needs: its number (the alias the test addresses it by), chip series, dev kit and library.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public class DeviceMappingAttribute : Attribute
    {
        public int Number { get; }
        public ChipSeries ChipSeries { get; }
        public DevKits DevKit { get; }
        public LibTypes Library { get; }
        public string Alias { get; set; }
        public bool IsEmulated { get; set; }
        public bool IsTestInterface { get; set; }

        public DeviceMappingAttribute(int number, ChipSeries chipSeries, DevKits devKit, LibTypes library)
        {
            Number = number;
            ChipSeries = chipSeries;
            DevKit = devKit;
            Library = library;
        }
    }
}
