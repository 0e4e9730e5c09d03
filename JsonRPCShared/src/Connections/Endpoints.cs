using System;
using System.Reflection;

namespace JsonRPC.Shared.Connections
{
    /// <summary>
    /// The two WebSocket endpoints on 127.0.0.1. The backend program (entry assembly JsonRPC.Backend)
    /// serves on the backend port and calls the frontend port; any other program is the front end and
    /// does the reverse. Each port comes from its environment variable, else its default.
    /// </summary>
    public static class Endpoints
    {
        public const string BackendPortVariable = "EMULATOR_BACKEND_PORT";
        public const string FrontendPortVariable = "EMULATOR_FRONTEND_PORT";

        public static int BackendPort => Port(BackendPortVariable, 47801);
        public static int FrontendPort => Port(FrontendPortVariable, 47802);

        public static bool IsBackend => Assembly.GetEntryAssembly()?.GetName().Name == "JsonRPC.Backend";
        public static int OwnPort => IsBackend ? BackendPort : FrontendPort;
        public static int PeerPort => IsBackend ? FrontendPort : BackendPort;

        private static int Port(string variable, int defaultPort) =>
            int.TryParse(Environment.GetEnvironmentVariable(variable), out int port) ? port : defaultPort;
    }
}
