using static JsonRPC.Shared.Models.Log.Config;

namespace EmulatorTest.Interfaces
{
    /// <summary>
    /// Where the emulator's log lines go (the back end sends them to the front end).
    /// </summary>
    public interface ILogSender
    {
        void SendLogToFrontend(LogLevel level, string output);
    }
}
