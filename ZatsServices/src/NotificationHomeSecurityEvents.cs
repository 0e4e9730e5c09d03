/*
 * Names the one-byte home security event codes for intrusion, tampering, glass breakage, motion
 * and interference, plus 254 for an unknown event. The odd values 1, 5 and 7 carry a location, and
 * the even value after each does not.
 */
using System.ComponentModel;
namespace Zats.Services
{
    public enum NotificationHomeSecurityEvents : byte
    {
        [Description("0x00 Idle")]
        StateIdle = 0,
        [Description("0x01 Intrusion detected (location provided)")]
        IntrusionWithLocation = 1,
        [Description("0x02 Intrusion detected")]
        Intrusion = 2,
        /// <summary>
        /// Tampering takes 3, 4 and 9, so the tampering codes are not contiguous; a check for
        /// tampering must test each of them.
        /// </summary>
        [Description("0x03 Tampering, product cover removed")]
        Tampering_ProductCoverRemoved = 3,
        [Description("0x04 Tampering, invalid code")]
        Tampering_InvalidCode = 4,
        [Description("0x05 Glass breakage (location provided)")]
        GlassBreakageWithLocation = 5,
        [Description("0x06 Glass breakage")]
        GlassBreakage = 6,
        [Description("0x07 Motion detection (location provided)")]
        MotionDetectionWithLocation = 7,
        [Description("0x08 Motion detection")]
        MotionDetection = 8,
        [Description("0x09 Tampering, product moved")]
        TamperingProductMoved = 9,
        [Description("0x0A Impact detected")]
        ImpactDetected = 10,
        [Description("0x0B Magnetic field interference detected")]
        MagneticFieldInterferenceDetected = 11,
        [Description("0x0C RF jamming detected")]
        RfJammingDetected = 12,
        /// <summary>
        /// 254 is the only member outside the 0 to 12 range.
        /// </summary>
        [Description("0xFE Unknown event")]
        UnknownEvent = 254,
    }
}
