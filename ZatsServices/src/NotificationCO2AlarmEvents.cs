/*
 * Names the one-byte carbon dioxide alarm event codes, 0 to 7 plus 254 for an unknown event, each
 * with a Description giving its hex code and label.
 */
using System.ComponentModel;
namespace Zats.Services
{
    public enum NotificationCO2AlarmEvents : byte
    {
        [Description("0x00 Idle")]
        StateIdle = 0,
        /// <summary>
        /// 1 and 2 name the same detection; the label of 1 adds that a location is provided.
        /// </summary>
        [Description("0x01 Carbon dioxide detected (location provided)")]
        CarbonDioxideDetectedWithLocation = 1,
        [Description("0x02 Carbon dioxide detected")]
        CarbonDioxideDetected = 2,
        [Description("0x03 Carbon dioxide test")]
        CarbonDioxideTest = 3,
        [Description("0x04 Replacement required")]
        ReplacementRequired = 4,
        [Description("0x05 Replacement required, End-of-life")]
        ReplacementRequiredEndOfLife = 5,
        [Description("0x06 Alarm silenced")]
        AlarmSilenced = 6,
        [Description("0x07 Maintenance required, planned periodic inspection")]
        MaintenanceRequiredPlannedPeriodicInspection = 7,
        [Description("0xFE Unknown event")]
        UnknownEvent = 254,
    }
}
