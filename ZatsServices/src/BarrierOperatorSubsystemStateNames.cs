/*
 * Byte on/off states for a barrier operator subsystem.
 */
using System.ComponentModel;

namespace Zats.Services
{
    public enum BarrierOperatorSubsystemStateNames : byte
    {
        [Description("0x00 Off")]
        Off = 0x00,

        [Description("0xFF On")]
        On = 0xFF,
        // Names the front end uses.
        Inactivate = Off,
        /// <summary>
        /// Like Inactivate, this alias has the same 0x00 value as Off.
        /// </summary>
        NotInitialized = Off
    }
}
