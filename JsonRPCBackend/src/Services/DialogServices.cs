/*
 * Serves JSON-RPC calls for movie dialog lines, a status report and an ultimate-answer request.
 * Calls that reply later look up the active RpcTask registered under their own JSON method name,
 * then start a background task that waits, checks that task's cancellation token and pushes the
 * reply to the front end through DialogServicesProxy on WSClients.Client(). Dialog exchange is a
 * chain: each line the front end sends triggers the next line back, until the dialog runs out and
 * a completion call is sent instead.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using AustinHarris.JsonRpc;
using JsonRPC.Backend.Proxies;
using JsonRPC.Shared.Connections;
using JsonRPC.Shared.Interfaces.Backend;
using JsonRPC.Shared.Models.Dialog;
using JsonRPC.Shared.Models.StatusReport;
using JsonRPC.Shared.Models.Task;
using JsonRPC.Shared.Static;
using JsonRPC.Shared.Utils;

namespace JsonRPC.Backend.Services
{
    public class DialogServices : JsonRpcService, IDialogServices
    {
        /// <summary>
        /// Pause in milliseconds used by every task that is not an UltimateQuestion task.
        /// </summary>
        static readonly int dialogSleepTime = 1000;
        /// <summary>
        /// The long wait lets a question task stay open until it is cancelled.
        /// </summary>
        static readonly int questionSleepTime = 86400000; // 24 Hours in Milliseconds
        [JsonRpcMethod("getDialog")]
        public IEnumerable<Line> GetDialog(int movieId, int? characterId = null)
        {
            // Passes the movie and optional character filter straight to MovieDialogs and returns
            // its lines unchanged.
            return MovieDialogs.GetDialog(movieId, characterId);
        }

        [JsonRpcMethod("getNextDialogLine")]
        public Line GetNextDialogLine(Line previousLine)
        {
            return MovieDialogs.GetNextDialogLine(previousLine);
        }

        [JsonRpcMethod("receiveDialogLine")]
        public void ReceiveDialogLine(Line line)
        {
            // The method name is read from this method's own attribute at run time, so the task
            // lookup key always matches the name the call was registered under.
            string? rpcMethod = MethodInfo.GetCurrentMethod().GetCustomAttribute<JsonRpcMethodAttribute>().JsonMethodName;
            // The task found here supplies the cancellation source that can stop the delayed
            // reply.
            RpcTask? rpcTask = RpcTaskList.Instance.GetActiveRpcTaskByMethod(rpcMethod);
            ConsoleLogger.Instance.Debug($"Received dialog Line: {line}");
            ConsoleLogger.Instance.Output($"{line}");
            // A null line is still logged, but no reply is scheduled for it.
            if (line != null)
            {
                WaitAndRespond(rpcTask, line);
            }
        }

        [JsonRpcMethod("giveUltimateAnswer")]
        public void GiveUltimateAnswer()
        {
            // Same self-lookup as in ReceiveDialogLine, giving "giveUltimateAnswer" as the key.
            string? rpcMethod = MethodInfo.GetCurrentMethod().GetCustomAttribute<JsonRpcMethodAttribute>().JsonMethodName;
            RpcTask? rpcTask = RpcTaskList.Instance.GetActiveRpcTaskByMethod(rpcMethod);
            ConsoleLogger.Instance.Debug("Received request for the ultimate answer!");
            // Not awaited; the answer arrives later as a separate call to the front end.
            WaitAndRespond(rpcTask);
        }
        [JsonRpcMethod("abortUltimateAnswer")]
        public void AbortUltimateAnswer()
        {
            ConsoleLogger.Instance.Debug("Received request to abort search for the ultimate answer!");
        }

        [JsonRpcMethod("receiveDialogCompleted")]
        public void ReceiveDialogCompleted()
        {
            ConsoleLogger.Instance.Debug($"Received last dialog line!");
        }

        [JsonRpcMethod("giveStatusReport")]
        public StatusReport GiveStatusReport()
        {
            ConsoleLogger.Instance.Debug("Received request for status report!");
            // A new StatusReport is built on every call, with nothing copied into it.
            return (new StatusReport());
        }

        /// <summary>
        /// Works out the reply on a thread-pool thread, so the RPC handler returns before the wait
        /// ends. For example, if prevLine has a following line, it waits and then sends that line;
        /// if it was the last line, SendDialogCompleted goes out at once.
        /// </summary>
        private static async Task WaitAndRespond(RpcTask task, Line prevLine)
        {
            CancellationToken cancelToken = task.CancelSource.Token;
            await Task.Run(() =>
            {
                // When there is no next line, the dialog is finished and a completion message is
                // sent without waiting.
                Line? line = MovieDialogs.GetNextDialogLine(prevLine);
                if (line != null)
                {
                    // Cancellation is checked after the wait, so a task cancelled during the wait
                    // sends no line; the completion branch below never checks the token.
                    LoggedWaiting(task, cancelToken);
                    if (!cancelToken.IsCancellationRequested)
                    {
                        DialogServicesProxy services = new(WSClients.Client());
                        services.SendDialogLine(line);
                    }
                }
                else
                {
                    DialogServicesProxy services = new(WSClients.Client());
                    services.SendDialogCompleted();
                }
            });
        }
        private static async Task WaitAndRespond(RpcTask task)
        {
            CancellationToken cancelToken = task.CancelSource.Token;
            // The wait here lasts 24 hours only when the task is an UltimateQuestion task,
            // otherwise one second.
            await Task.Run(() =>
            {
                LoggedWaiting(task, cancelToken);
                if (!cancelToken.IsCancellationRequested)
                {
                    DialogServicesProxy services = new DialogServicesProxy(WSClients.Client());
                    services.SendUltimateAnswer("The Answer to the ultimate question of life, the universe and everything is... 42.");
                }
            });
        }
        private static void LoggedWaiting(RpcTask task, CancellationToken cancelToken)
        {
            // Question tasks wait 86400000 ms (24 h); every other task waits 1000 ms.
            int intervall = task.Task == RpcTask.Tasks.UltimateQuestion ? questionSleepTime : dialogSleepTime;
            // For example, an interval of 1000 logs "Waiting 1 seconds".
            ConsoleLogger.Instance.Debug($"Waiting {intervall / 1000.0} seconds before responding");
            // Long waits sleep in one-second steps so cancellation is seen within about a second;
            // short waits are a single sleep that cannot be cut short.
            if (intervall > 5000)
            {
                // 86400000 / 1000 gives 86400 one-second checks.
                for (int i = 0; i < intervall / 1000; i++)
                {
                    // The token is checked before each sleep, so a cancel during the final sleep
                    // still ends the loop normally, and the caller's own check then suppresses the
                    // reply.
                    if (cancelToken.IsCancellationRequested)
                        return;
                    Thread.Sleep(1000);
                    ConsoleLogger.Instance.Verbose($"Async processing {task.Task} - wait looping...");
                }
            }
            else
            {
                Thread.Sleep(intervall);
            }
        }
    }
}
