/*
 * Names the one-byte pest control event codes 0 to 8 and 254. Trap armed, rearm required, pest
 * detected and pest exterminated each take an odd value carrying a location and the next even
 * value without one.
 */
using System.ComponentModel;
namespace Zats.Services
{
    public enum NotificationPestControlEvents : byte
    {
        [Description("0x00 Idle")]
        StateIdle = 0,
        /// <summary>
        /// In each pair, such as 1 and 2, only the odd value's label notes that a location is
        /// provided.
        /// </summary>
        [Description("0x01 Trap armed (location provided)")]
        TrapArmedWithLocation = 1,
        [Description("0x02 Trap armed")]
        TrapArmed = 2,
        [Description("0x03 Trap rearm required (location provided)")]
        TrapRearmRequiredWithLocation = 3,
        [Description("0x04 Trap rearm required")]
        TrapRearmRequired = 4,
        [Description("0x05 Pest detected (location provided)")]
        PestDetectedWithLocation = 5,
        [Description("0x06 Pest detected")]
        PestDetected = 6,
        [Description("0x07 Pest exterminated (location provided)")]
        PestExterminatedWithLocation = 7,
        [Description("0x08 Pest exterminated")]
        PestExterminated = 8,
        [Description("0xFE Unknown event")]
        UnknownEvent = 254,
    }
}
