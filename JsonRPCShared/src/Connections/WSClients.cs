using JsonRPC.Shared.Clients;

namespace JsonRPC.Shared.Connections
{
    public static class WSClients
    {
        /// <summary>
        /// A client to the other program's endpoint (see Endpoints); usable from any thread.
        /// </summary>
        public static JsonRpcClient Client() => new JsonRpcClient(Endpoints.PeerPort);
    }
}
