using ZWave.Devices;

namespace Zats.Services
{
    /// <summary>
    /// A node id of the network a service addresses; it converts to and from the Z-Wave library's node tag.
    /// </summary>
    public struct Node
    {
        public ushort Id { get; }

        public Node(ushort id)
        {
            Id = id;
        }

        public static implicit operator NodeTag(Node node)
        {
            return new NodeTag(node.Id);
        }

        public static implicit operator Node(NodeTag nodeTag)
        {
            return new Node(nodeTag.NodeId);
        }

        public override string ToString()
        {
            return Id.ToString();
        }
    }
}
