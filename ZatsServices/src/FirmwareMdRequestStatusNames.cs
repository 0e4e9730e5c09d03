/*
 * Status codes for a firmware update request: 0x00 to 0x06 describe rejections, while 0xFF reports
 * that the transfer is starting.
 */
using System.ComponentModel;

namespace Zats.Services
{
    /// <summary>
    /// Represents Z-Wave Firmware Md command class request status.
    /// </summary>
    public enum FirmwareMdRequestStatusNames : byte
    {
        [Description("0x00 Invalid IDs")]
        InvalidIds = 0x00,

        [Description("0x01 No authentication")]
        NoAuth = 0x01,

        [Description("0x02 Invalid fragment size")]
        InvalidFragmentSize = 0x02,

        [Description("0x03 Is not upgradable")]
        IsNotUpgradable = 0x03,

        [Description("0x04 Invalid hardware version")]
        InvalidHardwareVersion = 0x04,

        /// <summary>
        /// Busy and BatteryLow (0x05, 0x06) extend past the prepare-status list, which stops at
        /// 0x04.
        /// </summary>
        [Description("0x05 Busy")]
        Busy = 0x05,

        [Description("0x06 Battery low")]
        BatteryLow = 0x06,

        [Description("0xFF Initiating transfer")]
        InitiatingTransfer = 0xFF,
    }
}
