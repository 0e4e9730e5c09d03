// Stand-in for the maker's Z-Wave library: a node id with the end point a frame comes from or goes to.
namespace ZWave.Devices
{
    public record struct NodeTag(ushort NodeId, byte EndPointId = 0)
    {
        public static NodeTag Empty { get { return new NodeTag(); } }
        public ushort Id { get { return NodeId; } }
    }
}
