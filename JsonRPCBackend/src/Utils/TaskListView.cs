/*
 * ITaskList view given to RpcTaskList; Refresh does nothing.
 */
using JsonRPC.Backend.Proxies;
using JsonRPC.Shared.Interfaces;

namespace JsonRPC.Backend.Utils;

public class TaskListView : ITaskList
{
    public void Refresh()
    {
    }
}
