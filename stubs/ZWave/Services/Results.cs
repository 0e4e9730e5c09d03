// Stand-in for the maker's Z-Wave library: the results the device operations end with.
using System.Collections.Generic;
using System.Net;
using ZWave.Devices;
using ZWave.Enums;

namespace ZWave.BasicApplication.Operations
{
    public class SendDataResult : ActionResult
    {
        public TransmitStatuses TransmitStatus { get; set; } = TransmitStatuses.CompleteFail;
    }

    public class RequestDataResult : SendDataResult
    {
        public NodeTag SrcNode { get; set; }
        public byte[] Command { get; set; }
        public SecuritySchemes SecurityScheme { get; set; }
    }

    public class AddRemoveNodeResult : ActionResult
    {
        public NodeTag Node { get; set; }
        public byte Status { get; set; }
        public bool IsSlave { get; set; }
        public byte Basic { get; set; }
        public byte Generic { get; set; }
        public byte Specific { get; set; }
        public byte[] CommandClasses { get; set; }
        public SubstituteStatuses SubstituteStatus { get; set; }
        public SecuritySchemes[] SecuritySchemes { get; set; }
    }

    public class RequestNodeInfoResult : ActionResult
    {
        public NodeTag Node { get; set; }
        public byte Basic { get; set; }
        public byte Generic { get; set; }
        public byte Specific { get; set; }
        public byte[] CommandClasses { get; set; }
    }

    public class RequestNetworkUpdateResult : ActionResult
    {
        public SucUpdateStatuses Status { get; set; }
    }

    public class RequestNodeNeighborUpdateResult : ActionResult
    {
        public RequestNeighborUpdateStatuses Status { get; set; }
    }

    public class SetSucNodeIdResult : ActionResult
    {
        public SetSucReturnValues RetVal { get; set; }
    }

    public class IsFailedNodeResult : ActionResult
    {
        public bool RetValue { get; set; }
    }

    public class NodeInfo
    {
        public byte Capability { get; set; }
        public byte Security { get; set; }
        public byte Basic { get; set; }
        public byte Generic { get; set; }
        public byte Specific { get; set; }
    }

    public class GetNodeProtocolInfoResult : ActionResult
    {
        public NodeTag Node { get; set; }
        public NodeInfo NodeInfo { get; set; } = new NodeInfo();
    }

    public class SetPriorityRouteResult : ActionResult { public byte[] PriorityRoute { get; set; } }
    public class AssignReturnRouteResult : ActionResult { public byte RetStatus { get; set; } }
    public class AssignSucReturnRouteResult : ActionResult { public byte RetStatus { get; set; } }
    public class GetPriorityRouteResult : ActionResult
    {
        public NodeTag NodeId { get; set; }
        public NodeTag[] PriorityRoute { get; set; }
        public bool RetVal { get; set; }
        public byte RouteSpeed { get; set; }
    }
    public class ApplicationControllerUpdateResult : ActionResult
    {
        public byte Status { get; set; }
        public ushort NodeId { get; set; }
        public byte[] Payload { get; set; }
    }
    public class GetControllerCapabilitiesResult : ActionResult { public byte ControllerCapability { get; set; } }
    public class SerialApiGetCapabilitiesResult : ActionResult
    {
        public byte SerialApplicationVersion { get; set; }
        public byte SerialApplicationRevision { get; set; }
        public ushort ManufacturerId { get; set; }
        public ushort ManufacturerProductType { get; set; }
        public ushort ManufacturerProductId { get; set; }
        public byte[] SupportedSerialApiCommands { get; set; }
    }
    public class SerialApiGetInitDataResult : ActionResult
    {
        public byte SerialApiVersion { get; set; }
        public byte SerialApiCapability { get; set; }
        public byte ChipType { get; set; }
        public byte ChipRevision { get; set; }
        public NodeTag[] IncludedNodes { get; set; }
    }
    public class SerialApiGetLRNodesResult : ActionResult { public NodeTag[] IncludedNodes { get; set; } }
    public class NvmBackupRestoreOpenResult : ActionResult { public byte Status { get; set; } public short NvmSize { get; set; } }
    public class NvmBackupRestoreReadResult : ActionResult { public byte Status { get; set; } public byte[] Data { get; set; } }
    public class NvmBackupRestoreWriteResult : ActionResult { public byte Status { get; set; } }
    public class VersionResult : ActionResult { public string Version { get; set; } public byte Library { get; set; } }
    public class TypeLibraryResult : ActionResult { public byte Library { get; set; } }
    public class GetSecurityKeysResult : ActionResult { public byte SecurityKeysMask { get; set; } public SecuritySchemes[] SecuritySchemes { get; set; } }
    public class GetSecurityS2PublicDSKResult : ActionResult { public byte[] DSK { get; set; } }
    public class ReturnValueResult : ActionResult { public byte ByteValue { get; set; } }
    public class GetNeighborCountResult : ActionResult { public byte RetValue { get; set; } }
    public class GetProtocolStatusResult : ActionResult { public ProtocolStatuses ProtocolStatus { get; set; } }
    public class GetRandomWordResult : ActionResult { public byte[] RetValue { get; set; } }
    public class GetRoutingInfoResult : ActionResult { public NodeTag[] RoutingNodes { get; set; } }
    public class GetVirtualNodesResult : ActionResult { public byte[] NodeIds { get; set; } }
    public class IsNodeWithinDirectRangeResult : ActionResult { public bool RetValue { get; set; } }
    public class IsVirtualNodeResult : ActionResult { public bool RetValue { get; set; } }
    public class MemoryGetBufferResult : ActionResult { public byte[] RetValue { get; set; } }
    public class MemoryGetByteResult : ActionResult { public byte RetValue { get; set; } }
    public class MemoryGetIdResult : ActionResult { public byte[] HomeId { get; set; } public ushort NodeId { get; set; } }
    public class RandomResult : ActionResult { public byte RetValue { get; set; } }
    public class RFPowerLevelGetResult : ActionResult { public byte PowerLevel { get; set; } }
    public class GetSucNodeIdResult : ActionResult { public NodeTag SucNode { get; set; } }
    public class GetTransmitCountResult : ActionResult { public byte TxCounter { get; set; } }
    public class DefaultTxPowerLevelGetResult : ActionResult { public sbyte NormalTxPower { get; set; } public sbyte Measured0dBmPower { get; set; } }
    public class GetLRChannelResult : ActionResult { public byte Channel { get; set; } }
    public class DcdcModeGetResult : ActionResult { public byte DcdcMode { get; set; } }
    public class GetRadioPTIResult : ActionResult { public bool IsEnabled { get; set; } }
    public class GetMaxLrTxPowerResult : ActionResult { public short Value { get; set; } }
}

namespace ZWave.ZipApplication.Operations
{
    public class RequestDataResult : ActionResult
    {
        public byte[] ReceivedData { get; set; }
        public byte[] ReceivedHeader { get; set; }
        public bool IsAckReceived { get; set; }
        public bool IsNAckReceived { get; set; }
        public bool IsBusyReceived { get; set; }
    }

    public class SendDataResult : ActionResult
    {
        public bool IsAckReceived { get; set; }
        public bool IsNAckReceived { get; set; }
        public bool IsBusyReceived { get; set; }
        public bool IsWnackReceived { get; set; }
        public byte[] AckDataBuffer { get; set; }
        public byte[] NackDataBuffer { get; set; }
    }

    public class ExpectDataResult : ActionResult
    {
        public byte[] ReceivedData { get; set; }
        public COMMAND_CLASS_ZIP_V5.COMMAND_ZIP_PACKET ReceivedPacket { get; set; }
        public List<byte[]> ReceivedDataList { get; set; }
    }
}

namespace ZWave.UicApplication
{
    public class ExpectDataResult : ActionResult
    {
        public string mqttReceivedTopic { get; set; }
        public string mqttReceivedPayload { get; set; }
    }

    public class ExclusionResult : ActionResult
    {
        public string mqttReceivedTopic { get; set; }
        public string mqttReceivedPayload { get; set; }
        public string UnId { get; set; }
    }

    public class GetNodesResult : ActionResult
    {
        public List<string> UnIds { get; set; }
    }
}

namespace ZWave.UicApplication.PayloadWrappers.Enums
{
    public enum OnOffStatuses { }
}

namespace ZWave
{
    /// <summary>
    /// The outcome of a learn mode: the node id the device was given.
    /// </summary>
    public class SetLearnModeResult : ZipApplication.Operations.RequestDataResult
    {
        public byte NodeId { get; set; }
        public byte Status { get; set; }
        public NodeTag Node { get; set; }
        public BasicApplication.Operations.SubstituteStatuses SubstituteStatus { get; set; }
        public SecuritySchemes[] SecuritySchemes { get; set; }
        public BasicApplication.Operations.LearnModeStatuses LearnModeStatus { get; set; }
    }

    public class InclusionResult : ActionResult
    {
        public BasicApplication.Operations.AddRemoveNodeResult AddRemoveNode { get; set; } = new BasicApplication.Operations.AddRemoveNodeResult();
        public string mqttReceivedPayload { get; set; }
        public string mqttReceivedTopic { get; set; }
        public string Security { get; set; }
        public string UnId { get; set; }
    }

    public class AddNodeResult : ZipApplication.Operations.RequestDataResult
    {
        public NodeTag Node { get; set; }
        public byte Status { get; set; }
        public BasicApplication.Operations.NodeInfo NodeInfo { get; set; } = new BasicApplication.Operations.NodeInfo();
        public byte[] CommandClasses { get; set; }
        public byte[] SecureCommandClasses { get; set; }
    }

    public class RemoveNodeResult : ZipApplication.Operations.RequestDataResult
    {
        public NodeTag Node { get; set; }
        public byte Status { get; set; }
    }

    public class GetNodeListResult : ZipApplication.Operations.RequestDataResult
    {
        public byte ControllerId { get; set; }
        public NodeTag[] Nodes { get; set; }
        public byte Status { get; set; }
    }

    public class SetDefaultResult : ZipApplication.Operations.RequestDataResult
    {
        public byte Status { get; set; }
    }

    public class GetIdResult : ActionResult
    {
        public byte[] HomeId { get; set; }
        public byte NodeId { get; set; }
    }

    public class GetIpAddressResult : ActionResult
    {
        public byte[] HomeId { get; set; }
        public IPAddress IpAddress { get; set; }
        public byte NodeId { get; set; }
    }
}
