/*
 * Names the one-byte carbon monoxide alarm event codes, 0 to 7 plus 254 for an unknown event, with
 * the same numbering and labels as the carbon dioxide set apart from the gas named.
 */
using System.ComponentModel;
namespace Zats.Services
{
    public enum NotificationCOAlarmEvents : byte
    {
        /// <summary>
        /// 0 is also the default of this byte enum, so an unassigned value reads as idle.
        /// </summary>
        [Description("0x00 Idle")]
        StateIdle = 0,
        [Description("0x01 Carbon monoxide detected (location provided)")]
        CarbonMonoxideDetectedWithLocation = 1,
        [Description("0x02 Carbon monoxide detected")]
        CarbonMonoxideDetected = 2,
        [Description("0x03 Carbon monoxide test")]
        CarbonMonoxideTest = 3,
        [Description("0x04 Replacement required")]
        ReplacementRequired = 4,
        [Description("0x05 Replacement required End-of-life")]
        ReplacementRequiredEndOfLife = 5,
        [Description("0x06 Alarm silenced")]
        AlarmSilenced = 6,
        [Description("0x07 Maintenance required, planned periodic inspection")]
        MaintenanceRequiredPlannedPeriodicInspection = 7,
        [Description("0xFE Unknown event")]
        UnknownEvent = 254,
    }
}
