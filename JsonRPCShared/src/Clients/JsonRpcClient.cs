using System;
using System.Collections.Concurrent;
using System.Threading;
using AustinHarris.JsonRpc;
using JsonRPC.Shared.Models.Task;
using JsonRPC.Shared.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WebSocketSharp;

namespace JsonRPC.Shared.Clients
{
    /// <summary>
    /// Sends JSON-RPC requests to one WebSocket endpoint on 127.0.0.1, each over its own connection,
    /// and waits for the answer. RpcTaskList is told of the request when it is sent and of the answer
    /// when it comes; a call that gets no answer counts as failed.
    /// </summary>
    public class JsonRpcClient
    {
        /// <summary>
        /// How long a call waits for the other side to listen (it may still be starting), and for its answer.
        /// </summary>
        private static readonly TimeSpan PeerWait = TimeSpan.FromSeconds(20);
        private static readonly TimeSpan AnswerWait = TimeSpan.FromSeconds(60);
        private readonly string url;

        public JsonRpcClient(int port)
        {
            url = $"ws://127.0.0.1:{port}/";
        }

        public JsonRequest CreateRequest(string method, object parameters) =>
            new JsonRequest { Method = method, Params = parameters, Id = RpcTaskList.Instance.IncrementRequestId() };

        public object SendRequest(JsonRequest request) => SendRequest<object>(request);

        /// <summary>
        /// Returns the typed result, or default(T) when the call failed (its task is then in state Error).
        /// </summary>
        public T SendRequest<T>(JsonRequest request)
        {
            bool tracked = RpcTask.GetTaskConfigForMethod(request.Method) != null;
            if (tracked)
            {
                lock (RpcTaskList.Instance)
                {
                    RpcTaskList.Instance.UpdateTask(request);
                }
            }
            string answer = Call(JsonConvert.SerializeObject(request, JsonRpcProcessor.Settings));
            JObject response = answer == null ? null : JObject.Parse(answer);
            bool error = response == null || response["error"] != null;
            if (tracked)
            {
                answer ??= new JObject { ["jsonrpc"] = "2.0", ["error"] = "no answer", ["id"] = (int)request.Id }.ToString();
                lock (RpcTaskList.Instance)
                {
                    RpcTaskList.Instance.UpdateTask(answer, error);
                }
                if (error)
                {
                    // A failed call ends the busy progress that waits for it.
                    string device = RpcTaskList.Instance.GetRpcTaskByMessageId((int)request.Id)?.Device;
                    if (device != null)
                        RpcTaskList.Instance.ProgressManager?.DeviceAbort(device);
                    else
                        RpcTaskList.Instance.ProgressManager?.GlobalAbort();
                }
            }
            JToken result = response?["result"];
            return error || result == null || result.Type == JTokenType.Null
                ? default
                : result.ToObject<T>(JsonSerializer.Create(JsonRpcProcessor.Settings));
        }

        /// <summary>
        /// Connects (retrying while the other side is not listening yet), sends the text and returns the
        /// answer, or null when there is none. The server acknowledges a call before it handles it; a
        /// connection dropped before that (the package fails on a message that arrives while it still
        /// opens the connection) never reached the handler, so the call is sent again.
        /// </summary>
        private string Call(string text)
        {
            DateTime deadline = DateTime.UtcNow + PeerWait;
            while (true)
            {
                using (var messages = new BlockingCollection<string>())
                using (var ws = new WebSocket(url))
                {
                    ws.Log.Output = (data, path) => { };
                    ws.OnMessage += (s, e) => messages.Add(e.Data);
                    ws.OnClose += (s, e) => messages.Add(null);
                    try
                    {
                        ws.Connect();
                    }
                    catch (Exception)
                    {
                    }
                    if (ws.ReadyState == WebSocketState.Open)
                    {
                        ws.Send(text);
                        if (!messages.TryTake(out string ack, AnswerWait))
                        {
                            return null;
                        }
                        if (ack != null)
                        {
                            messages.TryTake(out string answer, AnswerWait);
                            ws.Close();
                            return answer;
                        }
                    }
                }
                if (DateTime.UtcNow > deadline)
                {
                    return null;
                }
                Thread.Sleep(200);
            }
        }
    }
}
