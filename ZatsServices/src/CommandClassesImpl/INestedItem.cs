namespace ZatsServices_netcore.CommandClassesImpl.Definitions.Interfaces
{
    /// <summary>
    /// An item of a support-data list that the front end edits with a nested editor; NestedId tells the items apart.
    /// </summary>
    public interface INestedItem
    {
        int NestedId { get; set; }
    }

    /// <summary>
    /// A nested item that holds nested items itself.
    /// </summary>
    public interface INodeItem
    {
    }
}
