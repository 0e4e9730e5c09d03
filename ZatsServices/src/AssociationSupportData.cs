using System.Collections.Generic;
using Newtonsoft.Json;
using ZatsServices_netcore.CommandClassesImpl.Definitions.Interfaces;

namespace Zats.Services
{
    /// <summary>
    /// Association, Association Group Info and Multi Channel Association Command Class data: the groups.
    /// </summary>
    public class AssociationSupportData : CommandClassSupportData
    {
        [NestedControl(1)]
        public List<AssociationGroupEx> AssociationGroups { get; set; } = new List<AssociationGroupEx>();
    }

    public class AssociationGroupEx : INestedItem
    {
        public byte GroupId { get; set; }
        [JsonIgnore]
        public int NestedId { get { return GroupId; } set { GroupId = (byte)value; } }
        public int MaxNodesSupported { get; set; }
        public string Name { get; set; }
        public AgiProfile Profile { get; set; }
        public List<AgiCommandClassAndCommandId> CommandClassAndCommandList { get; set; } = new List<AgiCommandClassAndCommandId>();
        public List<NodeIdEx> AssociatedNodeIds { get; set; } = new List<NodeIdEx>();

        public AssociationGroupEx()
        {
        }

        /// <summary>
        /// The list is stored as given, not copied.
        /// </summary>
        public AssociationGroupEx(byte groupId, int maxNodesSupported, string name, AgiProfile profile, List<AgiCommandClassAndCommandId> commandClassAndCommandList)
        {
            GroupId = groupId;
            MaxNodesSupported = maxNodesSupported;
            Name = name;
            Profile = profile;
            CommandClassAndCommandList = commandClassAndCommandList;
        }

        /// <summary>
        /// commands: pairs of command class and command id.
        /// </summary>
        public AssociationGroupEx(byte groupId, int maxNodesSupported, string name, AgiProfile profile, byte[] commands)
            : this(groupId, maxNodesSupported, name, profile, new List<AgiCommandClassAndCommandId>())
        {
            // Stops before an unpaired last byte: 5 bytes give 2 entries, the fifth byte is
            // dropped.
            for (int i = 0; i + 1 < commands.Length; i += 2)
            {
                // Nested ids count pairs from 1: bytes 0 and 1 get id 1, bytes 2 and 3 get id 2.
                CommandClassAndCommandList.Add(new AgiCommandClassAndCommandId(commands[i], commands[i + 1]) { NestedId = i / 2 + 1 });
            }
        }

        /// <summary>
        /// A destination of the group: a node, or an end point of a node (multi channel).
        /// </summary>
        public class NodeIdEx : INestedItem
        {
            public int NestedId { get; set; }
            public byte NodeId { get; set; }
            public byte EndPoint { get; set; }
            [JsonIgnore]
            public byte EndPointId { get { return EndPoint; } set { EndPoint = value; } }
            public bool IsMultiChannel { get; set; }

            public NodeIdEx()
            {
            }

            public NodeIdEx(byte nodeId, byte endPoint, bool isMultiChannel)
            {
                NodeId = nodeId;
                EndPoint = endPoint;
                IsMultiChannel = isMultiChannel;
            }
        }
    }

    /// <summary>
    /// Association group profile (Association Group Info): category (MSB) and profile (LSB).
    /// </summary>
    public class AgiProfile
    {
        public byte MSB { get; set; }
        public byte LSB { get; set; }

        /// <summary>
        /// Each getter returns a new instance, so changing one caller's profile never changes
        /// another's.
        /// </summary>
        public static AgiProfile GeneralLifeline { get { return new AgiProfile(0x00, 0x01); } }
        /// <summary>
        /// Same value as GeneralLifeline under a second name.
        /// </summary>
        public static AgiProfile GenericLifeline { get { return GeneralLifeline; } }
        public static AgiProfile AccessControlAlarm { get { return new AgiProfile(0x71, 0x06); } }

        public AgiProfile()
        {
        }

        public AgiProfile(byte msb, byte lsb)
        {
            MSB = msb;
            LSB = lsb;
        }

        /// <summary>
        /// Bits 8 to 15 become MSB and bits 0 to 7 LSB; 0x7106 gives 0x71, 0x06, the same as
        /// AccessControlAlarm. Higher bits are dropped.
        /// </summary>
        public static explicit operator AgiProfile(int profile)
        {
            return new AgiProfile((byte)(profile >> 8), (byte)profile);
        }
    }

    public class AgiCommandClassAndCommandId : INestedItem
    {
        public int NestedId { get; set; }
        public byte CommandClassId { get; set; }
        public byte CommandId { get; set; }

        public AgiCommandClassAndCommandId()
        {
        }

        public AgiCommandClassAndCommandId(byte commandClassId, byte commandId)
        {
            CommandClassId = commandClassId;
            CommandId = commandId;
        }
    }
}
