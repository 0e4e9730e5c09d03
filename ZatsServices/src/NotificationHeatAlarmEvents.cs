/*
 * Names the one-byte heat alarm event codes, 0 to 13 plus 254 for an unknown event. Members are
 * declared out of numeric order, but every value is explicit, so the numbers do not depend on
 * where a member sits.
 */
using System.ComponentModel;
namespace Zats.Services
{
    public enum NotificationHeatAlarmEvents : byte
    {
        [Description("0x00 Idle")]
        StateIdle = 0,
        [Description("0x01 Overheat detected (location provided)")]
        OverheatDetectedWithLocation = 1,
        [Description("0x02 Overheat detected")]
        OverheatDetected = 2,
        /// <summary>
        /// Underheat takes 5 and 6 although it is declared before 3 and 4; reordering these lines
        /// changes no value.
        /// </summary>
        [Description("0x05 Underheat detected (location provided)")]
        UnderHeatDetectedWithLocation = 5,
        [Description("0x06 Underheat detected")]
        UnderHeatDetected = 6,
        [Description("0x03 Rapid temperature rise (location detected)")]
        RapidTemperatureRiseWithLocation = 3,
        [Description("0x04 Rapid temperature rise")]
        RapidTemperatureRise = 4,
        /// <summary>
        /// Rapid temperature fall takes 12 and 13, after the maintenance codes 10 and 11, rather
        /// than sitting next to the rise codes 3 and 4.
        /// </summary>
        [Description("0x0C Rapid temperature fall (location provided)")]
        RapidTemperatureFallWithLocation = 12,
        [Description("0x0D Rapid temperature fall")]
        RapidTemperatureFall = 13,
        [Description("0x07 Heat alarm test")]
        HeatAlarmTest = 7,
        [Description("0x09 Alarm silenced")]
        AlarmSilenced = 9,
        [Description("0x08 Replacement required, End-of-life")]
        ReplacementRequiredEndOfLife = 8,
        [Description("0x0A Mainenance required, dust in device")]
        MaintenanceRequiredDustInDevice = 10,
        [Description("0x0B Maintenance required, planned periodic inspection")]
        MaintenanceRequiredPlannedPeriodicInspection = 11,
        [Description("0xFE Unknown event")]
        UnknownEvent = 254,
    }
}
