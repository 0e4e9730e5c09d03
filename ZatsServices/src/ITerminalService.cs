/*
 * Declares text exchanges with a device: Send writes a string and returns nothing, while Request
 * and RequestWithDelay return a string reply, optionally bounded by timeoutMs. Callers can read or
 * replace the ServiceSettings and CommSettings properties.
 */
using ZWave;

namespace Zats.Services
{
    public interface ITerminalService
    {
        string Request(Alias deviceNumber, string data, int timeoutMs);
        string Request(Alias deviceNumber, string data);
        void Send(Alias deviceNumber, string data);
        ServiceSettings Settings { get; set; }
        CommSettings CommSettings { get; set; }
        string RequestWithDelay(Alias deviceNumber, string data, int timeoutMs);
    }
}
