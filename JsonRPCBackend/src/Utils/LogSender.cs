/*
 * Installed by Program as the emulator's log sender. Each call wraps the current
 * WSClients.Client() in a new BackendServicesProxy and forwards the level and text to the
 * frontend.
 */
using EmulatorTest.Interfaces;
using JsonRPC.Backend.Proxies;
using JsonRPC.Shared.Connections;
using JsonRPC.Shared.Utils;
using static JsonRPC.Shared.Models.Log.Config;

namespace JsonRPC.Backend.Utils
{
    internal class LogSender : ILogSender
    {
        public void SendLogToFrontend(LogLevel level, string output)
        {
            BackendServicesProxy services = new BackendServicesProxy(WSClients.Client());
            services.SendLogToFrontend(level, output);
        }
    }
}
