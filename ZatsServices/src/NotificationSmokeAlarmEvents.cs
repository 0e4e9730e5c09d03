/*
 * Names the one-byte smoke alarm event codes 0 to 8 and 254, each with a Description giving its
 * hex code and label. Declaration order differs from numeric order, but every value is explicit.
 */
using System.ComponentModel;
namespace Zats.Services
{
    public enum NotificationSmokeAlarmEvents : byte
    {
        [Description("0x00 Idle")]
        StateIdle = 0,
        [Description("0x01 Smoke detected (location provided)")]
        SmokeDetectedWithLocation = 1,
        [Description("0x02 Smoke detected")]
        SmokeDetected = 2,
        [Description("0x03 Smoke alarm test")]
        SmokeAlarmTest = 3,
        /// <summary>
        /// AlarmSilenced is 6 though declared before 4 and 5; Enum.GetValues still lists it after
        /// 5.
        /// </summary>
        [Description("0x06 Alarm silenced")]
        AlarmSilenced = 6,
        [Description("0x04 Replacement required")]
        ReplacementRequired = 4,
        [Description("0x05 Replacement required, End-of-life")]
        ReplacementRequiredEndOfLife = 5,
        [Description("0x07 Maintenance required, planned periodic inspection")]
        MaintenanceRequiredPlannedPeriodicInspection = 7,
        /// <summary>
        /// Dust in device is 8 here but 10 in the heat alarm set, so a code means something only
        /// within its own enum.
        /// </summary>
        [Description("0x08 Maintenance required, dust in device")]
        MaintenanceRequiredDustInDevice = 8,
        [Description("0xFE Unknown event")]
        UnknownEvent = 254,
    }
}
