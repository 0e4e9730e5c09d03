/*
 * Device options; there is no [Flags] attribute, though the values 0x01, 0x02, 0x10 and 0x20 are
 * distinct bits.
 */
namespace Zats.Services
{
    /// <summary>
    /// Device options.
    /// </summary>
    public enum DeviceOptions
    {
        NoneListening = 0x00,
        Listening = 0x01,
        OptionalFunctionality = 0x02,
        FreqListeningMode1000ms = 0x10,
        FreqListeningMode250ms = 0x20
    }
}
