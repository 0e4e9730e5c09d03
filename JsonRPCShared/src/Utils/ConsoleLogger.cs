/*
 * A lazily created single logger that drops lines below its configured level, prefixes each kept
 * line with the time of day and the level's abbreviation from LogConfig, and hands it to an
 * ILogWriter that must be assigned before the first line is written.
 */
using System;
using JsonRPC.Shared.Models.Log;
using JsonRPC.Shared.Interfaces;
using static JsonRPC.Shared.Models.Log.Config;
using JsonRPC.Shared.Static;

namespace JsonRPC.Shared.Utils
{
    public class ConsoleLogger
    {
        private static readonly Lazy<ConsoleLogger> lazy = new Lazy<ConsoleLogger>(() => new ConsoleLogger());
        private static readonly LogLevel configuredLevel = LogLevel.Verbose;
        private ILogWriter logWriter;
        public static ConsoleLogger Instance => lazy.Value;
        public ILogWriter LogWriter { get => logWriter; set => logWriter = value; }

        public void WriteLog(LogLevel level, string output)
        {
            // Compares by LogLevel's order, so a line is written only when its level is at or
            // above configuredLevel.
            if (level >= configuredLevel)
            {
                var config = LogConfig.GetConfig(level);
                // Produces e.g. "14:03:07.1234567 [INF]", the time of day in TimeSpan format.
                string timestamp = $"{DateTime.Now.TimeOfDay} [{config.Abbreviation}]";
                this.LogWriter.WriteLine(config, timestamp, output);
            }
        }
        public void Verbose(string output) => WriteLog(LogLevel.Verbose, output);
        public void Debug(string output) => WriteLog(LogLevel.Debug, output);
        public void Info(string output) => WriteLog(LogLevel.Info, output);
        public void Error(string output) => WriteLog(LogLevel.Error, output);
        public void Output(string output) => WriteLog(LogLevel.Output, output);
    }
}
