using System;

namespace Zats.Services
{
    /// <summary>
    /// This attribute will be implemented within the terminal class to define an alias name for a application and set the target device
    /// As it is applicable multiple times at one class it can used to device different types of devices.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public sealed class TerminalDeviceMappingAttribute : DeviceMappingAttribute
    {
        public TerminalDeviceMappingAttribute(int number, ChipSeries chipSeries, DevKits devKit, LibTypes library)
            : base(number, chipSeries, devKit, library)
        { }

        public TerminalDeviceMappingAttribute(int number, ChipSeries chipSeries, LibTypes library)
            : this(number, chipSeries, DevKits.Default, library)
        { }

        public TerminalDeviceMappingAttribute(int number, DevKits devKit, LibTypes library)
            : this(number, Zats.Services.ChipSeries.Default, devKit, library)
        { }

        public TerminalDeviceMappingAttribute(int number, LibTypes library)
            : this(number, Zats.Services.ChipSeries.Default, DevKits.Default, library)
        { }

        public TerminalDeviceMappingAttribute(int number, string alias, LibTypes library)
            : this(number, Zats.Services.ChipSeries.Default, DevKits.Default, library)
        {
            Alias = alias;
        }

        /// <summary>
        /// The alias and emulation flag are set after the base constructor runs, so they overwrite
        /// whatever it left in those properties.
        /// </summary>
        public TerminalDeviceMappingAttribute(int number, string alias, bool isEmulated, LibTypes library) 
            : this(number, Zats.Services.ChipSeries.Default, DevKits.Default, library)
        {
            IsEmulated = isEmulated;
            Alias = alias;
        }

        public TerminalDeviceMappingAttribute(int number, string alias)
            : this(number, Zats.Services.ChipSeries.Default, DevKits.Default, LibTypes.Sample)
        {
            Alias = alias;
        }
    }
}
