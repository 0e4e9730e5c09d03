using System.ComponentModel;

namespace Zats.Services
{
    /// <summary>
    /// Battery replace/recharge status.
    /// </summary>
    public enum BatteryReplaceRechargeStatusNames : byte
    {
        /// <summary>
        /// battery level is above the low battery level
        /// </summary>
        [Description("0x00 Ok")]
        Ok = 0x00,

        /// <summary>
        /// Batter level is below low battery level
        /// </summary>
        [Description("0x01 Soon")]
        Soon = 0x01,

        /// <summary>
        /// Battery needs charging/replacement
        /// </summary>
        [Description("0x03 Now")]
        Now = 0x03,
    }
}
