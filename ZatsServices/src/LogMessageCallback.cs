/*
 * Delegate type for handlers that receive a log message's location, level and text.
 */
namespace Zats.Services
{
    public delegate void LogMessageCallback(LogLocation location, LogLevel level, string message);
}
