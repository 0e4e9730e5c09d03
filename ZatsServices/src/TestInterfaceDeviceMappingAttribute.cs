/*
 * Marks a class with a numbered device mapping that is flagged as a test interface. Every overload
 * chains into the four-argument constructor, which forwards to the base and sets IsTestInterface.
 * Overloads that omit the chip series or dev kit fill them with Default.
 */
using System;

namespace Zats.Services
{
    /// <summary>
    /// AllowMultiple lets one class carry several mappings, and Inherited = false keeps subclasses
    /// from picking them up.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public sealed class TestInterfaceDeviceMappingAttribute : DeviceMappingAttribute
    {
        public TestInterfaceDeviceMappingAttribute(int number, ChipSeries chipSeries, DevKits devKit, LibTypes library)
            : base(number, chipSeries, devKit, library)
        {
            // Set here rather than in each overload, so every chained constructor gets it.
            IsTestInterface = true;
        }
        public TestInterfaceDeviceMappingAttribute(int number, ChipSeries chipSeries, LibTypes library)
            : this(number, chipSeries, DevKits.Default, library) { }
        public TestInterfaceDeviceMappingAttribute(int number, DevKits devKit, LibTypes library)
            : this(number, Zats.Services.ChipSeries.Default, devKit, library) { }
        public TestInterfaceDeviceMappingAttribute(int number, LibTypes library) 
            : this(number, Zats.Services.ChipSeries.Default, Zats.Services.DevKits.Default, library) { }
        public TestInterfaceDeviceMappingAttribute(int number, string alias, LibTypes library) 
            : this(number, Zats.Services.ChipSeries.Default, Zats.Services.DevKits.Default, library) 
        {
            this.Alias = alias;
        }
        public TestInterfaceDeviceMappingAttribute(int number, string alias, bool isEmulated, LibTypes library)
            : this(number, Zats.Services.ChipSeries.Default, Zats.Services.DevKits.Default, library)
        {
            IsEmulated = isEmulated;
            // Assigned after the chained constructors finish, so this alias is the value kept.
            this.Alias = alias;
        }
        // sample is hardcoded LibTypes
        public TestInterfaceDeviceMappingAttribute(int number, string alias)
            : this(number, Zats.Services.ChipSeries.Default, Zats.Services.DevKits.Default, LibTypes.Sample)
        {
            this.Alias = alias;
        }
    }
}
