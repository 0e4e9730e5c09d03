/*
 * Firmware update status report codes: 0x00 to 0x08 name failures, 0xFD and 0xFE name waiting
 * states, and 0xFF is success.
 */
using System.ComponentModel;

namespace Zats.Services
{
    /// <summary>
    /// Represents Z-Wave Firmware Md command class status report.
    /// </summary>
    public enum FirmwareMdStatusReportNames : byte
    {
        [Description("0x00 Checksum error")]
        ChecksumError = 0x00,

        [Description("0x01 Sequence error")]
        SequenceError = 0x01,

        [Description("0x02 Invalid manufacturer ID")]
        InvalidManufacturerId = 0x02,

        [Description("0x03 Invalid firmware ID")]
        InvalidFirmwareId = 0x03,

        [Description("0x04 Invalid target")]
        InvalidTarget = 0x04,

        [Description("0x05 Invalid file header info")]
        InvalidFileHeaderInfo = 0x05,

        [Description("0x06 Invalid file header format")]
        InvalidFileHeaderFormat = 0x06,

        [Description("0x07 Insufficient memory")]
        InsufficientMemory = 0x07,

        /// <summary>
        /// A hardware version mismatch is 0x08 here but 0x04 in the request and prepare status
        /// lists.
        /// </summary>
        [Description("0x08 Invalid hardware version")]
        InvalidHardwareVersion = 0x08,

        /// <summary>
        /// The waiting codes sit just below Success at 0xFD and 0xFE, so a check for 0xFF alone
        /// treats them as not successful.
        /// </summary>
        [Description("0xFD Waiting for activation")]
        WaitingForActivation = 0xFD,

        [Description("0xFE Waiting for restart")]
        WaitingForRestart = 0xFE,

        [Description("0xFF Success")]
        Success = 0xFF,
    }
}
