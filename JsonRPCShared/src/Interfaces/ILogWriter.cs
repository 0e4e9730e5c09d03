using JsonRPC.Shared.Models.Log;

namespace JsonRPC.Shared.Interfaces
{
    /// <summary>
    /// Where ConsoleLogger writes a line: the console in the backend, the log box in the front end.
    /// </summary>
    public interface ILogWriter
    {
        void WriteLine(Config config, string prefix, string line);
    }
}
