using System.ComponentModel;

namespace Zats.Services
{
    /// <summary>
    /// The gas scale supported by this test.
    /// </summary>
    public enum GasScaleNames : byte
    {
        /// <summary>
        /// The scale pulse count
        /// </summary>
        [Description("3 Pulse Count")]
        ScalePulseCount = 0x03,

        /// <summary>
        /// The scale cubic meter
        /// </summary>
        [Description("0 Cubic Meter")]
        ScaleCubicMeter = 0x00,

        /// <summary>
        /// The scale cubic feet
        /// </summary>
        [Description("1 Cubic Feet")]
        ScaleCubicFeet = 0x01,
    }
}
