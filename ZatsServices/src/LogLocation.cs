/*
 * Marks where a log message belongs: Backend is 0, Frontend is 1.
 */
namespace Zats.Services
{
    public enum LogLocation
    {
        Backend = 0,
        Frontend,
    }
}
