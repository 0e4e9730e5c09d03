/*
 * Names the one-byte system event codes for hardware and software failure, heartbeat, tampering,
 * emergency shutoff and digital input states, plus 254 for an unknown event.
 */
using System.ComponentModel;
namespace Zats.Services
{
    public enum NotificationSystemEvents : byte
    {
        [Description("0x00 Idle")]
        StateIdle = 0,
        [Description("0x01 System hardware failure")]
        SystemHardwareFailure = 0x01,
        /// <summary>
        /// The code-provided failures take 3 and 4 while the plain failures take 1 and 2, so
        /// hardware is 1 and 3 and software is 2 and 4.
        /// </summary>
        [Description("0x03 System hardware failure (code provided)")]
        SystemHardwareFailure_CodeProvided = 0x03,
        [Description("0x02 System software failure")]
        SystemSoftwareFailure = 0x02,
        [Description("0x04 System software failure (code provided)")]
        SystemSoftwareFailure_CodeProvided = 0x04,
        [Description("0x05 Heartbeat")]
        Heartbeat = 5,
        [Description("0x06 Tampering, product cover removed")]
        Tampering_ProductCoverRemoved = 6,
        [Description("0x07 Emergency shutoff")]
        EmergencyShutoff = 0x07,
        /// <summary>
        /// Values skip 8 and go from 7 to 9. A byte 8 cast to this type names no member, and
        /// ToString gives "8".
        /// </summary>
        [Description("0x09 Digital input high state")]
        DigitalInputHighState = 0x09,
        [Description("0x0A Digital input low state")]
        DigitalInputLowState = 0x0A,
        [Description("0x0B Digital input open")]
        DigitalInputOpen = 0x0B,
        [Description("0xFE Unknown event")]
        UnknownEvent = 254,
    }
}
