/*
 * Declares protocol calls that pick the local device by Alias but address the far end by Node
 * value, returning BasicResult types or raw bytes directly instead of tokens. Alongside sends,
 * requests and firmware updates, several void members change the local security state kept for a
 * node. SendDataSettings exposes the send settings used by this service.
 */
using ZWave;
using ZWave.Enums;
using static Zats.Services.BasicResult;

namespace Zats.Services {
    /// <summary>
    /// Raw protocol calls addressed by Node rather than Alias, so a test can target any node id.
    /// </summary>
    public interface IComplianceService {
        /// <summary>
        /// Read-only here; an implementation owns and supplies the settings object.
        /// </summary>
        ISendDataSettings SendDataSettings { get; }

        /// <summary>
        /// Declares listening flag, generic and specific types and command class list for a virtual
        /// node of a bridge.
        /// </summary>
        Void ApplicationSlaveNodeInformation(Alias bridgeNumber, Node slaveNode, bool isListening, byte generic, byte specific, byte[] cmdClasses);

        /// <summary>
        /// Mixes addressing: source is an Alias, destination a Node.
        /// </summary>
        AssignReturnRoute AssignReturnRoute(Alias controllerNumber, Alias srcNode, Node destNode);

        /// <summary>
        /// Each FirmwareUpdateV* name selects a version of the firmware update exchange; the byte
        /// result is the outcome status.
        /// </summary>
        byte FirmwareUpdateV2(Alias deviceNumber, Node nodeid, string filePath);

        /// <summary>
        /// V3 adds an overload that sets fragmentSize.
        /// </summary>
        byte FirmwareUpdateV3(Alias deviceNumber, Node nodeid, string filePath);

        byte FirmwareUpdateV3(Alias deviceNumber, Node nodeid, string filePath, ushort fragmentSize);

        /// <summary>
        /// V5 adds an activation byte, with or without fragmentSize.
        /// </summary>
        byte FirmwareUpdateV5(Alias deviceNumber, Node nodeid, string filePath);

        byte FirmwareUpdateV5(Alias deviceNumber, Node nodeid, string filePath, byte activation);

        /// <summary>
        /// fragmentSize sets the size of each firmware fragment.
        /// </summary>
        byte FirmwareUpdateV5(Alias deviceNumber, Node nodeid, string filePath, ushort fragmentSize, byte activation);

        /// <summary>
        /// Asks the controller whether the given node is marked failed.
        /// </summary>
        IsFailedNode IsFailedNode(Alias controllerNumber, Node node);

        /// <summary>
        /// Unlike the token form in IAsyncService, the joining device is named by Alias and the
        /// result is IncludeNodeWithLearnMode.
        /// </summary>
        IncludeNodeWithLearnMode ReplaceFailedNode(Alias controllerNumber, Node node, Alias joiningDeivceNumber);

        /// <summary>
        /// powerLevel sets the transmit power used for the test frame.
        /// </summary>
        Transmit SendTestFrame(Alias deviceNumber, Node nodeId, byte powerLevel);

        RemoveNode RemoveFailedNodeId(Alias controllerNumber, Node node);

        /// <summary>
        /// Node-addressed RequestData ladder, from data and expected frame up to transmit options
        /// and timeout.
        /// </summary>
        RequestData RequestData(Alias senderNumber, Node receiverNode, byte[] data, TransmitOptions txOptions, byte[] expectedData, int timeoutMs);

        RequestData RequestData(Alias senderNumber, Node receiverNode, byte[] data, byte[] expectedData);

        RequestData RequestData(Alias senderNumber, Node receiverNode, byte[] data, byte[] expectedData, int timeoutMs);

        /// <summary>
        /// Security-scheme request forms follow the same ladder.
        /// </summary>
        RequestData RequestDataEx(Alias senderNumber, Node receiverNode, byte[] data, TransmitOptions txOptions, TransmitSecurityOptions txSecOptions, SecuritySchemes scheme, byte[] expectedData, int timeoutMs);

        RequestData RequestDataEx(Alias senderNumber, Node receiverNode, byte[] data, SecuritySchemes scheme, byte[] expectedData);

        RequestData RequestDataEx(Alias senderNumber, Node receiverNode, byte[] data, SecuritySchemes scheme, byte[] expectedData, int timeoutMs);

        RequestData RequestDataEx(Alias senderNumber, Node receiverNode, byte[] data, TransmitOptions txOptions, TransmitSecurityOptions txSecOptions, SecuritySchemes scheme, TransmitOptions2 txOptions2, byte[] expectedData, int timeoutMs);

        /// <summary>
        /// Returns node info requested from the given Node.
        /// </summary>
        RequestNodeInfo RequestNodeInfo(Alias deviceNumber, Node node);

        /// <summary>
        /// Returns protocol info held for the given Node.
        /// </summary>
        GetProtocolInfo GetProtocolInfo(Alias deviceNumber, Node node);

        SendData SendData(Alias senderNumber, Node receiverNode, byte[] cmdData, TransmitOptions txOptions);

        SendData SendData(Alias senderNumber, Node receiverNode, byte[] cmdData);

        /// <summary>
        /// srcNode lets a bridge send as one of its virtual nodes.
        /// </summary>
        SendData SendDataBridge(Alias bridgeNumber, Node srcNode, Node receiverNode, byte[] data, TransmitOptions txOptions);

        SendData SendDataEx(Alias senderNumber, Node receiverNode, byte[] cmdData, SecuritySchemes scheme);

        SendData SendDataEx(Alias senderNumber, Node receiverNode, byte[] cmdData, TransmitOptions txOptions, TransmitSecurityOptions txSecOptions, SecuritySchemes scheme, TransmitOptions2 txOptions2);

        SendData SendDataEx(Alias senderNumber, Node receiverNode, byte[] cmdData, TransmitOptions txOptions, TransmitSecurityOptions txSecOptions, SecuritySchemes scheme);

        /// <summary>
        /// Adds an explicit Timeout to the scheme-only form.
        /// </summary>
        SendData SendDataEx(Alias senderNumber, Node receiverNode, byte[] cmdData, SecuritySchemes scheme, int Timeout);

        /// <summary>
        /// Fullest send form with a Timeout.
        /// </summary>
        SendData SendDataEx(Alias senderNumber, Node receiverNode, byte[] cmdData, TransmitOptions txOptions, TransmitSecurityOptions txSecOptions, SecuritySchemes scheme, TransmitOptions2 txOptions2, int Timeout);

        /// <summary>
        /// Sends the local device's node info to receiverNode.
        /// </summary>
        Transmit SendNodeInfo(Alias deviceNumber, Node receiverNode, TransmitOptions txOptions);

        void SetActiveSecuritySchemeForNode(Alias deviceNumber, Node node, SecuritySchemes activeSecurityScheme);

        /// <summary>
        /// isLRScheme chooses whether the scheme is set for Long Range use.
        /// </summary>
        void SetActiveSecuritySchemeForNode(Alias deviceNumber, Node node, SecuritySchemes activeSecurityScheme, bool isLRScheme);

        /// <summary>
        /// Switches security use for a node on or off.
        /// </summary>
        void SetSecurityForNode(Alias deviceNumber, Node node, bool isEnable);

        /// <summary>
        /// VirtualNodeId selects a virtual node of a bridge device.
        /// </summary>
        void SetSecurityVersionForBridge(Alias deviceNumber, byte VirtualNodeId, Node node, SecurityVersions securityVersion);

        void SetSecurityVersionForNode(Alias deviceNumber, Node node, SecurityVersions securityVersion);

        /// <summary>
        /// capabilities and isLowPower are passed through with the SUC assignment.
        /// </summary>
        SetSucNodeId SetSUCNodeID(Alias controllerNumber, Node node, bool isEnable, byte capabilities, bool isLowPower);

        /// <summary>
        /// Multi-send forms take a Node array, and the Ex form also a groupId.
        /// </summary>
        Transmit SendDataMulti(Alias senderNumber, Node[] receiverNodeIds, byte[] data, TransmitOptions txOptions);

        Transmit SendDataMultiEx(Alias senderNumber, Node[] receiverNodeIds, byte groupId, byte[] data, SecuritySchemes scheme);

        /// <summary>
        /// Bridge form of the multi-send, sent as srcNode.
        /// </summary>
        Transmit SendDataMultiBridge(Alias bridgeNumber, Node srcNode, Node[] receiverNodeIds, byte[] data, TransmitOptions txOptions);
        /// <summary>
        /// Sets up to four priority repeater nodes and a route speed for the node.
        /// </summary>
        SetPriorityRoute SetPriorityRoute(Alias controllerNumber, Node node, Node priority0, Node priority1, Node priority2, Node priority3, byte routespeed);
        /// <summary>
        /// Sends a no-operation frame with the given transmit options.
        /// </summary>
        Transmit SendNop(Alias senderNumber, Node node, TransmitOptions txOptions);

        /// <summary>
        /// nodeMask is a bit mask of node ids.
        /// </summary>
        Void SetRoutingInfo(Alias controllerNumber, Node node, byte[] nodeMask);

        /// <summary>
        /// Returns a byte outcome, like the FirmwareUpdateV* methods.
        /// </summary>
        byte ActivteFirmwareUpdate(Alias deviceNumber, Node node, string filePath);
    }
}
