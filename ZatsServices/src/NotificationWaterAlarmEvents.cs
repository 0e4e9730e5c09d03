/*
 * Names the one-byte water alarm event codes for leaks, level, filter, flow, pressure, temperature
 * and sump pump states, 0 to 11 plus 254 for an unknown event.
 */
using System.ComponentModel;
namespace Zats.Services
{
    public enum NotificationWaterAlarmEvents : byte
    {
        [Description("0x00 Idle")]
        StateIdle = 0,
        /// <summary>
        /// 1 and 2 name the same leak, and 3 and 4 the same level drop; in each pair only the lower
        /// value's label notes a location.
        /// </summary>
        [Description("0x01 Water leak detected (location provided)")]
        WaterLeakDetectedWithLocation = 1,
        [Description("0x02 Water leak detected")]
        WaterLeakDetected = 2,
        [Description("0x03 Water level dropped (location provided)")]
        WaterLevelDroppedWithLocation = 3,
        [Description("0x04 Water level dropped")]
        WaterLevelDropped = 4,
        [Description("0x05 Replace water filter")]
        ReplaceWaterFilter = 5,
        [Description("0x06 Water flow alarm")]
        WaterFlowAlarm = 6,
        [Description("0x07 Water pressure alarm")]
        WaterPressureAlarm = 7,
        [Description("0x08 Water temperatur alarm")]
        WaterTemperatureAlarm = 8,
        [Description("0x09 Water level alarm")]
        WaterLevelAlarm = 9,
        /// <summary>
        /// 10 and 11 cover the sump pump, one for active and one for failure.
        /// </summary>
        [Description("0x0A Sump pump active")]
        SumpPumpActive = 10,
        [Description("0x0B Sump pump failure")]
        SumpPumpFailure = 11,
        [Description("0xFE Unknown event")]
        UnknownEvent = 254,
    }
}
