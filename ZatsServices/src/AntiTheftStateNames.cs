/*
 * Anti-theft lock states as bytes, each described by hex code and label.
 */
using System.ComponentModel;

namespace Zats.Services
{
    public enum AntiTheftStateNames : byte
    {
        [Description("0x00 Unlocked")]
        Unlocked = 0x00,

        [Description("0x01 Locked")]
        Locked = 0x01
    }
}
