/*
 * Names the one-byte irrigation event codes for schedule and valve table runs, plus a
 * not-configured code and 254 for an unknown event.
 */
using System.ComponentModel;
namespace Zats.Services
{
    public enum NotificationIrrigationEvents : byte
    {
        [Description("0x00 Idle")]
        StateIdle = 0,
        [Description("0x01 Schedule started")]
        ScheduleStarted = 1,
        [Description("0x02 Schedule finished")]
        ScheduleFinished = 2,
        [Description("0x03 Valve table run started")]
        ValveTableRunStarted = 3,
        [Description("0x04 Valve table run finished")]
        ValveTableRunFinished = 4,
        /// <summary>
        /// 5 marks a device that is not configured, unlike 1 to 4, which mark the start and end of
        /// runs.
        /// </summary>
        [Description("0x05 Device is not configured")]
        DeviceIsNotConfigured = 5,
        [Description("0xFE Unknown event")]
        UnknownEvent = 254,
    }
}
