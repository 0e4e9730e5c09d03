/*
 * Implements IDialogProxies by sending dialog traffic to the frontend as JSON-RPC requests: single
 * dialog lines, a completion notice and a final answer string. Lines and answers are also echoed
 * to the local console through ConsoleLogger.Output.
 */
using AustinHarris.JsonRpc;
using JsonRPC.Shared.Clients;
using JsonRPC.Shared.Interfaces.Backend;
using JsonRPC.Shared.Models.Dialog;
using JsonRPC.Shared.Models.StatusReport;
using JsonRPC.Shared.Static;
using JsonRPC.Shared.Utils;

namespace JsonRPC.Backend.Proxies
{
    public class DialogServicesProxy : IDialogProxies
    {
        readonly JsonRpcClient _client;

        public DialogServicesProxy(JsonRpcClient client)
        {
            _client = client;
        }

        public void SendDialogLine(Line line)
        {
            string method = "receiveDialogLine";
            ConsoleLogger.Instance.Debug($"Sending dialog Line: {line}");
            // Echoed at Output level, so the line shows on the backend console in addition to the
            // Debug trace above.
            ConsoleLogger.Instance.Output($"{line}");
            JsonRequest request = _client.CreateRequest(method, new { Line = line });
            // Generic SendRequest typed with Line; the other two methods type theirs as string.
            _client.SendRequest<Line>(request);
            ConsoleLogger.Instance.Verbose($"...done");
        }

        public void SendDialogCompleted()
        {
            string method = "receiveDialogCompleted";
            ConsoleLogger.Instance.Debug($"Sending dialog completion message.");
            // Passes null parameters, because the completion notice carries no data.
            JsonRequest request = _client.CreateRequest(method, null);
            _client.SendRequest<string>(request);
            ConsoleLogger.Instance.Verbose($"...done");
        }

        public void SendUltimateAnswer(string answer)
        {
            string method = "receiveUltimateAnswer";
            ConsoleLogger.Instance.Debug($"Sending the ultimate Answer!");
            ConsoleLogger.Instance.Output($"{answer}");
            JsonRequest request = _client.CreateRequest(method, new { Answer = answer });
            _client.SendRequest<string>(request);
            ConsoleLogger.Instance.Verbose($"...done");
        }
    }
}
