/*
 * Names the one-byte weather alarm event codes for rain, moisture and freeze, plus 0 for idle and
 * 254 for an unknown event.
 */
using System.ComponentModel;
namespace Zats.Services
{
    public enum NotificationWeatherAlarmEvents : byte
    {
        [Description("0x00 Idle")]
        StateIdle = 0,
        [Description("0x01 rain alarm")]
        RainAlarm = 1,
        [Description("0x02 Moisture alarm")]
        MoistureAlarm = 2,
        [Description("0x03 Freeze alarm")]
        FreezeAlarm = 3,
        [Description("0xFE Unknown event")]
        UnknownEvent = 254,
    }
}
