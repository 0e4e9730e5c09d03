/*
 * Device ID kinds as bytes; values start at 0x01, so 0x00 has no name.
 */
using System.ComponentModel;

namespace Zats.Services
{
    public enum DeviceIdTypeNames : byte
    {
        [Description("0x01 Serial Number")]
        SerialNumber = 0x01,

        [Description("0x02 Pseudo Random")]
        PseudoRandom = 0x02,
    }
}
