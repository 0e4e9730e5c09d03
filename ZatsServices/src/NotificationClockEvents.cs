/*
 * Names the one-byte clock notification event codes 0 to 3 and 254 for an unknown event, each
 * labelled through its Description.
 */
using System.ComponentModel;
namespace Zats.Services
{
    public enum NotificationClockEvents : byte
    {
        [Description("0x00 Idle")]
        StateIdle = 0,
        [Description("0x01 Wake up alert")]
        WakeUpAlert = 1,
        [Description("0x02 Timer ended")]
        TimerEnded = 2,
        [Description("0x03 Time remaining")]
        TimeRemaining = 3,
        [Description("0xFE Unknown event")]
        UnknownEvent = 254,
    }
}
