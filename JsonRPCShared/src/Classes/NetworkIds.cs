namespace JsonRPC.Shared.Classes
{
    /// <summary>
    /// The network an emulated device is in: its home id and node id.
    /// </summary>
    public class NetworkIds
    {
        public uint HomeId { get; set; }
        public ushort NodeId { get; set; }
    }
}
