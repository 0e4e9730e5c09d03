/*
 * Holds one ImplementedTasks entry for RpcTask: whether the task is Direct, Continuous or Waiting,
 * whether it is global or per device, and which state each of its method names moves it into.
 */
using System.Collections.Generic;

namespace JsonRPC.Shared.Models.Task
{
    public class RpcTaskConfig
    {
        public RpcTask.TaskTypes Type { get; }
        public RpcTask.TaskContext Context { get; }
        public Dictionary<string, RpcTask.TaskStates> MethodStates { get; }

        public RpcTaskConfig(RpcTask.TaskTypes type, RpcTask.TaskContext context, Dictionary<string, RpcTask.TaskStates> methodStates)
        {
            Type = type;
            Context = context;
            MethodStates = methodStates;
        }
    }
}
