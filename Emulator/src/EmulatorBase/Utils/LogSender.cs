using System.Collections.Concurrent;
using EmulatorTest.Interfaces;
using static JsonRPC.Shared.Models.Log.Config;

namespace EmulatorBase.Utils
{
    /// <summary>
    /// Hands the emulator's log lines, the command-class handlers' among them, to Sender in order. It sends on a
    /// thread of its own, so the emulator never waits for the front end.
    /// </summary>
    public class LogSender
    {
        private static readonly Lazy<LogSender> lazy = new Lazy<LogSender>(() => new LogSender());
        private readonly BlockingCollection<(LogLevel, string)> lines = new BlockingCollection<(LogLevel, string)>();

        public static LogSender Instance => lazy.Value;
        public ILogSender Sender { get; set; }

        private LogSender()
        {
            new Thread(() =>
            {
                foreach (var (level, output) in lines.GetConsumingEnumerable())
                {
                    try
                    {
                        Sender?.SendLogToFrontend(level, output);
                    }
                    catch (Exception)
                    {
                        // A line that could not be sent is dropped; the next one is tried.
                    }
                }
            }) { IsBackground = true }.Start();
        }

        public void Send(LogLevel level, string output) => lines.Add((level, output));
    }
}
