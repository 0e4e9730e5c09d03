// Stand-in for the maker's Z-Wave library: how a Z-Wave module reports a transmission.
namespace ZWave.Enums
{
    public enum TransmitStatuses : byte
    {
        CompleteOk = 0,
        CompleteNoAcknowledge = 1,
        CompleteFail = 2
    }
}
