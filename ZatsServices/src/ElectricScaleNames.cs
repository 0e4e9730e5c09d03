/*
 * Electric meter scales as byte codes 0x00 to 0x09, each Description starting with its decimal
 * code.
 */
using System.ComponentModel;

namespace Zats.Services
{
    public enum ElectricScaleNames : byte
    {
        [Description("0 kWh")]
        ScalekWh = 0x00,

        [Description("1 kVAh")]
        ScalekVAh = 0x01,

        [Description("2 W")]
        ScaleW = 0x02,

        [Description("3 Pulse Count")]
        ScalePulseCount = 0x03,

        [Description("4 V")]
        ScaleV = 0x04,

        [Description("5 A")]
        ScaleA = 0x05,

        [Description("6 Power Factor")]
        ScalePowerFactor = 0x06,

        /// <summary>
        /// Code 0x07 is skipped; the values jump from 0x06 to 0x08.
        /// </summary>
        [Description("8 kVar")]
        ScalekVar = 0x08,

        [Description("9 kVarh")]
        ScalekVarh = 0x09,
    }
}
