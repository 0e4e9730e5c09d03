namespace JsonRPC.Shared.Interfaces
{
    /// <summary>
    /// A view of RpcTaskList, refreshed on every task update.
    /// </summary>
    public interface ITaskList
    {
        void Refresh();
    }
}
