/*
 * Gives byte codes 0x00 to 0x05 for meter types. Each code carries a Description that repeats its
 * hex value, and V6Electricity is a second name for Electric's 0x01.
 */
namespace Zats.Services
{
    public enum MeterTypeNames : byte
    {
        /// <summary>
        /// Invalid is 0x00, the value an uninitialized field of this type holds.
        /// </summary>
        [System.ComponentModel.Description("0x00 Invalid")] Invalid = 0x00,
        [System.ComponentModel.Description("0x01 Electric")] Electric = 0x01,
        [System.ComponentModel.Description("0x02 Gas")] Gas = 0x02,
        [System.ComponentModel.Description("0x03 Water")] Water = 0x03,
        [System.ComponentModel.Description("0x04 Heating")] Heating = 0x04,
        [System.ComponentModel.Description("0x05 Cooling")] Cooling = 0x05,
        // Names the front end uses.
        V6Electricity = Electric
    }
}
