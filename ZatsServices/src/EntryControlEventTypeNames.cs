/*
 * Entry Control event types as byte codes. Values 0x00 to 0x18 carry Description labels. The
 * front-end names that follow either alias one of those codes or take new codes from 0x19 to 0x2B
 * in declaration order, continuing past Test.
 */
using System.ComponentModel;

namespace Zats.Services
{
    public enum EntryControlEventTypeNames : byte
    {
        [Description("0x00 Caching")]
        Caching = 0x00,

        [Description("0x01 Cached keys")]
        CachedKeys = 0x01,

        [Description("0x02 Enter")]
        Enter = 0x02,

        [Description("0x03 Disarm all")]
        DisarmAll = 0x03,

        [Description("0x04 Arm all")]
        ArmAll = 0x04,

        [Description("0x05 Arm away")]
        ArmAway = 0x05,

        [Description("0x06 Arm home")]
        ArmHome = 0x06,

        [Description("0x07 Exit delay")]
        ExitDelay = 0x07,

        [Description("0x08 Arm 1")]
        Arm1 = 0x08,

        [Description("0x09 Arm 2")]
        Arm2 = 0x09,

        [Description("0x0A Arm 3")]
        Arm3 = 0x0A,

        [Description("0x0B Arm 4")]
        Arm4 = 0x0B,

        [Description("0x0C Arm 5")]
        Arm5 = 0x0C,

        [Description("0x0D Arm 6")]
        Arm6 = 0x0D,

        [Description("0x0E RFID")]
        Rfid = 0x0E,

        [Description("0x0F Bell")]
        Bell = 0x0F,

        [Description("0x10 Fire")]
        Fire = 0x10,

        [Description("0x11 Police")]
        Police = 0x11,

        [Description("0x12 Alert panic")]
        AlertPanic = 0x12,

        [Description("0x13 Alert medical")]
        AlertMedical = 0x13,

        [Description("0x14 Gate open")]
        GateOpen = 0x14,

        [Description("0x15 Gate close")]
        GateClose = 0x15,

        [Description("0x16 Lock")]
        Lock = 0x16,

        [Description("0x17 Unlock")]
        Unlock = 0x17,

        [Description("0x18 Test")]
        Test = 0x18,
        // Names the front end uses; those without a counterpart above follow the last event type.
        CachingOfKeysStarted = Caching,
        /// <summary>
        /// CachedKeysAreReported aliases CachedKeys (0x01), just as CachingOfKeysStarted aliases
        /// Caching (0x00).
        /// </summary>
        CachedKeysAreReported = CachedKeys,
        /// <summary>
        /// This is the first front-end-only name, one above Test (0x18); the new codes then run
        /// consecutively without gaps through 0x2B.
        /// </summary>
        CachedKeysAreReportedButTheyAreInvalid = 0x19,
        NonSecureKeyMessageReceived = 0x1A,
        KeyPressed = 0x1B,
        KeyReleased = 0x1C,
        KeyHeldDown = 0x1D,
        InvalidCodeEntered = 0x1E,
        /// <summary>
        /// The four arm attempts reuse Arm1 to Arm4 (0x08 to 0x0B), so they add no new codes.
        /// </summary>
        Arm1Attempt = Arm1,
        Arm2Attempt = Arm2,
        Arm3Attempt = Arm3,
        Arm4Attempt = Arm4,
        /// <summary>
        /// Disarm attempts have no matching event above, so they resume the new run at 0x1F, after
        /// InvalidCodeEntered (0x1E).
        /// </summary>
        Disarm1Attempt = 0x1F,
        Disarm2Attempt = 0x20,
        Disarm3Attempt = 0x21,
        Disarm4Attempt = 0x22,
        Alarm1Attempt = 0x23,
        Alarm2Attempt = 0x24,
        Alarm3Attempt = 0x25,
        Alarm4Attempt = 0x26,
        ASCIICharRXTimeout = 0x27,
        MDCheckRX = 0x28,
        MDCheckSRX = 0x29,
        AddCodeAttempt = 0x2A,
        /// <summary>
        /// This is the last code, 0x2B; a new front-end-only name added after it would take 0x2C.
        /// </summary>
        DeleteCodeAttempt = 0x2B
    }
}
