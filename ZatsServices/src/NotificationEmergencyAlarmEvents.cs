/*
 * Names the one-byte emergency alarm event codes, 1 to 4 for the service to contact or a panic
 * alert, plus 0 for idle and 254 for an unknown event.
 */
using System.ComponentModel;
namespace Zats.Services
{
    public enum NotificationEmergencyAlarmEvents : byte
    {
        [Description("0x00 Idle")]
        StateIdle = 0,
        [Description("0x01 Contact police")]
        ContactPolice = 1,
        [Description("0x02 Contact fire service")]
        ContactFireService = 2,
        [Description("0x03 Contact medical service")]
        ContactMedicalService = 3,
        [Description("0x04 Panic alert")]
        PanicAlert = 4,
        [Description("0xFE Uunknown event")]
        UnknownEvent = 254,
    }
}
