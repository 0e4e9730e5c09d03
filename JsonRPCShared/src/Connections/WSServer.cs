using System.Net;
using AustinHarris.JsonRpc;
using JsonRPC.Shared.Models.Task;
using JsonRPC.Shared.Utils;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace JsonRPC.Shared.Connections
{
    /// <summary>
    /// Serves JSON-RPC over WebSocket on 127.0.0.1 and keeps listening until the process ends.
    /// Each connection carries one call (see JsonRpcClient).
    /// Each request is entered in RpcTaskList before its handler runs, so the handler finds its task.
    /// </summary>
    public class WSServer
    {
        private readonly WebSocketServer server;

        /// <summary>
        /// Serves every service constructed in this process on this program's endpoint (see Endpoints).
        /// </summary>
        public WSServer() : this(Endpoints.OwnPort)
        {
        }

        /// <summary>
        /// Serves the given services (every constructed one when none are given) on the given port.
        /// </summary>
        public WSServer(int port, params JsonRpcService[] services)
        {
            server = new WebSocketServer(IPAddress.Loopback, port);
            server.Log.Output = (data, path) => { };
            server.AddWebSocketService<JsonRpcBehavior>("/", () => new JsonRpcBehavior(services.Length > 0 ? services : null));
            server.Start();
        }

        private class JsonRpcBehavior : WebSocketBehavior
        {
            private readonly JsonRpcService[] services;

            public JsonRpcBehavior(JsonRpcService[] services)
            {
                this.services = services;
            }

            protected override void OnMessage(MessageEventArgs e)
            {
                // The acknowledgement tells the client that its call reached the handler (see JsonRpcClient).
                Send("{}");
                var method = (string)Newtonsoft.Json.Linq.JObject.Parse(e.Data)["method"];
                // Calls that RpcTask does not list (getDialog, getNextDialogLine) are served untracked.
                if (RpcTask.GetTaskConfigForMethod(method) != null)
                {
                    lock (RpcTaskList.Instance)
                    {
                        RpcTaskList.Instance.UpdateTask(e.Data);
                    }
                }
                string response = JsonRpcProcessor.Process(e.Data, services);
                if (response != null)
                {
                    Send(response);
                }
            }
        }
    }
}
