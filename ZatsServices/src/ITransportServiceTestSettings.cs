/*
 * Declares per-device setters for segment and CRC overrides; each takes a timesUsed count, and the
 * subsequent-segment forms also take an offset.
 */
using ZWave;

namespace Zats.Services
{
    public interface ITransportServiceTestSettings
    {
        void SetFirstFragmentCRC16(Alias deviceNumber, byte[] crc16, int timesUsed);
        void SetIgnoreFirstSegment(Alias deviceNumber, int timesUsed);
        void SetIgnoreSubsequentSegment (Alias deviceNumber, int offset, int timesUsed);
        void SetSegmentCompleteCmdSessionId (Alias deviceNumber, byte sessionId, int timesUsed);
        void SetSubsequentFragmentCRC16 (Alias deviceNumber, byte[] crc16, int offset, int timesUsed);
    }
}
