/*
 * Keeps one shared list of RpcTask objects in step with JSON-RPC traffic. Requests this side sends
 * go through UpdateTask(JsonRequest), which records id to method in Requests and creates or
 * advances the task for that method and device. Raw JSON goes through UpdateTask(string): a
 * response is matched to its task by message id and to its method through Requests, and an
 * incoming request is matched to an active task by method and device. Both paths change State only
 * through UpdateTaskState and then refresh TaskListView, which must be set beforehand.
 */
#nullable disable
using AustinHarris.JsonRpc;
using JsonRPC.Shared.Interfaces;
using JsonRPC.Shared.Models.Task;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace JsonRPC.Shared.Utils
{
    public sealed class RpcTaskList
    {
        private static readonly Lazy<RpcTaskList> lazy = new Lazy<RpcTaskList>(() => new RpcTaskList());
        private readonly List<RpcTask> TaskList = new List<RpcTask>();
        private readonly Dictionary<int, string> RequestDictionary = new Dictionary<int, string>();

        public ITaskList TaskListView;
        public IProgressManager ProgressManager;
        /// <summary>
        /// Last request id handed out; IncrementRequestId returns the next one, and ResetRequestId
        /// sets it to 0 and returns the old value.
        /// </summary>
        public int _requestId;
        private int LastTaskId;

        //Properties
        public static RpcTaskList Instance => lazy.Value;
        /// <summary>
        /// Returns the live list, so callers see and can change the tracked tasks directly.
        /// </summary>
        public List<RpcTask> TrackedTasks =>  TaskList;
        public Dictionary<int, string> Requests =>  RequestDictionary;

        //Find task
        public RpcTask GetRpcTask(int taskId) =>
            TrackedTasks.FirstOrDefault(l => l.Id == taskId);

        /// <summary>
        /// A null serialDevice matches only tasks whose Device is null, such as global tasks.
        /// </summary>
        public RpcTask GetRpcTask(RpcTask.Tasks task, string serialDevice = null) =>
            TrackedTasks.FirstOrDefault(l => l.Task == task && l.Device == serialDevice);

        public RpcTask GetRpcTaskByMethod(string jsonMethodName, string serialDevice = null)
        {
            var task = RpcTask.GetTaskNameForMethod(jsonMethodName);
            return TrackedTasks.FirstOrDefault(l => l.Task == task && l.Device == serialDevice);
        }

        public RpcTask GetActiveRpcTask(RpcTask.Tasks task, string serialDevice = null) =>
            TrackedTasks.Any() ? TrackedTasks.FirstOrDefault(l => l.Task == task && l.Device == serialDevice && RpcTask.ActiveTaskStates.Contains(l.State)) : null;

        public RpcTask GetActiveRpcTaskByMethod(string jsonMethodName, string serialDevice = null)
        {
            if (TrackedTasks.Any())
            {
                var task = RpcTask.GetTaskNameForMethod(jsonMethodName);
                return TrackedTasks.FirstOrDefault(l => l.Task == task && l.Device == serialDevice && RpcTask.ActiveTaskStates.Contains(l.State));
            }
            else return null;
        }

        public RpcTask GetRpcTaskByMessageId(int messageId) =>
            TrackedTasks.Any() ? TrackedTasks.FirstOrDefault(l => l.MessageIds.Contains(messageId)) : null;

        //Get list of tasks
        public IEnumerable<RpcTask> GetAllActiveRpcTasks() =>
            TrackedTasks.Where(l => RpcTask.ActiveTaskStates.Contains(l.State));

        public IEnumerable<RpcTask> GetAllRpcTasks() => TrackedTasks;

        public IEnumerable<RpcTask> GetAllRpcTasksByState(RpcTask.TaskStates state) =>
            TrackedTasks.Where(l => l.State == state);

        //RequestId and TaskId
        public int GetNewTaskId() => Interlocked.Increment(ref LastTaskId);

        public int IncrementRequestId() => Interlocked.Increment(ref _requestId);

        public int ResetRequestId() => Interlocked.Exchange(ref _requestId, 0);

        // Update tasklist state from raw json request
        public void UpdateTask(string jsonRpcData, bool error = false)
        {
            var jsonRpc = JObject.Parse(jsonRpcData);
            int messageId = 0;
            string methodName = null;
            string deviceContext = null;
            bool isResponse = true;

            if (jsonRpc.ContainsKey("method"))
            {
                methodName = jsonRpc.SelectToken("method").Value<string>();
                isResponse = false;
            }

            if (jsonRpc.ContainsKey("id"))
            {
                messageId = jsonRpc.SelectToken("id").Value<int>();
                if(!isResponse)
                {
                    // Keeps the counter in step with ids seen in raw requests, so the next
                    // IncrementRequestId follows the last id seen. It never moves back: an id this
                    // side has already sent is not given out again while its answer may be pending.
                    int current;
                    while ((current = _requestId) < messageId && Interlocked.CompareExchange(ref _requestId, messageId, current) != current) { }
                }
            }

            if (jsonRpc.ContainsKey("params"))
            {
                // The backend sends "SerialDevice", the front end "serialDevice".
                var jobjParams = jsonRpc.SelectToken("params").Value<JObject>();
                if (jobjParams.GetValue("serialDevice", StringComparison.OrdinalIgnoreCase) is JToken device)
                {
                    deviceContext = device.Value<string>();
                }
            }

            // A response without an id, or with id 0, cannot be matched, so it is ignored and no
            // refresh happens.
            if(methodName == null && messageId == 0)
            {
                return;
            }

            RpcTask task = null;

            if (isResponse)
            {
                task = GetRpcTaskByMessageId(messageId);
                // A response carries no method, so its name comes from the id recorded when the
                // request was sent.
                methodName = Requests.ContainsKey(messageId) ? Requests[messageId] : null;
            }
            else
            {
                task = GetActiveRpcTaskByMethod(methodName, deviceContext);
            }

            if(task != null)
            {
                UpdateTaskState(task, methodName, error);
            }
            else if(!isResponse)
            {
                // An incoming request with no active task starts a new one in the state its method
                // maps to, e.g. learnModeStart gives Processing, and its id is not recorded; a
                // response with no matching task is dropped.
                var newTask = new RpcTask(GetNewTaskId(), methodName, deviceContext, RpcTask.GetResponseStateForMethod(methodName));
                TrackedTasks.Add(newTask);
            }

            TaskListView.Refresh();
        }

        // Update tasklist state from json request class
        public void UpdateTask(JsonRequest request, bool error = false)
        {
            // Convert.ToInt32 turns a null Id into 0, so such a request is skipped just like one
            // without a method.
            int messageId = Convert.ToInt32(request.Id);
            string methodName = request.Method;

            if(methodName == null || messageId == 0)
            {
                return;
            }


            // The cast throws if the params object has a property of that name that is not a
            // string.
            string deviceContext = (string)GetParamValue(request, "serialDevice");
            // Recorded before the lookup so that the response with this id can later be mapped
            // back to its method.
            Requests[messageId] = methodName;
            var task = GetActiveRpcTaskByMethod(methodName, deviceContext);

            if (task != null)
            {
                task.AddRpcMessageId(messageId);
                UpdateTaskState(task, methodName, error);
            }
            else
            {
                // An outgoing request starts its task at Sent whatever its method maps to, and the
                // response then moves it on.
                var newTask = new RpcTask(GetNewTaskId(),methodName, deviceContext, RpcTask.TaskStates.Sent, messageId);
                TrackedTasks.Add(newTask);
            }

            TaskListView.Refresh();
        }

        //Update state only if new state is higher or is an error/cancel state
        private void UpdateTaskState(RpcTask task, string methodName, bool error)
        {
            // E.g. sending learnModeStart with id 5 gives a LearnMode task in Sent; its response
            // maps id 5 back to learnModeStart, giving Processing, which is above Sent and so
            // applied; learnModeDone then gives Finished, and a later Processing is ignored.
            var newState = error ? RpcTask.TaskStates.Error : RpcTask.GetResponseStateForMethod(methodName);

            // Canceled and Error apply even to a finished task, and both also signal the task's
            // token.
            if (newState == RpcTask.TaskStates.Canceled || newState == RpcTask.TaskStates.Error)
            {
                task.State = newState;
                task.CancelSource.Cancel();
            }
            else if (newState > task.State)
            {
                task.State = newState;
            }
        }

        private static object GetParamValue(JsonRequest request, string paramName)
        {
            object result = null;

            // Reads a public property of the params object's runtime type by reflection, whatever
            // the case of its name. A dictionary or JObject exposes no such property, so the result
            // is null.
            var property = request.Params?.GetType().GetProperty(paramName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (property != null)
            {
                result = property.GetValue(request.Params, null);
            }
            return result;
        }
    }
}
