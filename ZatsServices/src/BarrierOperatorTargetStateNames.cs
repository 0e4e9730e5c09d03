/*
 * Target barrier positions as bytes: 0x00 requests close and 0xFF requests open.
 */
using System.ComponentModel;

namespace Zats.Services
{
    public enum BarrierOperatorTargetStateNames : byte
    {
        [Description("0x00 Target close")]
        TargetClose = 0x00,

        [Description("0xFF Target open")]
        TargetOpen = 0xFF,
    }
}
