using System.ComponentModel;

namespace Zats.Services
{
    /// <summary>
    /// Represents Z-Wave Firmware Md command class activation status.
    /// </summary>
    public enum FirmwareMdActivationStatusNames : byte
    {
        [Description("0x00 Version mismatch")]
        VersionMismatch = 0x00,

        [Description("0x01 Activation error")]
        ActivationError = 0x01,

        /// <summary>
        /// Success is 0xFF, not 0x00; 0x00 is VersionMismatch, which is also the value of an unset
        /// field.
        /// </summary>
        [Description("0xFF success")]
        Success = 0xFF
    }
}
