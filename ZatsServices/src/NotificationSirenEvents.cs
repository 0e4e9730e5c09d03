/*
 * Names the one-byte siren event codes: 0 for idle, 1 for an active siren and 254 for an unknown
 * event.
 */
using System.ComponentModel;
namespace Zats.Services
{
    public enum NotificationSirenEvents : byte
    {
        [Description("0x00 Idle")]
        StateIdle = 0,
        [Description("0x01 Siren active")]
        SirenActive = 1,
        [Description("0xFE Unknown event")]
        UnknownEvent = 254,
    }
}
