/*
 * Describes one tracked JSON-RPC task: its kind, its state, the device it belongs to, the message
 * ids that carried it and a cancellation source. The static ImplementedTasks table gives every
 * Tasks member a config whose MethodStates map each JSON-RPC method name to the state that method
 * moves the task into. Method names are resolved to tasks by searching that table. Type and
 * Context are not stored but looked up from the table through Task on each read, and RpcTaskList
 * creates these objects and advances State as messages pass.
 */
using System.Collections.Generic;
using System.Threading;
using System.Linq;

namespace JsonRPC.Shared.Models.Task
{
    public class RpcTask
    {
        public int Id { get; set; }
        /// <summary>
        /// Every member here has an entry in ImplementedTasks, which the Type and Context getters
        /// need, since the dictionary indexer throws for a missing key.
        /// </summary>
        public enum Tasks
        {
            SerialDeviceList,
            SerialDeviceDisconnect,
            EmulatedDeviceConfigure,
            EmulatedDeviceUpdate,
            DeviceDataUpdate,
            DeviceResetLocally,
            LearnMode,
            SendNodeInfo,
            GetNetworkIds,
            SendLogToFrontend,
            SetBackendOptions,
            ShutdownBackend,
            Dialog,
            StatusReport,
            UltimateQuestion
        }
        public Tasks Task { get; set; }

        /// <summary>
        /// Declaration order is relied on: RpcTaskList moves a task forward only when the new state
        /// compares greater (Sent &lt; Processing &lt; Finished), while Canceled and Error are
        /// applied regardless.
        /// </summary>
        public enum TaskStates
        {
            Sent,
            Processing,
            Finished,
            Canceled,
            Error
        }
        public TaskStates State { get; set; }
        /// <summary>
        /// Cancelled by RpcTaskList when the task moves to Canceled or Error.
        /// </summary>
        public CancellationTokenSource CancelSource { get; set; }
        /// <summary>
        /// Get-only; filled by the constructors and by AddRpcMessageId, which skips duplicates, and
        /// RpcTaskList finds a response's task by these ids.
        /// </summary>
        public List<int> MessageIds { get; }
        public string Device { get; set; }

        public enum TaskTypes
        {
            Direct,
            Continuous,
            Waiting
        }
        public TaskTypes Type { get => GetTaskTypeForTask(Task); }
        public enum TaskContext
        {
            Global,
            Device
        }
        public TaskContext Context { get => GetTaskContextForTask(Task); }

        public bool Error { get => State == TaskStates.Error; }

        /// <summary>
        /// RpcTaskList looks for a task in one of these states before creating a new one, so a
        /// request for a task that is Finished, Canceled or Error starts a new task instead of
        /// updating it.
        /// </summary>
        public static readonly List<TaskStates> ActiveTaskStates = new List<TaskStates>()
        {
            TaskStates.Sent,
            TaskStates.Processing
        };

        /// <summary>
        /// Each method name appears in one entry only, so a name resolves to a single task. Direct
        /// tasks have one method, which gives Finished; Waiting tasks have one method each for
        /// Processing, Finished and Canceled; the Continuous Dialog task has a line method giving
        /// Processing and a completion method giving Finished.
        /// </summary>
        public static readonly Dictionary<Tasks, RpcTaskConfig> ImplementedTasks = new Dictionary<Tasks, RpcTaskConfig>()
        {
            {
                Tasks.SerialDeviceList, new RpcTaskConfig(TaskTypes.Waiting, TaskContext.Global, new Dictionary<string, TaskStates>(){
                    {"serialDeviceListGet", TaskStates.Processing},
                    {"serialDeviceListReport", TaskStates.Finished},
                    {"serialDeviceListAbort", TaskStates.Canceled}
                })
            },
            {
                Tasks.SerialDeviceDisconnect, new RpcTaskConfig(TaskTypes.Direct, TaskContext.Device, new Dictionary<string, TaskStates>(){
                    {"serialDeviceDisconnect", TaskStates.Finished}
                })
            },
            {
                Tasks.EmulatedDeviceConfigure, new RpcTaskConfig(TaskTypes.Waiting, TaskContext.Device, new Dictionary<string, TaskStates>(){
                    {"emulatedDeviceConfigure", TaskStates.Processing},
                    {"emulatedDeviceConfigureDone", TaskStates.Finished},
                    {"emulatedDeviceConfigureAbort", TaskStates.Canceled}
                })
            },
            {
                Tasks.EmulatedDeviceUpdate, new RpcTaskConfig(TaskTypes.Direct, TaskContext.Device, new Dictionary<string, TaskStates>(){
                    {"emulatedDeviceUpdate", TaskStates.Finished}
                })
            },
            {
                Tasks.DeviceDataUpdate, new RpcTaskConfig(TaskTypes.Direct, TaskContext.Device, new Dictionary<string, TaskStates>(){
                    {"deviceDataUpdate", TaskStates.Finished}
                })
            },
            {
                Tasks.DeviceResetLocally, new RpcTaskConfig(TaskTypes.Direct, TaskContext.Device, new Dictionary<string, TaskStates>(){
                    {"deviceResetLocally", TaskStates.Finished}
                })
            },
            {
                Tasks.LearnMode, new RpcTaskConfig(TaskTypes.Waiting, TaskContext.Device, new Dictionary<string, TaskStates>(){
                    {"learnModeStart", TaskStates.Processing},
                    {"learnModeDone", TaskStates.Finished},
                    {"learnModeAbort", TaskStates.Canceled}
                })
            },
            {
                Tasks.SendNodeInfo, new RpcTaskConfig(TaskTypes.Direct, TaskContext.Device, new Dictionary<string, TaskStates>(){
                    {"sendNodeInfo", TaskStates.Finished}
                })
            },
            {
                Tasks.GetNetworkIds, new RpcTaskConfig(TaskTypes.Direct, TaskContext.Device, new Dictionary<string, TaskStates>(){
                    {"getNetworkIds", TaskStates.Finished}
                })
            },
            {
                Tasks.SendLogToFrontend, new RpcTaskConfig(TaskTypes.Direct, TaskContext.Global, new Dictionary<string, TaskStates>(){
                    {"sendLogToFrontend", TaskStates.Finished}
                })
            },
            {
                Tasks.SetBackendOptions, new RpcTaskConfig(TaskTypes.Direct, TaskContext.Global, new Dictionary<string, TaskStates>(){
                    {"setBackendOptions", TaskStates.Finished}
                })
            },
            {
                Tasks.ShutdownBackend, new RpcTaskConfig(TaskTypes.Direct, TaskContext.Global, new Dictionary<string, TaskStates>(){
                    {"shutdownBackend", TaskStates.Finished}
                })
            },
            {
                Tasks.Dialog, new RpcTaskConfig(TaskTypes.Continuous, TaskContext.Global, new Dictionary<string, TaskStates>(){
                    { "receiveDialogLine", TaskStates.Processing},
                    {"receiveDialogCompleted", TaskStates.Finished}
                })
            },
            {
                Tasks.StatusReport, new RpcTaskConfig(TaskTypes.Direct, TaskContext.Global, new Dictionary<string, TaskStates>(){
                    {"giveStatusReport", TaskStates.Finished}
                })
            },
            {
                Tasks.UltimateQuestion, new RpcTaskConfig(TaskTypes.Waiting, TaskContext.Global, new Dictionary<string, TaskStates>(){
                    {"giveUltimateAnswer", TaskStates.Processing},
                    {"receiveUltimateAnswer", TaskStates.Finished},
                    {"abortUltimateAnswer", TaskStates.Canceled}
                })
            }
        };

        /// <summary>
        /// Used for incoming requests, whose id is not recorded; the second constructor also
        /// records the id of the request that created the task.
        /// </summary>
        public RpcTask(int newId, string methodName, string deviceContext, TaskStates state)
        {
            Id = newId;
            Task = GetTaskNameForMethod(methodName);
            State = state;
            MessageIds = new List<int>();
            Device = deviceContext;
            CancelSource = new CancellationTokenSource();
        }
        public RpcTask(int newId, string methodName, string deviceContext, TaskStates state, int messageId)
        {
            Id = newId;
            Task = GetTaskNameForMethod(methodName);
            State = state;
            MessageIds = new List<int>() { messageId };
            Device = deviceContext;
            CancelSource = new CancellationTokenSource();
        }

        public static TaskTypes GetTaskTypeForTask(Tasks task) => ImplementedTasks[task].Type;
        public static TaskContext GetTaskContextForTask(Tasks task) => ImplementedTasks[task].Context;

        /// <summary>
        /// FirstOrDefault yields an empty key/value pair when no entry holds the name, so an
        /// unknown name resolves to default(Tasks), which is SerialDeviceList.
        /// </summary>
        public static Tasks GetTaskNameForMethod(string jsonMethodName) =>
            ImplementedTasks.FirstOrDefault(t => t.Value.MethodStates.ContainsKey(jsonMethodName)).Key;

        /// <summary>
        /// Returns null when no entry holds the name.
        /// </summary>
        public static RpcTaskConfig GetTaskConfigForMethod(string jsonMethodName) =>
            ImplementedTasks.FirstOrDefault(t => t.Value.MethodStates.ContainsKey(jsonMethodName)).Value;

        /// <summary>
        /// Finds the config, then the method's state, e.g. "learnModeAbort" gives Canceled; an
        /// unknown name yields a null config, so this throws rather than returning a state.
        /// </summary>
        public static TaskStates GetResponseStateForMethod (string jsonMethodName) =>
            GetTaskConfigForMethod(jsonMethodName).MethodStates[jsonMethodName];

        public void AddRpcMessageId(int newId)
        {
            if(!MessageIds.Contains(newId))
            {
                MessageIds.Add(newId);
            }
        }
        /// <summary>
        /// Type is read through the table, giving e.g. "Id: 3 - Name: LearnMode (Waiting) - State:
        /// Processing".
        /// </summary>
        public override string ToString()
        {
            return $"Id: {Id} - Name: {Task} ({Type}) - State: {State}";
        }
    }
}
