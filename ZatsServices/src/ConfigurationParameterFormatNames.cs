/*
 * Configuration parameter value formats as byte codes 0x00 to 0x03.
 */
using System.ComponentModel;

namespace Zats.Services
{
    public enum ConfigurationParameterFormatNames : byte
    {
        [Description("0x00 Signed Integer")]
        SignedInt = 0x00,

        [Description("0x01 Unsigned Integer")]
        UnsignedInt = 0x01,

        [Description("0x02 Enumerated")]
        Enumerated = 0x02,

        [Description("0x03 Bit Field")]
        BitField = 0x03,
        // Names the front end uses.
        SignedInteger = SignedInt,
        /// <summary>
        /// The long-form aliases resolve to the SignedInt and UnsignedInt values, 0x00 and 0x01.
        /// </summary>
        UnsignedInteger = UnsignedInt
    }
}
