using System.ComponentModel;

namespace Zats.Services
{
    /// <summary>
    /// Battery charging status.
    /// </summary>
    public enum BatteryChargingStatusNames : byte
    {
        /// <summary>
        /// devices are not chargeable
        /// </summary>
        [Description("0x00 Discharging")]
        Discharging = 0x00,

        /// <summary>
        /// chargeable devices are charging
        /// </summary>
        [Description("0x01 Charging")]
        Charging = 0x01,

        /// <summary>
        /// chargeable devices have completed charging
        /// </summary>
        [Description("0x02 Maintaining")]
        Maintaining = 0x02,
    }
}
