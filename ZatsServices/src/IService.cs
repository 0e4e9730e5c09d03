/*
 * Declares the device operations a test can run, each aimed at devices named by Alias values and
 * answered with a typed BasicResult wrapper; a few members return a plain int, bool, string, byte
 * array, list or nothing. All but the Settings property and the two UserActionRequired overloads
 * take an Alias as their first argument. Many operations come as overload families that add a
 * timeout in milliseconds, explicit Modes and LearnModes values, or a DSK given either as an int
 * or as a byte array. Related steps, such as the NvmBackupRestore or FirmwareUpdateNvm calls, are
 * separate members, and nothing in the interface ties them together.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using ZWave;
using ZWave.BasicApplication.Tests;

namespace Zats.Services
{
    public interface IService
    {
        /// <summary>
        /// Takes the controller and the node to be added and returns an AddNodeWithLearnMode
        /// result; no timeout or mode is passed, so those are left to the implementing class.
        /// </summary>
        BasicResult.AddNodeWithLearnMode AddNode(Alias controllerNumber, Alias nodeNumber);
        /// <summary>
        /// Same as the two-device form, but the caller bounds the wait with timeoutMs, in
        /// milliseconds.
        /// </summary>
        BasicResult.AddNodeWithLearnMode AddNode(Alias controllerNumber, Alias nodeNumber, int timeoutMs);
        /// <summary>
        /// Takes the typed MaxLrTxPower value rather than a raw number; GetMaxLrTxPower on the next
        /// line returns its own result type for reading it back.
        /// </summary>
        BasicResult.Void SetMaxLrTxPower(Alias controllerNumber, MaxLrTxPower value);
        BasicResult.GetMaxLrTxPower GetMaxLrTxPower(Alias controllerNumber);
        /// <summary>
        /// Both payload-size queries return the same MaxPayloadSize result type and differ only in
        /// which size they ask for.
        /// </summary>
        BasicResult.MaxPayloadSize GetMaxPayloadSize(Alias controllerNumber);
        BasicResult.MaxPayloadSize GetMaxLRPayloadSize(Alias controllerNumber);
        BasicResult.Void WriteZW(Alias primary, string strData);
        /// <summary>
        /// Builds a frame from explicit fields: channel and RF options, home ID bytes, source node
        /// byte, header type, speed flag, ack flag and sequence number. The two overloads differ
        /// only in destination, a byte array here and a single byte on the next line.
        /// </summary>
        BasicResult.Void SendDataForced(Alias nodeNumber, ChannelConfigs chConfig, TransmitRfOptions txRfOptions, byte[] homeId, byte srcNodeId, byte headerType, bool speedModified, bool ack, byte seqNo, byte[] destination, byte[] data);
        BasicResult.Void SendDataForced(Alias nodeNumber, ChannelConfigs chConfig, TransmitRfOptions txRfOptions, byte[] homeId, byte srcNodeId, byte headerType, bool speedModified, bool ack, byte seqNo, byte destination, byte[] data);
        BasicResult.ReturnValue InitiateShutdown(Alias controllerNumber);
        BasicResult.Void WriteZW(Alias primary, byte[] data);
        BasicResult.ExpectZW RequestZW(Alias primary, string strData, string strFilter, int timeoutMs);
        BasicResult.ExpectZW RequestZW(Alias primary, byte[] data, string strFilter, int timeoutMs);
        BasicResult.ReturnValue SerialApiSetNodeIdBaseType(Alias primary, byte version);
        /// <summary>
        /// Adds an explicit Modes value to the timed add; the next overload also takes a LearnModes
        /// value.
        /// </summary>
        BasicResult.AddNodeWithLearnMode AddNode(Alias controllerNumber, Alias nodeNumber, Modes addMode, int timeoutMs);
        BasicResult.AddNodeWithLearnMode AddNode(Alias controllerNumber, Alias nodeNumber, Modes addMode, LearnModes learnMode, int timeoutMs);
        /// <summary>
        /// Batch add that returns a single int rather than a result per node; the node array is a
        /// plain array here, not params as in RemoveNodes, so callers must build it.
        /// </summary>
        int AddNodes(Alias controllerNumber, int timeoutMs, Alias[] nodeNumbers);
        int AddNodes(Alias controllerNumber, Alias[] nodeNumbers);
        /// <summary>
        /// The DSK overloads accept the key as an int or as a byte array, with or without a leading
        /// timeout; like AddNodes, they return an int.
        /// </summary>
        int AddNodesWithDSK(Alias controllerNumber, Alias[] nodeNumbers, int dsk);
        int AddNodesWithDSK (Alias controllerNumber, Alias[] nodeNumbers, byte[] dsk);
        int AddNodesWithDSK(Alias controllerNumber, int timeoutMs,  Alias[] nodeNumbers, byte[] dsk);
        int AddNodesWithDSK(Alias controllerNumber, int timeoutMs,  Alias[] nodeNumbers, int dsk);
        /// <summary>
        /// Unlike the other AddNodesWithDSK overloads, this one returns a list of
        /// AddNodeWithLearnMode results instead of an int and also takes explicit Modes and
        /// LearnModes.
        /// </summary>
        List<BasicResult.AddNodeWithLearnMode> AddNodesWithDSK(Alias controllerNumber, Alias[] nodeNumbers, Modes addMode, LearnModes learnMode, int dsk, int timeoutMs);
        /// <summary>
        /// Takes a bridge alias in place of a node alias and returns the plain AddNode result, not
        /// AddNodeWithLearnMode; the next line omits the timeout.
        /// </summary>
        BasicResult.AddNode AddNodeVirtual(Alias controllerNumber,Alias bridgeNumber, int timeoutMs);
        BasicResult.AddNode AddNodeVirtual(Alias controllerNumber, Alias bridgeNumber);
        /// <summary>
        /// Six AddNodeWithDSK overloads cover each mix of explicit Modes/LearnModes or none, an int
        /// or byte-array DSK, and an optional timeout.
        /// </summary>
        BasicResult.AddNodeWithLearnMode AddNodeWithDSK(Alias controllerNumber, Alias nodeNumber, Modes addMode, LearnModes learnMode, int dsk, int timeoutMs);
        BasicResult.AddNodeWithLearnMode AddNodeWithDSK(Alias controllerNumber, Alias nodeNumber, int dsk, int timeoutMs);
        BasicResult.AddNodeWithLearnMode AddNodeWithDSK(Alias controllerNumber, Alias nodeNumber, byte[] dsk);
        BasicResult.AddNodeWithLearnMode AddNodeWithDSK(Alias controllerNumber, Alias nodeNumber, int dsk);
        BasicResult.AddNodeWithLearnMode AddNodeWithDSK(Alias controllerNumber, Alias nodeNumber, Modes addMode, LearnModes learnMode, byte[] dsk, int timeoutMs);
        BasicResult.AddNodeWithLearnMode AddNodeWithDSK(Alias controllerNumber, Alias nodeNumber, byte[] dsk, int timeoutMs);
        /// <summary>
        /// Because cmdClasses is params, callers can list command class bytes inline or pass none,
        /// which gives an empty array.
        /// </summary>
        BasicResult.Void ApplicationNodeInformation(Alias deviceNumber, params byte[] cmdClasses);
        /// <summary>
        /// Takes DeviceOptions plus generic and specific type bytes; the next overload uses a bool
        /// isListening flag in place of DeviceOptions.
        /// </summary>
        BasicResult.Void ApplicationNodeInformation(Alias deviceNumber, DeviceOptions deviceOptions, byte generic, byte specific, params byte[] cmdClasses);
        BasicResult.Void ApplicationNodeInformation(Alias deviceNumber, bool isListening, byte generic, byte specific, params byte[] nodeParameters);
        BasicResult.Void SetRfRegion(Alias dut, RfRegions rfRegion);
        /// <summary>
        /// Takes an array, so several security schemes can be requested in one call.
        /// </summary>
        BasicResult.ReturnValue SetSecurityInclusionRequestedKeys(Alias deviceNumber, SecuritySchemes[] securitySchemes);
        BasicResult.GetRfRegion GetRfRegion(Alias dut);
        BasicResult.ReturnValue SetSecurityInclusionRequestedAuthentication(Alias deviceNumber, SecurityAuthentications securityAuthentication);
        /// <summary>
        /// Takes three separate byte arrays for node, unsecure and secure parameters instead of one
        /// params list.
        /// </summary>
        BasicResult.Void ApplicationNodeInformationCmdClasses(Alias deviceNumber, byte[] nodeParameters, byte[] unsecureNodeParameters, byte[] secureNodeParameters);
        BasicResult.Void ApplicationSlaveNodeInformation(Alias bridgeNumber, bool isListening, byte generic, byte specific, params byte[] cmdClasses);
        BasicResult.AreNodesNeighbours AreNodesNeighbours(Alias controllerNumber, Alias nodeNumber1, Alias nodeNumber2);
        /// <summary>
        /// Takes four Node entries plus a route speed byte, the same shape used by
        /// AssignPrioritySucReturnRoute and SetPriorityRoute.
        /// </summary>
        BasicResult.AssignReturnRoute AssignPriorityReturnRoute(Alias controllerNumber, Alias srcNode, Alias destNode, Node priorityRoute0, Node priorityRoute1, Node priorityRoute2, Node priorityRoute3, byte routespeed);
        BasicResult.Void AssignPrioritySucReturnRoute(Alias controllerNumber, Alias nodeNumber, Node repeater0, Node repeater1, Node repeater2, Node repeater3, byte routespeed);
        BasicResult.AssignReturnRoute AssignReturnRoute(Alias controllerNumber, Alias srcNode, Alias destNode);
        BasicResult.Void AssignSucReturnRoute(Alias controllerNumber ,Alias nodeNumber);
        /// <summary>
        /// This overload takes a ControllerChangeModes value and returns AddNode; the two below
        /// take the old and new primary controllers and return AddNodeWithLearnMode.
        /// </summary>
        BasicResult.AddNode ControllerChange(Alias deviceNumber, ControllerChangeModes mode);
        BasicResult.AddNodeWithLearnMode ControllerChange(Alias primaryControllerNumber, Alias newPrimaryControllerNumber);
        BasicResult.AddNodeWithLearnMode ControllerChange(Alias primaryControllerNumber, Alias newPrimaryControllerNumber, int timeoutMs);
        BasicResult.AddNode CreateNewPrimary(Alias controllerNumber, Alias newPrimaryControllerNumber);
        BasicResult.AddNode CreateNewPrimary(Alias controllerNumber, Alias newPrimaryControllerNumber, int timeoutMs);
        BasicResult.Void DeleteReturnRoute(Alias controllerNumber ,Alias nodeNumber);
        BasicResult.Void DeleteSucReturnRoute(Alias controllerNumber ,Alias nodeNumber);
        BasicResult.Void EnableSUC(Alias deviceNumber, bool isEnable, byte capabilities);
        /// <summary>
        /// Four ExcludeNode overloads drop, in turn, the LearnModes value, the Modes value and the
        /// timeout; all return a RemoveNode result.
        /// </summary>
        BasicResult.RemoveNode ExcludeNode(Alias controllerNumber, Alias nodeNumber, Modes removeMode, LearnModes learnMode, int timeoutMs);
        BasicResult.RemoveNode ExcludeNode(Alias controllerNumber, Alias nodeNumber, Modes removeMode, int timeoutMs);
        BasicResult.RemoveNode ExcludeNode(Alias controllerNumber, Alias nodeNumber);
        BasicResult.RemoveNode ExcludeNode(Alias controllerNumber, Alias nodeNumber, int timeoutMs);
        /// <summary>
        /// Takes the expected bytes; the overload below adds a timeout in milliseconds.
        /// </summary>
        BasicResult.ExpectData ExpectData(Alias deviceNumber, byte[] expectedData);
        BasicResult.ExpectData ExpectData(Alias deviceNumber, byte[] expectedData, int timeoutMs);
        BasicResult.Void ExploreRequestExclusion(Alias deviceNumber);
        BasicResult.Void ExploreRequestInclusion(Alias deviceNumber);
        /// <summary>
        /// FirmwareUpdateNvm members run from Init through image flag, CRC and write calls, but
        /// each is an independent call on the device.
        /// </summary>
        BasicResult.FirmwareUpdateNvmInit FirmwareUpdateNvmInit(Alias deviceNumber);
        BasicResult.FirmwareUpdateNvmSetNewImage FirmwareUpdateNvmSetNewImage(Alias deviceNumber, bool isSet);
        BasicResult.FirmwareUpdateNvmGetNewImage FirmwareUpdateNvmGetNewImage(Alias deviceNumber);
        /// <summary>
        /// Takes a start offset, a ushort length of at most 65535 and a seed value.
        /// </summary>
        BasicResult.FirmwareUpdateNvmUpdateCrc16 FirmwareUpdateNvmUpdateCrc16(Alias deviceNumber, int offset, ushort length, ushort seed);
        BasicResult.FirmwareUpdateNvmIsValidCrc16 FirmwareUpdateNvmIsValidCrc16(Alias deviceNumber);
        BasicResult.FirmwareUpdateNvmWrite FirmwareUpdateNvmWrite(Alias deviceNumber, int offset, ushort length, byte[] buffer);
        /// <summary>
        /// Unlike the buffer overload above, this one takes a block size and a file path.
        /// </summary>
        BasicResult.FirmwareUpdateNvmWrite FirmwareUpdateNvmWrite(Alias deviceNumber, ushort blockSize, string filePath);
        BasicResult.FirmwareUpdateSendXModem FirmwareUpdateSendXModem(Alias primary, string fwFileName);
        BasicResult.GetControllerCapabilities GetControllerCapabilities(Alias controllerNumber);
        /// <summary>
        /// Returns a plain string rather than a result wrapper.
        /// </summary>
        string GetDevicePort(Alias deviceNumber);
        BasicResult.GetNeighborCount GetNeighborCount(Alias controllerNumber ,Alias nodeNumber);
        BasicResult.GetPriorityRoute GetPriorityRoute(Alias controllerNumber ,Alias nodeNumber);
        BasicResult.GetProtocolInfo GetProtocolInfo(Alias controllerNumber ,Alias requestedDeviceNumber);
        BasicResult.GetProtocolStatus GetProtocolStatus(Alias deviceNumber);
        BasicResult.GetRandomWord GetRandomWord(Alias deviceNumber ,byte count);
        /// <summary>
        /// removeBad and removeNonReps are passed as raw bytes, not bools.
        /// </summary>
        BasicResult.GetRoutingInfo GetRoutingInfo(Alias controllerNumber ,Alias nodeNumber, byte removeBad, byte removeNonReps);
        BasicResult.GetSecurityKeys GetSecurityKeys(Alias deviceNumber);
        BasicResult.GetSecurityS2PublicDSK GetSecurityS2PublicDSK(Alias deviceNumber);
        BasicResult.GetSucNodeId GetSucNodeId(Alias controllerNumber);
        BasicResult.GetTransmitCount GetTransmitCount(Alias installerNumber);
        BasicResult.GetVersion GetVersion(Alias deviceNumber);
        BasicResult.GetVirtualNodes GetVirtualNodes(Alias bridgeNumber);
        /// <summary>
        /// IncludeNode mirrors the AddNode overloads but returns IncludeNodeWithLearnMode.
        /// </summary>
        BasicResult.IncludeNodeWithLearnMode IncludeNode(Alias controllerNumber, Alias nodeNumber);
        BasicResult.IncludeNodeWithLearnMode IncludeNode(Alias controllerNumber, Alias nodeNumber, int timeoutMs);
        BasicResult.IncludeNodeWithLearnMode IncludeNode(Alias controllerNumber, Alias nodeNumber, Modes addMode, int timeoutMs);
        BasicResult.IncludeNodeWithLearnMode IncludeNode(Alias controllerNumber, Alias nodeNumber, Modes addMode,LearnModes learnMode, int timeoutMs);
        BasicResult.IsFailedNode IsFailedNode(Alias controllerNumber, Alias nodeNumber);
        BasicResult.IsNodeWithinDirectRange IsNodeWithinDirectRange(Alias slaveNumber, Alias nodeNumber);
        /// <summary>
        /// Takes a raw byte node ID instead of an Alias for the node being checked.
        /// </summary>
        BasicResult.IsVirtualNode IsVirtualNode(Alias bridgeNumber ,byte nodeId);
        /// <summary>
        /// length is a byte, so one call returns at most 255 bytes; offsets are ushort.
        /// </summary>
        BasicResult.MemoryGetBuffer MemoryGetBuffer(Alias deviceNumber, ushort offset, byte length);
        BasicResult.MemoryGetByte MemoryGetByte(Alias deviceNumber, ushort offset);
        BasicResult.MemoryGetId MemoryGetId(Alias deviceNumber);
        /// <summary>
        /// Takes both a ushort length and the data array, so the two are passed separately.
        /// </summary>
        BasicResult.Void MemoryPutBuffer(Alias deviceNumber , ushort offset, ushort length, byte[] data);
        BasicResult.Void MemoryPutByte(Alias deviceNumber , ushort offset, byte data);
        BasicResult.Void NvmBackupRestoreClose(Alias deviceNumber);
        BasicResult.NvmBackupRestoreOpen NvmBackupRestoreOpen(Alias deviceNumber);
        /// <summary>
        /// length is a byte, so at most 255 bytes per read; offset is an int, unlike the ushort
        /// offsets of the Memory calls.
        /// </summary>
        BasicResult.NvmBackupRestoreRead NvmBackupRestoreRead(Alias deviceNumber ,byte length ,int offset);
        BasicResult.NvmBackupRestoreWrite NvmBackupRestoreWrite(Alias deviceNumber ,byte length , int offset, byte[] data);
        BasicResult.RandomByte RandomByte(Alias deviceNumber);
        /// <summary>
        /// Reconnect, Connect and Disconnect report their outcome as a bare bool, not a result
        /// wrapper.
        /// </summary>
        bool Reconnect(Alias deviceNumber);
        BasicResult.Void RediscoveryNeeded(Alias slaveNumber ,Alias nodeNumber);
        BasicResult.Void RediscoveryNeededBroadcast(Alias slaveNumber);
        BasicResult.Void RemoveFailedNodeId(Alias controllerNumber ,Alias nodeNumber);
        /// <summary>
        /// Three RemoveNode overloads: with a timeout, with explicit Modes and LearnModes plus a
        /// timeout, or with devices only.
        /// </summary>
        BasicResult.RemoveNode RemoveNode(Alias controllerNumber ,Alias nodeNumber ,int timeoutMs);
        BasicResult.RemoveNode RemoveNode(Alias controllerNumber ,Alias nodeNumber ,Modes removeMode ,LearnModes learnMode, int timeoutMs);
        BasicResult.RemoveNode RemoveNode(Alias controllerNumber ,Alias nodeNumber);
        BasicResult.RemoveNode RemoveNodeIdFromNetwork(Alias controllerNumber, Alias nodeNumber, Modes removeMode, LearnModes learnMode, int timeoutMs);
        /// <summary>
        /// Batch remove that returns an int; nodeNumbers is params, so nodes can be listed inline
        /// after the timeout.
        /// </summary>
        int RemoveNodes(Alias controllerNumber, int timeoutMs, params Alias[] nodeNumbers);
        int RemoveNodes(Alias controllerNumber, params Alias[] nodeNumbers);
        BasicResult.Void ReplicationReceiveComplete(Alias controllerNumber);
        BasicResult.Transmit ReplicationSend(Alias controllerNumber ,Alias nodeNumber ,byte[] data, TransmitOptions txOptions);
        /// <summary>
        /// Each RequestData overload takes both the payload and the expected reply bytes; the
        /// second adds transmit options and a timeout.
        /// </summary>
        BasicResult.RequestData RequestData(Alias senderNumber ,Alias receiverNumber ,byte[] data ,byte[] expectedData );
        BasicResult.RequestData RequestData(Alias senderNumber, Alias receiverNumber, byte[] data, TransmitOptions txOptions, byte[] expectedData, int timeoutMs);
        /// <summary>
        /// The bridge form adds a Node source to the RequestData arguments.
        /// </summary>
        BasicResult.RequestData RequestDataBridge(Alias senderNumber ,Alias receiverNumber ,Node srcNode, byte[] data, TransmitOptions txOptions, byte[] expectedData, int timeoutMs);
        BasicResult.RequestData RequestDataEx(Alias senderNumber ,Alias receiverNumber ,byte[] data, TransmitOptions txOptions, TransmitSecurityOptions txSecOptions, SecuritySchemes scheme, byte[] expectedData, int timeoutMs);
        BasicResult.RequestData RequestDataEx(Alias senderNumber ,Alias receiverNumber ,byte[] data, SecuritySchemes scheme, byte[] expectedData);
        BasicResult.RequestData RequestDataEx(Alias senderNumber, Alias receiverNumber, byte[] data, TransmitOptions txOptions, TransmitSecurityOptions txSecOptions, SecuritySchemes scheme, TransmitOptions2 txOptions2, byte[] expectedData, int timeoutMs);
        BasicResult.RequestNetworkUpdate RequestNetworkUpdate(Alias deviceNumber);
        BasicResult.Void RequestNewRouteDestinations(Alias slaveNumber ,byte[] destList);
        BasicResult.RequestNodeInfo RequestNodeInfo(Alias deviceNumber ,Alias nodeNumber);
        BasicResult.GetNodeInfo GetNodeInfo(Alias deviceNumber, Alias nodeNumber);
        BasicResult.RequestNodeNeighborUpdate RequestNodeNeighborUpdate(Alias controllerNumber ,Alias nodeNumber);
        /// <summary>
        /// Returns void, unlike SetDefault and SoftReset, which return a Void result.
        /// </summary>
        void Reset(Alias deviceNumber);
        BasicResult.Void ResetTransmitCount(Alias installerNumber);
        BasicResult.RFPowerLevelGet RFPowerLevelGet(Alias deviceNumber);
        /// <summary>
        /// The rediscovery setter and RFPowerLevelSet take the same byte power level and differ
        /// only in name.
        /// </summary>
        BasicResult.Void RFPowerlevelRediscoverySet(Alias deviceNumber ,byte powerLevel);
        BasicResult.Void RFPowerLevelSet(Alias deviceNumber ,byte powerLevel);
        BasicResult.Transmit SendBroadCastNodeInfo(Alias deviceNumber);
        BasicResult.Transmit SendBroadCastNodeInfo(Alias deviceNumber ,TransmitOptions txOptions);
        /// <summary>
        /// The SendData overloads take the sender, receiver and payload, with transmit options
        /// optional.
        /// </summary>
        BasicResult.SendData SendData(Alias senderNumber ,Alias receiverNumber ,byte[] data);
        BasicResult.SendData SendData(Alias senderNumber, Alias receiverNumber, byte[] data, TransmitOptions txOptions);
        BasicResult.Void SendDataAbort(Alias deviceNumber);
        BasicResult.SendData SendDataBridge(Alias bridgeNumber ,Node srcNode ,Alias destNodeNumber ,byte[] data ,TransmitOptions txOptions);
        BasicResult.SendData SendDataBridge(Alias bridgeNumber ,Node srcNode ,Node destNode ,byte[] data ,TransmitOptions txOptions);
        /// <summary>
        /// The fullest SendDataEx form; the two below drop TransmitOptions2 and security options,
        /// then transmit options.
        /// </summary>
        BasicResult.SendData SendDataEx(Alias senderNumber ,Alias receiverNumber ,byte[] data ,TransmitOptions txOptions ,TransmitSecurityOptions txSecOptions ,SecuritySchemes scheme, TransmitOptions2 txOptions2);
        BasicResult.SendData SendDataEx(Alias senderNumber ,Alias receiverNumber ,byte[] data ,TransmitOptions txOptions ,SecuritySchemes scheme);
        BasicResult.SendData SendDataEx(Alias senderNumber ,Alias receiverNumber ,byte[] data ,SecuritySchemes scheme);
        /// <summary>
        /// Multicast with a group ID byte and a security scheme, returning a Transmit result rather
        /// than SendData.
        /// </summary>
        BasicResult.Transmit SendDataMultiEx(Alias senderNumber ,Alias [] receiverNumbers, byte groupId, byte[] data, SecuritySchemes scheme);
        BasicResult.Transmit SendDataMetaBridge(Alias bridgeNumber ,Node srcNode ,Alias destNodeNumber ,byte[] data ,TransmitOptions txOptions);
        BasicResult.Transmit SendDataMulti(Alias senderNumber ,Alias[] receiverNumbers ,byte[] data, TransmitOptions txOptions);
        BasicResult.Transmit SendDataMultiBridge(Alias bridgeNumber ,Node srcNode ,Alias[] destNodeNumbers ,byte[] data, TransmitOptions txOptions);
        BasicResult.Transmit SendNodeInfo(Alias deviceNumber ,Alias receiverNumber ,TransmitOptions txOptions);
        /// <summary>
        /// SendNop and EnqueueSendNop share the same arguments and result type.
        /// </summary>
        BasicResult.Transmit SendNop(Alias senderNumber ,Alias receiverNumber ,TransmitOptions txOptions);
        BasicResult.Transmit EnqueueSendNop(Alias senderNumber ,Alias receiverNumber ,TransmitOptions txOptions);
        BasicResult.Transmit SendSlaveNodeInformation(Alias bridgeNumber ,Node srcNode ,Alias destNodeNumber ,TransmitOptions txOptions);
        BasicResult.Transmit SendSucId(Alias controllerNumber ,Alias nodeNumber ,TransmitOptions txOptions);
        BasicResult.Transmit SendTestFrame(Alias deviceNumber ,Alias nodeNumber ,byte powerLevel);
        BasicResult.SerialApiGetCapabilities SerialApiGetCapabilities(Alias deviceNumber);
        BasicResult.SerialApiGetInitData SerialApiGetInitData( Alias deviceNumber);
        BasicResult.SerialApiGetLRNodes SerialApiGetLRNodes(Alias primary);
        /// <summary>
        /// nodeNumbers is params and comes last, after the test command, delay, payload length,
        /// count, transmit options and stop-on-errors flag.
        /// </summary>
        BasicResult.Void SerialApiTest(Alias deviceNumber ,byte testCmd ,ushort testDelay ,byte testPayloadLength ,ushort testCount ,TransmitOptions txOptions ,bool isStopOnErrors ,params Alias[] nodeNumbers);
        BasicResult.Void SetDefault(Alias deviceNumber);
        BasicResult.Void SetExtIntLevel(Alias deviceNumber ,byte intSrc ,bool triggerLevel);
        /// <summary>
        /// Three SetLearnMode overloads: with a timeout, with a non-secure flag and a timeout, or
        /// with the mode only.
        /// </summary>
        BasicResult.SetLearnMode SetLearnMode(Alias deviceNumber ,LearnModes mode ,int timeoutMs);
        BasicResult.SetLearnMode SetLearnMode(Alias deviceNumber ,LearnModes mode ,bool isNonSecure ,int timeoutMs);
        BasicResult.SetLearnMode SetLearnMode(Alias deviceNumber ,LearnModes mode);
        /// <summary>
        /// The destination can be given as an Alias here or as a Node on the next line; both take
        /// four repeaters and a route speed byte.
        /// </summary>
        BasicResult.SetPriorityRoute SetPriorityRoute(Alias controllerNumber ,Alias nodeNumber ,Node repeater0 ,Node repeater1 ,Node repeater2 ,Node repeater3 ,byte routespeed);
        BasicResult.SetPriorityRoute SetPriorityRoute(Alias controllerNumber, Node node, Node repeater0, Node repeater1, Node repeater2, Node repeater3, byte routespeed);
        BasicResult.Void SetPromiscuousMode(Alias deviceNumber ,bool state);
        BasicResult.ReturnValue SetRFReceiveMode(Alias deviceNumber ,bool mode);
        /// <summary>
        /// The node can be given as an Alias or as a Node; nodeMask is passed as raw bytes.
        /// </summary>
        BasicResult.Void SetRoutingInfo(Alias controllerNumber ,Alias nodeNumber ,byte[] nodeMask);
        BasicResult.Void SetRoutingInfo(Alias controllerNumber ,Node node ,byte[] nodeMask);
        BasicResult.Void SetRoutingMAX(Alias deviceNumber ,byte maxRouteTries);
        BasicResult.SetLearnMode SetSlaveLearnMode(Alias bridgeNumber ,Node node ,SlaveLearnModes mode);
        /// <summary>
        /// The overload below adds an intEnable byte.
        /// </summary>
        BasicResult.Void SetSleepMode(Alias deviceNumber ,SleepModes mode);
        BasicResult.Void SetSleepMode(Alias deviceNumber ,SleepModes mode, byte intEnable);
        /// <summary>
        /// This form takes one timeout; the next splits it into separate awake and wakeup timeouts
        /// in milliseconds.
        /// </summary>
        BasicResult.Void PowerMgmtStayAwake(Alias deviceNumber, byte powerLockType, int powerTimeout);
        BasicResult.Void PowerMgmtStayAwake(Alias deviceNumber, byte powerLockType, int awakeTimeoutMs, int wakeupTimeoutMs);
        BasicResult.Void PowerMgmtCancel(Alias deviceNumber, byte powerLockType);
        BasicResult.ClearNetworkStats ClearNetworkStats(Alias deviceNumber);
        BasicResult.GetNetworkStats GetNetworkStats(Alias deviceNumber);
        BasicResult.GetTxTimer GetTxTimer(Alias deviceNumber);
        BasicResult.Void ClearTxTimers(Alias deviceNumber);
        BasicResult.SetSucNodeId SetSUCNodeID(Alias controllerNumber, Alias controllerSucNumber);
        /// <summary>
        /// Adds enable, capabilities and low-power values to the two-controller form above.
        /// </summary>
        BasicResult.SetSucNodeId SetSUCNodeID(Alias controllerNumber, Alias controllerSucNumber, bool isEnable, byte capabilities, bool isLowPower);
        /// <summary>
        /// Shared ServiceSettings object that callers can read or replace.
        /// </summary>
        ZWave.ServiceSettings Settings { get; set; }
        /// <summary>
        /// timeoutSec is a byte, so the range is 0 to 255 seconds.
        /// </summary>
        BasicResult.Void SetWutTimeout(Alias deviceNumber ,byte timeoutSec);
        BasicResult.Void SetMaxInclusionRequestInterval(Alias deviceNumber, byte requestintervalSec);
        BasicResult.Void SoftReset(Alias deviceNumber);
        /// <summary>
        /// Takes home ID bytes and a node ID byte.
        /// </summary>
        BasicResult.Void StoreHomeId(Alias installerNumber ,byte[] homeId ,byte nodeId);
        BasicResult.Void StoreNodeInfo(Alias installerNumber ,byte nodeId ,byte[] nodeInfo);
        BasicResult.TypeLibrary TypeLibrary( Alias deviceNumber);
        BasicResult.Void WatchDogDisable(Alias deviceNumber);
        BasicResult.Void WatchDogEnable(Alias deviceNumber);
        BasicResult.Void WatchDogKick(Alias deviceNumber);
        BasicResult.Void WatchDogStart(Alias deviceNumber);
        BasicResult.Void WatchDogStop(Alias deviceNumber);
        BasicResult.ReturnValue SetListenBeforeTalkThreshold(Alias deviceNumber, byte channel, byte threshold);
        BasicResult.Void ApplicationUserInput(Alias deviceNumber, byte[] userInputId, byte[] userInputLocal);
        BasicResult.Void ApplicationGetUserInput(Alias deviceNumber);
        /// <summary>
        /// Takes no device; it takes an action description and an optional timeout in milliseconds
        /// and returns a bool.
        /// </summary>
        bool UserActionRequired(string ActionDescription, int timeoutMilliseconds);
        bool UserActionRequired(string ActionDescription);
        void SetLedState(Alias deviceNumber, byte ledMask);
        /// <summary>
        /// GetDskFromEmbeded and GetDsk share the same arguments and return raw bytes;
        /// GetDskAsString returns a string instead.
        /// </summary>
        byte[] GetDskFromEmbeded(Alias deviceNumber, int NumBytes);
        byte[] GetDsk(Alias deviceNumber, int NumBytes);
        BasicResult.Void SetMaxInclusionRequestIntervals(Alias deviceNumber, byte requestintervalSec);
        byte[] GetInclusionRequestHomeId(Alias deviceNumber);
        /// <summary>
        /// Returns void; the result of the backup is not reported through the return value.
        /// </summary>
        void BackUpNVM(Alias deviceNumber, string backUpPath);
        BasicResult.Void DeleteFirstItemFromCommandQueue(Alias deviceNumber);
        BasicResult.Void ClearCommandQueue(Alias deviceNumber);
        byte[] GetCsa(Alias controllerNumber, int numberOfBytes);
        bool Disconnect(Alias deviceNumber);
        bool Connect(Alias deviceNumber);
        BasicResult.Void SetSecurityBypass(Alias deviceNumber, bool isBypass);
        BasicResult.DefaultTxPowerLevelGet GetDefaultTxPowerLevel(Alias deviceNumber);
        /// <summary>
        /// Both powers are sbyte, so negative values from -128 to 127 are allowed.
        /// </summary>
        BasicResult.Void SetDefaultTxPowerLevel(Alias deviceNumber, sbyte normalTxPower, sbyte measured0dBmPower);
        BasicResult.GetLRChannel GetLRChannel(Alias deviceNumber);
        BasicResult.Void SetLRChannel(Alias deviceNumber, LongRangeChannels channel);
        BasicResult.GetDcdcMode GetDcdcMode(Alias deviceNumber);
        BasicResult.Void SetDcdcMode(Alias deviceNumber, DcdcModes dcdcMode);
        BasicResult.GetBackgroundRssi GetBackgroundRSSI(Alias deviceNumber);
        BasicResult.GetRadioPTI GetRadioPTI(Alias deviceNumber);
        BasicResult.Void EnableRadioPTI(Alias deviceNumber, bool isEnabled);
        /// <summary>
        /// Takes a SupervisionReportStatuses value and an int delay.
        /// </summary>
        BasicResult.Void SetSupervisionDelay(Alias deviceNumber, ZWave.Enums.SupervisionReportStatuses status, int delay);
        string GetDskAsString(Alias deviceNumber);
    }
}
