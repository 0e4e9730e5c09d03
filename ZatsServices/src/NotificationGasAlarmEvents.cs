/*
 * Names the one-byte gas alarm event codes. Combustible and toxic gas each take a pair, the odd
 * value carrying a location and the even value not, before the test and replacement codes.
 */
using System.ComponentModel;
namespace Zats.Services
{
    public enum NotificationGasAlarmEvents : byte
    {
        [Description("0x00 Idle")]
        StateIdle = 0,
        /// <summary>
        /// 1 and 2 cover combustible gas and 3 and 4 cover toxic gas; in each pair the lower value
        /// is the one whose label notes a location.
        /// </summary>
        [Description("0x01 Combustible gas detected (location provided)")]
        CombustibleGasDetectedWithLocation = 1,
        [Description("0x02 Combustible gas detected")]
        CombustibleGasDetected = 2,
        [Description("0x03 Toxic gas detected (location provided)")]
        ToxicGasDetectedWithLocation = 3,
        [Description("0x04 Toxic gas detected")]
        ToxicGasDetected = 4,
        [Description("0x05 Gas alarm test")]
        GasAlarmTest = 5,
        [Description("0x06 Replacement required")]
        ReplacementRequired = 6,
        [Description("0xFE Unknown event")]
        UnknownEvent = 254,
    }
}
