namespace JsonRPC.Shared.Models.Log
{
    /// <summary>
    /// How one log level is shown.
    /// </summary>
    public class Config
    {
        /// <summary>
        /// Ascending order: ConsoleLogger drops levels below its configured one.
        /// </summary>
        public enum LogLevel
        {
            Verbose,
            Debug,
            Info,
            Error,
            Output
        }

        public LogLevel Level { get; set; }
        public string Abbreviation { get; set; }
        public System.ConsoleColor ConsoleColor { get; set; }
        public string WpfColor { get; set; }
    }
}
