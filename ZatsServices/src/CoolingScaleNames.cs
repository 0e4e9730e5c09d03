/*
 * Cooling meter scales; kWh at 0x00 is the only one defined.
 */
using System.ComponentModel;

namespace Zats.Services
{
    public enum CoolingScaleNames : byte
    {
        [Description("0 kWh")]
        ScalekWh = 0x00,
    }
}
