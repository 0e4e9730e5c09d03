/*
 * Names indicator properties by their byte codes. Each member's Description attribute repeats its
 * hex code and gives a readable label. The last four members are second names for values defined
 * above them.
 */
namespace Zats.Services
{
    public enum IndicatorPropertyNames : byte
    {
        [System.ComponentModel.Description("0x01 Specific Level")] SpecificLevel = 0x01,
        [System.ComponentModel.Description("0x02 On Off")] OnOff = 0x02,
        [System.ComponentModel.Description("0x03 On Off Periods")] OnOffPeriods = 0x03,
        [System.ComponentModel.Description("0x04 On Off Cycles")] OnOffCycles = 0x04,
        [System.ComponentModel.Description("0x05 On Time")] OnTime = 0x05,
        [System.ComponentModel.Description("0x06 Timeout Min")] TimeoutMin = 0x06,
        [System.ComponentModel.Description("0x07 Timeout Sec")] TimeoutSec = 0x07,
        [System.ComponentModel.Description("0x08 Timeout 1/100 Sec")] TimeoutHSec = 0x08,
        [System.ComponentModel.Description("0x09 Volume")] Volume = 0x09,
        /// <summary>
        /// The value is 0x10 (16), so codes 0x0A to 0x0F have no member.
        /// </summary>
        [System.ComponentModel.Description("0x10 Advertise Sleep")] AdvertiseSleep = 0x10,
        // Names the front end uses for properties above.
        Low = SpecificLevel,
        /// <summary>
        /// These aliases share values with earlier members, so ToString on such a value may give
        /// either name.
        /// </summary>
        Status = OnOff,
        HoursMinutes = TimeoutMin,
        Timeout = TimeoutSec
    }
}
