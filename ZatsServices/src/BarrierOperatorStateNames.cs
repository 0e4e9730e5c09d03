/*
 * Barrier operator positions as byte codes: 0x00 closed, 0xFF open, and 0xFC to 0xFE for the
 * moving and stopped states.
 */
using System.ComponentModel;

namespace Zats.Services
{
    public enum BarrierOperatorStateNames : byte
    {
        [Description("0x00 Closed")]
        Closed = 0x00,

        [Description("0xFC Closing")]
        Closing = 0xFC,

        [Description("0xFD Stopped")]
        Stopped = 0xFD,

        [Description("0xFE Opening")]
        Opening = 0xFE,

        [Description("0xFF Open")]
        Open = 0xFF,
    }
}
