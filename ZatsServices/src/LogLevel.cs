/*
 * Numbers log levels upward from Verbose = 0 to Output = 4.
 */
namespace Zats.Services
{
    public enum LogLevel
    {
        Verbose = 0,
        Debug,
        Info,
        Error,
        Output
    }
}
