/*
 * Lists the display settings for each log level, an abbreviation plus console and WPF colour
 * names, and finds the entry for a given level; ConsoleLogger reads it for every line it writes.
 */
using JsonRPC.Shared.Models.Log;
using static JsonRPC.Shared.Models.Log.Config;
using System.Collections.Generic;
using System.Linq;

namespace JsonRPC.Shared.Static
{
    public class LogConfig
    {
        public static readonly IEnumerable<Config> Configs = new List<Config>()
        {
            new Config() {
                Level = LogLevel.Verbose,
                Abbreviation = "VRB",
                ConsoleColor = System.ConsoleColor.DarkGray,
                WpfColor = "DarkGray"
            },
            new Config() {
                Level = LogLevel.Debug,
                Abbreviation = "DBG",
                ConsoleColor = System.ConsoleColor.Gray,
                WpfColor = "Gray"
            },
            new Config() {
                Level = LogLevel.Info,
                Abbreviation = "INF",
                ConsoleColor = System.ConsoleColor.White,
                WpfColor = "White"
            },
            new Config() {
                Level = LogLevel.Error,
                Abbreviation = "ERR",
                ConsoleColor = System.ConsoleColor.Red,
                WpfColor = "Red"
            },
            new Config() {
                Level = LogLevel.Output,
                Abbreviation = "OUT",
                ConsoleColor = System.ConsoleColor.Cyan,
                WpfColor = "Cyan"
            }
        };

        /// <summary>
        /// Searches in list order and returns null for a level with no entry, so every level
        /// ConsoleLogger writes needs one here; each of the five levels shown appears once.
        /// </summary>
        public static Config GetConfig(LogLevel level) => Configs.FirstOrDefault(c => c.Level == level);
    }
}
