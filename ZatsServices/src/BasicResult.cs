/*
 * Defines nested result types that carry the outcome of controller operations in a form callers
 * can read directly. Most types derive from _ActionResult and come in two kinds. Some have a
 * constructor that takes a result object from ZWave.BasicApplication.Operations, passes it to the
 * base constructor, and copies its fields, casting numbers to enums and turning node objects into
 * byte ids. Others are plain property bags whose values are assigned outside this file. A few
 * combine other results, and Test is a separate pass/fail counter.
 */
using System.Collections.Generic;
using System.Linq;
using ZWave;
using ZWave.BasicApplication.Operations;
using ZWave.Enums;

namespace Zats.Services
{
    /// <summary>
    /// BasicResult holds no state; its nested types are reached as BasicResult.X, and some nested
    /// types refer to their siblings through that prefix.
    /// </summary>
    public class BasicResult
    {
        public BasicResult()
        {

        }

        /// <summary>
        /// Adds no data of its own, so it carries only what _ActionResult carries.
        /// </summary>
        public class Void : _ActionResult
        {
            public Void()
            {

            }

        }
        /// <summary>
        /// HighestScheme has a public setter and no constructor fills it, so it stays at the enum
        /// default until a caller assigns it.
        /// </summary>
        public class BootstrapS2 : _ActionResult
        {
            public SecuritySchemes HighestScheme { get; set; }
            public BootstrapS2()
            {

            }

        }

        /// <summary>
        /// Data holds whatever byte array is assigned, as a shared reference; nothing here copies
        /// it or checks its length.
        /// </summary>
        public class ExpectZW : _ActionResult
        {
            public byte[] Data { get; set; }

            public ExpectZW()
            {

            }

        }

        /// <summary>
        /// A running pass/fail tally that does not derive from _ActionResult, so it carries no base
        /// result state. Total and Fails have public setters, so callers can also overwrite the
        /// counts directly.
        /// </summary>
        public class Test
        {
            public int Total { get; set; }
            public int Fails { get; set; }

            /// <summary>
            /// Returns 0 when Total is zero or negative, which also prevents a division by zero.
            /// Otherwise the rate is computed in double and truncated toward zero. For example,
            /// Total 3 and Fails 1 give 2 * 100.0 / 3 = 66.67, which becomes 66.
            /// </summary>
            public int SuccessPercentRate => Total <= 0 ? 0 : (int)((Total - Fails) * 100.0 / Total);

            /// <summary>
            /// Every call counts one attempt, and a failed attempt also counts one failure. So
            /// Add(true), Add(false) leaves Total 2, Fails 1 and a rate of 50.
            /// </summary>
            public void Add(bool isSuccess)
            {
                Total++;
                if (!isSuccess)
                    Fails++;
            }

            /// <summary>
            /// Internal, so only code in the same assembly can zero the counters. After a reset
            /// SuccessPercentRate reads 0 because Total is 0.
            /// </summary>
            internal void Reset()
            {
                Total = 0;
                Fails = 0;
            }
        }
        /// <summary>
        /// Inherits the transmit fields of SendData and Transmit and adds fields about a received
        /// frame. Its Rx-prefixed fields describe the incoming side, while the inherited fields
        /// describe the sending side.
        /// </summary>
        public class RequestData : SendData
        {
            /// <summary>
            /// Computed on every read from Node, so Node must already be set. The byte cast keeps
            /// only the low 8 bits of the id in the default unchecked context, so an id of 0x0105
            /// reads as 5.
            /// </summary>
            public byte NodeId => (byte)Node.Id;
            public Node Node { get; protected set; }
            public bool IsBroadcast { get; protected set; }
            public byte[] Command { get; protected set; }
            public sbyte RxRssi { get; protected set; }
            public SecuritySchemes RxSecurityScheme { get; protected set; }
            /// <summary>
            /// Unlike the other properties here, which have protected setters and can only be set
            /// from this class or a subclass, this one can be assigned by any caller.
            /// </summary>
            public SubstitutionInfo RxSubstituteInfo { get; set; }
        }


        /// <summary>
        /// Has no constructor, so every value keeps its default until it is assigned. The protected
        /// setters limit that to subclasses, while Options, RxSubstituteInfo and Extensions are
        /// public.
        /// </summary>
        public class ExpectData : _ActionResult
        {
            public ReceiveStatuses Options { get; set; }
            /// <summary>
            /// Like DestNodeId below, this is derived from its Node property on each read and cast
            /// to byte, so only the low 8 bits of the node id survive.
            /// </summary>
            public byte NodeId => (byte)Node.Id;
            public Node Node { get; protected set; }
            public byte DestNodeId => (byte)DestNode.Id;
            public Node DestNode { get; protected set; }
            public bool IsBroadcast { get; protected set; }
            public byte[] Command { get; protected set; }
            public sbyte Rssi { get; protected set; }
            public SecuritySchemes SecurityScheme { get; protected set; }
            public SubstitutionInfo RxSubstituteInfo { get; set; }
            /// <summary>
            /// Starts out null because nothing in this type creates the list.
            /// </summary>
            public List<BasicActionResult.ExtenssionInfo> Extensions { get; set; }
        }


        /// <summary>
        /// The list can only be set through the constructor because the setter is private.
        /// </summary>
        public class ListenControllerUpdate : _ActionResult
        {
            public IList<ApplicationControllerUpdate> ReceivedData { get; private set; }

            /// <summary>
            /// Keeps the caller's list reference instead of a copy, so later changes to that list
            /// show through ReceivedData. A null argument is stored as null.
            /// </summary>
            public ListenControllerUpdate(IList<ApplicationControllerUpdate> receivedData)
            {
                ReceivedData = receivedData;
            }
        }

        public class ListenData : _ActionResult
        {
            /// <summary>
            /// Like ListenControllerUpdate, this keeps the list reference it is given rather than a
            /// copy.
            /// </summary>
            public IList<AchData> ReceivedData { get; private set; }

            public ListenData(IList<AchData> receivedData)
            {
                ReceivedData = receivedData;
            }
        }
        
        /// <summary>
        /// Built from an ApplicationControllerUpdateResult, whose status, node id and payload it
        /// copies after the base constructor has run.
        /// </summary>
        public class ExpectControllerUpdate : _ActionResult
        {
            public ControllerUpdateStatuses Status { get; set; }
            public ushort NodeId { get; set; }
            public byte[] Payload { get; set; }
            
            public ExpectControllerUpdate(ZWave.BasicApplication.Operations.ApplicationControllerUpdateResult value)
                : base(value)
            {
                // The enum cast does not check that the value is a defined member of
                // ControllerUpdateStatuses, so an unknown status code passes through as a plain
                // number.
                this.Status = (ControllerUpdateStatuses)value.Status;
                this.NodeId = value.NodeId;
                // Payload shares the source array rather than copying it.
                this.Payload = value.Payload;
            }
        }


        /// <summary>
        /// Adds the result of a learn-mode step to the fields inherited from AddNode. The
        /// SetLearnMode property is set separately and stays null until it is assigned.
        /// </summary>
        public class AddNodeWithLearnMode : AddNode
        {
            public BasicResult.SetLearnMode SetLearnMode { get; set; }
        }

        /// <summary>
        /// Has the same shape as AddNodeWithLearnMode, but it extends IncludeNode, so it holds an
        /// AddNode result, a wake-up SendData result and a learn-mode result.
        /// </summary>
        public class IncludeNodeWithLearnMode : IncludeNode
        {
            public BasicResult.SetLearnMode SetLearnMode { get; set; }
        }


        /// <summary>
        /// A compound result with one sub-result for the add step and one for the wake-up interval
        /// SendData step. Either one stays null if it was never assigned.
        /// </summary>
        public class IncludeNode : _ActionResult
        {
            public BasicResult.AddNode AddNodeResult { get; set; }
            public BasicResult.SendData SetWakeUpInterval { get; set; }
        }

        /// <summary>
        /// The protected setters mean only subclasses such as AddNodeWithLearnMode can fill the
        /// node and type fields. RoleType, SecuritySchemes and DSK are public and can be assigned
        /// by any caller.
        /// </summary>
        public class AddNode : _ActionResult
        {
            public bool IsSlave { get; protected set; }
            public byte NodeId { get; protected set; }
            public Node Node { get; protected set; }
            public byte Basic { get; protected set; }
            public byte Generic { get; protected set; }
            public byte Specific { get; protected set; }
            public byte[] SupportedCommandClasses { get; protected set; }
            public SubstituteStatuses SubstituteStatus { get; protected set; }
            public AddRemoveNodeStatuses AddRemoveNodeStatus { get; protected set; }
            public byte RoleType { get; set; }
            public SecuritySchemes[] SecuritySchemes { get; set; }
            public byte[] DSK { get; set; }
        }

        /// <summary>
        /// Has no constructor and only protected setters, so every field keeps its default unless a
        /// subclass assigns it.
        /// </summary>
        public class RemoveNode : _ActionResult
        {
            public byte NodeId { get; protected set; }
            public byte Basic { get; protected set; }
            public byte Generic { get; protected set; }
            public byte Specific { get; protected set; }
            public byte[] SupportedCommandClasses { get; protected set; }
        }


        public class SerialApiGetCapabilities : _ActionResult
        {
            public byte SerialApplicationVersion { get; set; }
            public byte SerialApplicationRevision { get; set; }
            public ushort ManufacturerId { get; set; }
            public ushort ManufacturerProductType { get; set; }
            public ushort ManufacturerProductId { get; set; }
            public SerialApiCommands[] SupportedSerialApiCommands { get; set; }

            /// <summary>
            /// Copies the version, revision and manufacturer fields one by one and converts the
            /// supported command list to the SerialApiCommands enum.
            /// </summary>
            public SerialApiGetCapabilities(ZWave.BasicApplication.Operations.SerialApiGetCapabilitiesResult value)
                : base(value)
            {
                this.SerialApplicationVersion = value.SerialApplicationVersion;
                this.SerialApplicationRevision = value.SerialApplicationRevision;
                this.ManufacturerId = value.ManufacturerId;
                this.ManufacturerProductType = value.ManufacturerProductType;
                this.ManufacturerProductId = value.ManufacturerProductId;
                // When the source list is null, SupportedSerialApiCommands is left null rather
                // than set to an empty array. GetSecurityKeys handles the same case differently.
                if (value.SupportedSerialApiCommands != null)
                {
                    // The cast is applied to each element, and values that are not defined in
                    // SerialApiCommands pass through unchanged.
                    this.SupportedSerialApiCommands = value.SupportedSerialApiCommands.Select(x => (SerialApiCommands)x).ToArray();
                }
            }
        }


        public class NvmBackupRestoreOpen : _ActionResult
        {
            public NvmBackupRestoreStatuses Status { get; set; }
            public short NvmSize { get; set; }

            public NvmBackupRestoreOpen(NvmBackupRestoreOpenResult value)
                : base(value)
            {
                // Converts the status to NvmBackupRestoreStatuses without range checking; NvmSize
                // is copied as a signed 16-bit value.
                this.Status = (NvmBackupRestoreStatuses)value.Status;
                this.NvmSize = value.NvmSize;
            }
        }


        public class NvmBackupRestoreRead : _ActionResult
        {
            public NvmBackupRestoreStatuses Status { get; set; }
            public byte[] Data { get; set; }

            public NvmBackupRestoreRead(NvmBackupRestoreReadResult value)
                : base(value)
            {
                this.Status = (NvmBackupRestoreStatuses)value.Status;
                // Data is the same array instance as the source result's, so changes through
                // either reference are visible in both.
                this.Data = value.Data;
            }
        }


        public class NvmBackupRestoreWrite : _ActionResult
        {
            public NvmBackupRestoreStatuses Status { get; set; }

            public NvmBackupRestoreWrite(NvmBackupRestoreWriteResult value)
                : base(value)
            {
                this.Status = (NvmBackupRestoreStatuses)value.Status;
            }
        }


        /// <summary>
        /// Node and NodeId have protected setters and are not filled here, so they are independent
        /// values that nothing in this type keeps in step.
        /// </summary>
        public class SetLearnMode : _ActionResult
        {
            public Node Node { get; protected set; }
            public byte NodeId { get; protected set; }
            public SubstituteStatuses SubstituteStatus { get; set; }
            public SecuritySchemes[] SecuritySchemes { get; set; }
            public LearnModeStatuses LearnModeStatus { get; set; }
        }

        /// <summary>
        /// Base class for SendData, and through it for RequestData. It holds the overall transmit
        /// status and how many route attempts were made.
        /// </summary>
        public class Transmit : _ActionResult
        {
            public TransmitStatuses TransmitStatus { get; set; }
            public byte RouteTries { get; set; }
        }

        /// <summary>
        /// Extends Transmit with transmit-report fields. HasTxTransmitReport is a separate flag,
        /// and the report fields keep their defaults unless something assigns them. Arrays such as
        /// Repeaters and RssiValuesIncoming start out null.
        /// </summary>
        public class SendData : Transmit
        {
            public bool HasTxTransmitReport { get; set; }
            public ushort TransmitTicks { get; set; }
            public byte RepeatersCount { get; set; }
            public sbyte[] RssiValuesIncoming { get; set; }
            public byte AckChannelNo { get; set; }
            public byte LastTxChannelNo { get; set; }
            public RoutingSchemes RouteScheme { get; set; }
            public byte[] Repeaters { get; set; }
            public byte RouteSpeed { get; set; }
            public byte LastFailedLinkFrom { get; set; }
            public byte LastFailedLinkTo { get; set; }
            public sbyte UsedTxpower { get; set; }
            public sbyte MeasuredNoiseFloor { get; set; }
            public sbyte AckDestinationUsedTxPower { get; set; }
            public sbyte DestinationAckMeasuredRSSI { get; set; }
            public sbyte DestinationckMeasuredNoiseFloor { get; set; }

            public SubstitutionInfo TxSubstituteInfo { get; set; }
        }




        /// <summary>
        /// Has no constructor, so HomeId stays null and NodeId stays 0 unless a subclass assigns
        /// them.
        /// </summary>
        public class MemoryGetId : _ActionResult
        {
            public Node Node { get; protected set; }
            public byte NodeId { get; protected set; }
            public byte[] HomeId { get; protected set; }
        }


        public class GetVersion : _ActionResult
        {
            public string Version { get; set; }
            public LibTypes Library { get; set; }

            /// <summary>
            /// Copies the version string as is and converts the library code to LibTypes.
            /// </summary>
            public GetVersion(VersionResult value)
                : base(value)
            {
                this.Version = value.Version;
                this.Library = (LibTypes)value.Library;
            }
        }


        public class GetSecurityKeys : _ActionResult
        {
            public byte SecurityKeysMask { get; set; }
            public SecuritySchemes[] SecuritySchemes { get; set; }

            /// <summary>
            /// SecurityKeysMask is copied as a raw byte, and SecuritySchemes is rebuilt as an enum
            /// array from the source.
            /// </summary>
            public GetSecurityKeys(GetSecurityKeysResult value)
                : base(value)
            {
                this.SecurityKeysMask = value.SecurityKeysMask;
                // When the source has no scheme list, SecuritySchemes is set to an empty array
                // instead of null, so callers can enumerate it without a null check.
                if (value.SecuritySchemes != null)
                {
                    this.SecuritySchemes = value.SecuritySchemes.Select(x => (SecuritySchemes)x).ToArray();
                }
                else
                {
                    this.SecuritySchemes = new SecuritySchemes[0];
                }
            }
        }

        public class GetSecurityS2PublicDSK : _ActionResult
        {
            public byte[] DSK { get; set; }
            /// <summary>
            /// This constructor passes the source result to the base constructor, like
            /// the other wrappers in this file.
            /// </summary>
            public GetSecurityS2PublicDSK(GetSecurityS2PublicDSKResult value)
                : base(value)
            {
                // Takes the DSK only when it is exactly 16 bytes long. A null key or one of any
                // other length leaves DSK null.
                if (value.DSK != null && value.DSK.Length == 16)
                {
                    // Copies into a new array, so later changes to the source result's array do
                    // not change this DSK.
                    this.DSK = new byte[value.DSK.Length];
                    value.DSK.CopyTo(this.DSK, 0);
                }
            }
        }

        /// <summary>
        /// Keeps the raw capability byte and exposes single-bit flags over it. The byte can only be
        /// set here or in a subclass.
        /// </summary>
        public class GetControllerCapabilities : _ActionResult
        {
            public byte ControllerCapability { get; protected set; }

            public GetControllerCapabilities(ZWave.BasicApplication.Operations.GetControllerCapabilitiesResult value)
                : base(value)
            {
                this.ControllerCapability = value.ControllerCapability;
            }

            /// <summary>
            /// Each flag tests one bit. For example, a capability byte of 0x09 (bits 0x01 and 0x08)
            /// makes IsSecondary and IsRealPrimary true and the other three flags false.
            /// </summary>
            public bool IsSecondary => (this.ControllerCapability & 0x01) != 0;
            public bool IsOnOtherNetwork => (this.ControllerCapability & 0x02) != 0;
            public bool IsNodeIdServerPresent => (this.ControllerCapability & 0x04) != 0;
            public bool IsRealPrimary => (this.ControllerCapability & 0x08) != 0;
            public bool IsSUC => (this.ControllerCapability & 0x10) != 0;
        }


        public class GetProtocolInfo : _ActionResult
        {
            public byte NodeId { get; protected set; }
            public byte Capability { get; protected set; }
            public byte Security { get; protected set; }
            public byte Basic { get; protected set; }
            public byte Generic { get; protected set; }
            public byte Specific { get; protected set; }

            /// <summary>
            /// Reads Node and NodeInfo from the source, so both must be present. The node id is
            /// cast to byte, keeping only its low 8 bits.
            /// </summary>
            public GetProtocolInfo(GetNodeProtocolInfoResult value) : base(value)
            {
                NodeId = (byte)value.Node.Id;
                Capability = value.NodeInfo.Capability;
                Security = value.NodeInfo.Security;
                Basic = value.NodeInfo.Basic;
                Generic = value.NodeInfo.Generic;
                Specific = value.NodeInfo.Specific;
            }
        }

        public class AreNodesNeighbours : _ActionResult
        {
            public bool RetValue { get; protected set; }

            /// <summary>
            /// Treats any nonzero byte as true. A value of 0 gives false, while 1 or 0xFF gives
            /// true.
            /// </summary>
            public AreNodesNeighbours(ReturnValueResult value) : base(value)
            {
                RetValue = value.ByteValue > 0;
            }
        }

        public class GetNeighborCount : _ActionResult
        {
            public byte RetValue { get; protected set; }
            /// <summary>
            /// Copies the count as a byte, so it ranges from 0 to 255.
            /// </summary>
            public GetNeighborCount(GetNeighborCountResult value) : base(value)
            {
                RetValue = value.RetValue;
            }
        }

        public class GetProtocolStatus : _ActionResult
        {
            public ProtocolStatuses ProtocolStatus { get; protected set; }

            public GetProtocolStatus(GetProtocolStatusResult value) : base(value)
            {
                ProtocolStatus = value.ProtocolStatus;
            }
        }

        public class GetRandomWord : _ActionResult
        {
            public byte[] RetValue { get; protected set; }

            /// <summary>
            /// RetValue shares the source result's array.
            /// </summary>
            public GetRandomWord(GetRandomWordResult value) : base(value)
            {
                RetValue = value.RetValue;
            }
        }


        public class GetRoutingInfo : _ActionResult
        {
            public byte[] RoutingNodes { get; protected set; }

            /// <summary>
            /// Turns each routing node into its id cast to byte. If the source list is null,
            /// RoutingNodes stays null.
            /// </summary>
            public GetRoutingInfo(GetRoutingInfoResult value) : base(value)
            {
                if (value.RoutingNodes != null)
                {
                    RoutingNodes = value.RoutingNodes.Select(x => (byte)x.Id).ToArray();
                }
            }
        }

        public class GetVirtualNodes : _ActionResult
        {
            public byte[] NodeIds { get; protected set; }
            /// <summary>
            /// Copies the source ids into a new array, so this result does not change if the source
            /// collection does.
            /// </summary>
            public GetVirtualNodes(GetVirtualNodesResult value) : base(value)
            {
                NodeIds = value.NodeIds.ToArray();
            }
        }

        /// <summary>
        /// Has no constructor, so RetValue stays false unless a subclass sets it.
        /// </summary>
        public class IsFailedNode : _ActionResult
        {
            public bool RetValue { get; protected set; }
        }

        public class IsNodeWithinDirectRange : _ActionResult
        {
            public bool RetValue { get; protected set; }
            public IsNodeWithinDirectRange(IsNodeWithinDirectRangeResult value) : base(value)
            {
                RetValue = value.RetValue;
            }
        }

        public class IsVirtualNode : _ActionResult
        {
            public bool RetValue { get; protected set; }
            public IsVirtualNode(IsVirtualNodeResult value) : base(value)
            {
                RetValue = value.RetValue;
            }
        }

        public class MemoryGetBuffer : _ActionResult
        {
            public byte[] RetValue { get; protected set; }
            /// <summary>
            /// RetValue shares the source result's buffer array rather than holding a copy.
            /// </summary>
            public MemoryGetBuffer(MemoryGetBufferResult value) : base(value)
            {
                RetValue = value.RetValue;
            }
        }

        public class MemoryGetByte : _ActionResult
        {
            public byte RetValue { get; protected set; }
            public MemoryGetByte(MemoryGetByteResult value) : base(value)
            {
                RetValue = value.RetValue;
            }
        }

        public class RandomByte : _ActionResult
        {
            public byte RetValue { get; protected set; }
            public RandomByte(RandomResult value) : base(value)
            {
                RetValue = value.RetValue;
            }
        }



        /// <summary>
        /// Has no constructor, so Status keeps the enum default unless a subclass assigns it.
        /// </summary>
        public class RequestNetworkUpdate : _ActionResult
        {
            public SucUpdateStatuses Status { get; protected set; }
        }


        /// <summary>
        /// A property bag with public setters: the general NodeInfo bytes and the split-out Basic,
        /// Generic, Specific, command class and security fields are stored independently, and
        /// nothing here keeps them consistent.
        /// </summary>
        public class RequestNodeInfo : _ActionResult
        {
            public byte NodeId { get; set; }
            public byte[] NodeInfo { get; set; }
            public byte Basic { get; set; }
            public byte Generic { get; set; }
            public byte Specific { get; set; }
            public byte[] CommandClasses { get; set; }
            public byte[] SecureCommandClasses { get; set; }
            public SecuritySchemes[] SecuritySchemes { get; set; }
        }

        public class GetNodeInfo : _ActionResult
        {
            public byte[] NodeInfo { get; protected set; }
        }

        
        public class SerialApiGetInitData : _ActionResult
        {
            public byte SerialApiVersion { get; set; }
            public byte SerialApiCapability { get; set; }
            public ChipSeries ChipType { get; set; }
            public byte ChipRevision { get; set; }
            public byte[] IncludedNodes { get; set; }

            /// <summary>
            /// Copies the version and capability bytes, converts the chip type to ChipSeries, and
            /// reduces the included nodes to byte ids.
            /// </summary>
            public SerialApiGetInitData(ZWave.BasicApplication.Operations.SerialApiGetInitDataResult value)
                : base(value)
            {
                this.SerialApiVersion = value.SerialApiVersion;
                this.SerialApiCapability = value.SerialApiCapability;
                this.ChipType = (ChipSeries)value.ChipType;
                this.ChipRevision = value.ChipRevision;
                // When the source node list is null, IncludedNodes is left null.
                if (value.IncludedNodes != null)
                {
                    this.IncludedNodes = value.IncludedNodes.Select(x => (byte)x.Id).ToArray();
                }
            }
        }


        public class SerialApiGetLRNodes : _ActionResult
        {
            public Node[] IncludedNodes { get; set; }

            public SerialApiGetLRNodes(ZWave.BasicApplication.Operations.SerialApiGetLRNodesResult value)
                : base(value)
            {
                // Converts each source entry to Node with an explicit cast. Unlike the other list
                // conversions in this file, there is no null check before the Select call.
                this.IncludedNodes = value.IncludedNodes.Select(x => (Node)x).ToArray();
            }
        }



        public class RequestNodeNeighborUpdate : _ActionResult
        {
            public RequestNeighborUpdateStatuses NeighborUpdateStatus { get; protected set; }
        }

        public class RFPowerLevelGet : _ActionResult
        {
            public byte PowerLevel { get; protected set; }

            public RFPowerLevelGet(RFPowerLevelGetResult value)
                : base(value)
            {
                this.PowerLevel = value.PowerLevel;
            }
        }


        public class TypeLibrary : _ActionResult
        {
            public LibTypes Library { get; protected set; }

            public TypeLibrary(TypeLibraryResult value)
                : base(value)
            {
                // Converts the library code to LibTypes without checking that it is a defined
                // member.
                Library = (LibTypes)value.Library;
            }
        }

        public class SetPriorityRoute : _ActionResult
        {
            public byte[] Repeaters { get; protected set; }

            public SetPriorityRoute(SetPriorityRouteResult value)
                : base(value)
            {
                // Repeaters is the same array as the source PriorityRoute, so it is not a copy.
                Repeaters = value.PriorityRoute;
            }
        }

        public class AssignReturnRoute : _ActionResult
        {
            public byte RetStatus { get; protected set; }

            public AssignReturnRoute(AssignReturnRouteResult value)
                : base(value)
            {
                RetStatus = value.RetStatus;
            }
        }

        public class AssignSucReturnRoute : _ActionResult
        {
            public byte RetStatus { get; protected set; }

            public AssignSucReturnRoute(AssignSucReturnRouteResult value)
                : base(value)
            {
                RetStatus = value.RetStatus;
            }
        }


        public class GetPriorityRoute : _ActionResult
        {
            public Node NodeId { get; set; }
            public bool RetVal { get; set; }
            public byte[] Repeaters { get; set; }
            public byte RouteSpeed { get; set; }

            /// <summary>
            /// Unlike SetPriorityRoute, this reduces the route to byte node ids and keeps the node
            /// as a Node object. Despite its name, NodeId holds a Node.
            /// </summary>
            public GetPriorityRoute(GetPriorityRouteResult value)
                : base(value)
            {
                NodeId = (Node)value.NodeId;
                RetVal = value.RetVal;
                // When PriorityRoute is null, Repeaters stays null; the other fields are copied
                // either way.
                if (value.PriorityRoute != null)
                {
                    Repeaters = value.PriorityRoute.Select(x => (byte)x.Id).ToArray();
                }
                RouteSpeed = value.RouteSpeed;
            }
        }

        public class GetSucNodeId : _ActionResult
        {
            public byte SucNodeId { get; set; }

            public GetSucNodeId(GetSucNodeIdResult value)
                : base(value)
            {
                // Reads the id through SucNode, so SucNode must be set; the id is cast to byte.
                SucNodeId = (byte)value.SucNode.Id;
            }
        }


        public class GetTransmitCount : _ActionResult
        {
            public byte TxCounter { get; set; }

            public GetTransmitCount(GetTransmitCountResult value) : base(value)
            {
                this.TxCounter = value.TxCounter;
            }
        }
        

        /// <summary>
        /// RetVal has a public setter and no constructor, so it holds the enum default until
        /// assigned.
        /// </summary>
        public class SetSucNodeId : _ActionResult
        {
            public SetSucReturnValues RetVal { get; set; }
        }

        
        /// <summary>
        /// Wraps the AddNode result for a smart-start inclusion; it is null until set.
        /// </summary>
        public class ExpectSmartStartAdd : _ActionResult
        {
            public BasicResult.AddNode AddNodeResult { get; set; }
        }

        
        public class AssociationGetGroups : _ActionResult
        {
            /// <summary>
            /// Creates the list up front so that a new instance has an empty, non-null Groups list.
            /// The public setter can still replace it, including with null.
            /// </summary>
            public AssociationGetGroups()
            {
                Groups = new List<AssociationGroup>();
            }
            public List<AssociationGroup> Groups { get; set; }
        }

        public class AssociationGetNodes : _ActionResult
        {
            /// <summary>
            /// Unlike Groups above, Nodes is not created here and starts out null.
            /// </summary>
            public List<ushort> Nodes { get; set; }
        }

        public class FirmwareUpdateNvmInit : _ActionResult
        {
            public bool IsSupported { get; set; }
        }

        public class FirmwareUpdateNvmSetNewImage : _ActionResult
        {
            public bool IsSet { get; set; }
        }

        public class FirmwareUpdateNvmGetNewImage : _ActionResult
        {
            public bool IsNewImage { get; set; }
        }

        public class FirmwareUpdateNvmUpdateCrc16 : _ActionResult
        {
            public ushort Crc16 { get; set; }
        }

        /// <summary>
        /// Holds a validity flag and the CRC value side by side. Nothing here computes the CRC or
        /// relates it to IsValid.
        /// </summary>
        public class FirmwareUpdateNvmIsValidCrc16 : _ActionResult
        {
            public bool IsValid { get; set; }
            public ushort Crc16 { get; set; }
        }

        public class FirmwareUpdateNvmWrite : _ActionResult
        {
            public bool IsOk { get; set; }
        }

        public class FirmwareUpdateSendXModem : _ActionResult
        {
            public bool IsOk { get; set; }
        }

        public class MaxPayloadSize : _ActionResult
        {
            public byte ReturnValue { get; set; }
        }

        /// <summary>
        /// Holds both a single byte and an array. Either one or both may be assigned, and the array
        /// starts out null.
        /// </summary>
        public class ReturnValue : _ActionResult
        {
            public byte ByteValue { get; set; }
            public byte[] ByteArray { get; set; }
        }

        public class GetRfRegion : _ActionResult
        {
            public RfRegions RfRegion { get; set; }
        }

        public class ClearNetworkStats : _ActionResult
        {
            public byte RetValue { get; set; }
        }

        public class GetNetworkStats : _ActionResult
        {
            public ushort RFTxFrames { get; set; }
            public ushort RFTxLBTBackOffs { get; set; }
            public ushort RFRxFrames { get; set; }
            public ushort RFRxLRCErrors { get; set; }
            public ushort RFRxCRC16Errors { get; set; }
            public ushort RFRxForeignHomeID { get; set; }
            /// <summary>
            /// Builds one header line followed by one indented name: value line per counter. For
            /// example, RFTxFrames 12 produces the line "   RFTxFrames: 12". Each line ends with
            /// Environment.NewLine, including the last one.
            /// </summary>
            public string GetReport()
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("Network Statistics:");
                sb.AppendLine($"   RFTxFrames: {RFTxFrames}");
                sb.AppendLine($"   RFTxLBTBackOffs: {RFTxLBTBackOffs}");
                sb.AppendLine($"   RFRxFrames: {RFRxFrames}");
                sb.AppendLine($"   RFRxLRCErrors: {RFRxLRCErrors}");
                sb.AppendLine($"   RFRxCRC16Errors: {RFRxCRC16Errors}");
                sb.AppendLine($"   RFRxForeignHomeID: {RFRxForeignHomeID}");
                return sb.ToString();
            }
        }

        /// <summary>
        /// Five per-channel transmit time counters with public setters; no constructor fills them.
        /// </summary>
        public class GetTxTimer : _ActionResult
        {
            public int TxTimeChannel0 { get; set; }
            public int TxTimeChannel1 { get; set; }
            public int TxTimeChannel2 { get; set; }
            public int TxTimeChannel3 { get; set; }
            public int TxTimeChannel4 { get; set; }

        }

        public class DefaultTxPowerLevelGet : _ActionResult
        {
            public sbyte NormalTxPower { get; private set; }

            public sbyte Measured0dBmPower { get; private set; }

            /// <summary>
            /// Copies both signed power values as they are, and the private setters keep them fixed
            /// after construction.
            /// </summary>
            public DefaultTxPowerLevelGet(DefaultTxPowerLevelGetResult value)
                : base(value)
            {
                this.NormalTxPower = value.NormalTxPower;
                this.Measured0dBmPower = value.Measured0dBmPower;
            }
        }


        public class GetLRChannel : _ActionResult
        {
            public LongRangeChannels Channel { get; private set; }

            public GetLRChannel(GetLRChannelResult value)
                : base(value)
            {
                // Converts the channel code to LongRangeChannels; values outside the enum are kept
                // as plain numbers.
                this.Channel = (LongRangeChannels)value.Channel;
            }
        }


        public class GetDcdcMode : _ActionResult
        {
            public DcdcModes DcdcMode { get; private set; }

            public GetDcdcMode(DcdcModeGetResult value)
                : base(value)
            {
                // Converts the source mode to DcdcModes in the same way; the private setter allows
                // assignment only inside this class.
                this.DcdcMode = (DcdcModes)value.DcdcMode;
            }
        }

        public class GetBackgroundRssi : _ActionResult
        {
            /// <summary>
            /// Holds the raw level bytes as given and starts out null.
            /// </summary>
            public byte[] BackgroundRSSILevels { get; set; }
        }

        public class GetRadioPTI : _ActionResult
        {
            public bool IsEnabled { get; protected set; }

            public GetRadioPTI(GetRadioPTIResult value) : base(value)
            {
                // Copies the enabled flag; the protected setter allows later changes only from
                // this class or a subclass.
                IsEnabled = value.IsEnabled;
            }

        }

        
        public class GetMaxLrTxPower : _ActionResult
        {
            public MaxLrTxPower MaxLrTxPower { get; protected set; }

            public GetMaxLrTxPower(GetMaxLrTxPowerResult value) : base(value)
            {
                // Converts the source Value to the MaxLrTxPower enum by an explicit cast, with no
                // range check.
                MaxLrTxPower = (MaxLrTxPower)value.Value;
            }

        }
    }
}
