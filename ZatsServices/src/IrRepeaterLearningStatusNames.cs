/*
 * Gives byte codes for learning status, each with a Description repeating its hex value.
 */
namespace Zats.Services
{
    public enum IrRepeaterLearningStatusNames : byte
    {
        [System.ComponentModel.Description("0x00 Fail buffer overflow")]FailBufferOverflow = 0x00,
        [System.ComponentModel.Description("0x01 Fail stopped")]FailStopped = 0x01,
        [System.ComponentModel.Description("0x02 Fail timeout")]FailTimeout = 0x02,
        /// <summary>
        /// Success is 0xFF, while the failure codes are the low values 0x00 to 0x02.
        /// </summary>
        [System.ComponentModel.Description("0xFF Success")]Success = 0xFF
    }
}
