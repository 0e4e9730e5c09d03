/*
 * Declares the token-returning protocol operations a test starts on devices named by Alias:
 * inclusion, removal, controller change, learn mode, sending, requesting, expecting and listening
 * for frames, and repeated noise traffic. Each start method returns a BasicToken subtype, and that
 * token is handed back to CancelToken with the same device alias or to WaitCompletedSignal. Most
 * operations come as overload ladders that add mode, timeout, transmit options or security scheme
 * one argument at a time. WaitAssignStatus and WaitNodeStatus instead return a bool directly.
 */
using System;
using System.Collections.Generic;
using ZWave;
using ZWave.Devices;
using ZWave.Enums;
using static Zats.Services.BasicToken;

namespace Zats.Services {
    /// <summary>
    /// Starts protocol operations that return tokens, so a test can wait on them, cancel them or
    /// read their results.
    /// </summary>
    public interface IAsyncService {
        /// <summary>
        /// Only this AddNode overload and its ControllerChange counterpart take isModeStopEnabled;
        /// the shorter overloads below drop arguments from the right.
        /// </summary>
        BasicToken.AddNode AddNode(Alias controllerNumber, Modes mode, bool isModeStopEnabled, int timeoutMs);

        BasicToken.AddNode AddNode(Alias controllerNumber, Modes mode, int timeoutMs);

        /// <summary>
        /// No timeout argument here, so the wait limit is left to the implementation.
        /// </summary>
        BasicToken.AddNode AddNode(Alias controllerNumber, Modes mode);

        /// <summary>
        /// Only the controller is named; both mode and timeout are left to the implementation.
        /// </summary>
        BasicToken.AddNode AddNode(Alias controllerNumber);

        /// <summary>
        /// The DSK can be given as an int or as a byte array; the int form takes fewer bytes of the
        /// key than the full byte array.
        /// </summary>
        BasicToken.AddNode AddNodeWithDSK(Alias controllerNumber, Modes mode, int dsk);

        /// <summary>
        /// Int DSK form without a mode argument.
        /// </summary>
        BasicToken.AddNode AddNodeWithDSK(Alias controllerNumber, int dsk);

        /// <summary>
        /// Int DSK with both mode and an explicit timeout.
        /// </summary>
        BasicToken.AddNode AddNodeWithDSK(Alias controllerNumber, Modes mode, int dsk, int timeoutMs);

        /// <summary>
        /// Byte-array DSK with neither mode nor timeout.
        /// </summary>
        BasicToken.AddNode AddNodeWithDSK(Alias controllerNumber, byte[] dsk);

        BasicToken.AddNode AddNodeWithDSK(Alias controllerNumber, Modes mode, byte[] dsk, int timeoutMs);

        /// <summary>
        /// grantSchemes lists the security schemes granted to the joining node during inclusion.
        /// </summary>
        BasicToken.AddNode AddNodeWithDSK(Alias controllerNumber, Modes mode, int dsk, SecuritySchemes[] grantSchemes, int timeoutMs);

        /// <summary>
        /// This and the int form above are the only AddNodeWithDSK overloads where the caller picks
        /// the granted schemes.
        /// </summary>
        BasicToken.AddNode AddNodeWithDSK(Alias controllerNumber, Modes mode, byte[] dsk, SecuritySchemes[] grantSchemes, int timeoutMs);

        /// <summary>
        /// Cancels a token returned by one of these methods on the given device.
        /// </summary>
        void CancelToken(Alias deviceNumber, _ActionToken token);

        /// <summary>
        /// Controller change returns the same AddNode token type as inclusion, so it is waited on
        /// and read the same way.
        /// </summary>
        BasicToken.AddNode ControllerChange(Alias controllerNumber, ControllerChangeModes mode, int timeoutMs);

        BasicToken.AddNode ControllerChange(Alias controllerNumber, ControllerChangeModes mode, bool isModeStopEnabled, int timeoutMs);

        /// <summary>
        /// Returns its own token type, matched against the given ControllerUpdateStatuses value
        /// within timeoutMs.
        /// </summary>
        BasicToken.ExpectControllerUpdate ExpectControllerUpdate(Alias controllerNumber, ControllerUpdateStatuses updateStatus, int timeoutMs);

        /// <summary>
        /// No timeout argument; the implementation sets the wait limit.
        /// </summary>
        BasicToken.ExpectData ExpectData(Alias deviceNumber, byte[] expectedData);

        BasicToken.ExpectData ExpectData(Alias deviceNumber, byte[] expectedData, int timeoutMs);

        /// <summary>
        /// numberOfBytesToCompare limits the match to a prefix of expectedData.
        /// </summary>
        BasicToken.ExpectData ExpectData(Alias deviceNumber, byte[] expectedData, int numberOfBytesToCompare, int timeoutMs);

        /// <summary>
        /// Adds a source node, so only frames from srcNode count.
        /// </summary>
        BasicToken.ExpectData ExpectData(Alias deviceNumber, Node srcNode, byte[] expectedData, int timeoutMs);

        /// <summary>
        /// Matches only frames from srcNode that carry the listed S2 extension types.
        /// </summary>
        BasicToken.ExpectData ExpectData(Alias deviceNumber, Node srcNode, byte[] expectedData, SecurityS2ExtensionTypes[] securityS2ExtensionType, int timeoutMs);

        /// <summary>
        /// No timeout and no compare data; CancelToken is the way to end this token from the
        /// caller's side.
        /// </summary>
        BasicToken.ListenData ListenData(Alias deviceNumber);

        /// <summary>
        /// compareData narrows which received frames the listener reports.
        /// </summary>
        BasicToken.ListenData ListenData(Alias deviceNumber, byte[] compareData);

        /// <summary>
        /// RemoveNode ladder: controller only, then with mode, then with mode and timeout.
        /// </summary>
        BasicToken.RemoveNode RemoveNode(Alias controllerNumber);

        BasicToken.RemoveNode RemoveNode(Alias controllerNumber, Modes mode);

        BasicToken.RemoveNode RemoveNode(Alias controllerNumber, Modes mode, int timeoutMs);

        /// <summary>
        /// Names the node to remove as a Node while still returning a RemoveNode token.
        /// </summary>
        BasicToken.RemoveNode RemoveNodeIdFromNetwork(Alias controllerNumber, Node node, Modes mode, int timeoutMs);

        /// <summary>
        /// Pairs a send of data with the frame expected back, under one RequestData token.
        /// </summary>
        BasicToken.RequestData RequestData(Alias senderNumber, Alias receiverNumber, byte[] data, byte[] expectedData, int timeoutMs);

        BasicToken.RequestData RequestData(Alias senderNumber, Alias receiverNumber, byte[] data, byte[] expectedData);

        /// <summary>
        /// These overloads all take a filter for expected frames, as one string, several strings or
        /// raw byte data.
        /// </summary>
        BasicToken.ExpectZW ExpectZW(Alias deviceNumber, string filter, int timeoutMs);
        /// <summary>
        /// Several string filters in one call.
        /// </summary>
        BasicToken.ExpectZW ExpectZW(Alias deviceNumber, System.Collections.Generic.IEnumerable<string> filter, int timeoutMs);
        BasicToken.ExpectZW ExpectZW(Alias deviceNumber, ByteData[] filter, int timeoutMs);
        /// <summary>
        /// Each ByteData[] in the sequence is one filter.
        /// </summary>
        BasicToken.ExpectZW ExpectZW(Alias deviceNumber, System.Collections.Generic.IEnumerable<ByteData[]> filter, int timeoutMs);
        /// <summary>
        /// Adds transmit options to RequestData.
        /// </summary>
        BasicToken.RequestData RequestData(Alias senderNumber, Alias receiverNumber, byte[] data, TransmitOptions txOptions, byte[] expectedData, int timeoutMs);

        /// <summary>
        /// The Ex forms add a security scheme to the request.
        /// </summary>
        BasicToken.RequestData RequestDataEx(Alias senderNumber, Alias receiverNumber, byte[] data, SecuritySchemes scheme, byte[] expectedData);

        /// <summary>
        /// Fullest request form: transmit options, security options, scheme and second option set
        /// together.
        /// </summary>
        BasicToken.RequestData RequestDataEx(Alias senderNumber, Alias receiverNumber, byte[] data, TransmitOptions txOptions, TransmitSecurityOptions txSecOptions, SecuritySchemes scheme, TransmitOptions2 txOptions2, byte[] expectedData, int timeoutMs);

        BasicToken.RequestData RequestDataEx(Alias senderNumber, Alias receiverNumber, byte[] data, SecuritySchemes scheme, byte[] expectedData, int timeoutMs);

        BasicToken.RequestData RequestDataEx(Alias senderNumber, Alias receiverNumber, byte[] data, TransmitOptions txOptions, TransmitSecurityOptions txSecOptions, SecuritySchemes scheme, byte[] expectedData, int timeoutMs);

        /// <summary>
        /// Only the sender is named; the token reports the update outcome.
        /// </summary>
        BasicToken.RequestNetworkUpdate RequestNetworkUpdate(Alias senderNumber);

        BasicToken.RequestNodeInfo RequestNodeInfo(Alias deviceNumber, Node nodeNumberID);

        /// <summary>
        /// Both controller and the node whose neighbors are updated are given by Alias.
        /// </summary>
        BasicToken.RequestNodeNeighborUpdate RequestNodeNeighborUpdate(Alias controllerNumber, Alias nodeNumber);

        /// <summary>
        /// Single send with explicit transmit options, returning a SendData token.
        /// </summary>
        BasicToken.SendData SendData(Alias senderNumber, Alias receiverNumber, byte[] data, TransmitOptions txOptions);

        /// <summary>
        /// Sends data repeatedly every interval until timeout, reporting each send through the
        /// callback.
        /// </summary>
        BasicToken.Void NoiseData(Alias alias, Node node, byte[] data, TransmitOptions txOptions, Action<BasicResult.SendData> sendCallback, int interval, int timeout);

        /// <summary>
        /// Same as above but each round goes to every node in the array.
        /// </summary>
        BasicToken.Void NoiseData(Alias alias, Node[] nodes, byte[] data, TransmitOptions txOptions, Action<BasicResult.SendData> sendCallback, int interval, int timeout);

        /// <summary>
        /// Each round also waits for expectData and reports the outcome to requestCallback.
        /// </summary>
        BasicToken.Void NoiseData(Alias alias, Node node, byte[] data, TransmitOptions txOptions, byte[] expectData, Action<BasicResult.RequestData> requestCallback, int interval, int timeout);

        /// <summary>
        /// Array form of the request-and-expect noise overload.
        /// </summary>
        BasicToken.Void NoiseData(Alias alias, Node[] nodes, byte[] data, TransmitOptions txOptions, byte[] expectData, Action<BasicResult.RequestData> requestCallback, int interval, int timeout);

        /// <summary>
        /// Send with no transmit options given.
        /// </summary>
        BasicToken.SendData SendData(Alias senderNumber, Alias receiverNumber, byte[] data);

        /// <summary>
        /// Targets a Node instead of an Alias for the receiver.
        /// </summary>
        BasicToken.SendData SendData(Alias senderNumber, Node receiver, byte[] data, TransmitOptions txOptions);

        /// <summary>
        /// Sends one payload to several nodes; Flags are the SubstituteFlags applied to the send.
        /// </summary>
        BasicToken.SendData SendDataMulti(Alias senderNumber, Node[] nodes, byte[] data, SubstituteFlags Flags);

        /// <summary>
        /// Alias-addressed Ex form with every option set.
        /// </summary>
        BasicToken.SendData SendDataEx(Alias senderNumber, Alias receiverNumber, byte[] data, TransmitOptions txOptions, TransmitSecurityOptions txSecOptions, SecuritySchemes scheme, TransmitOptions2 txOptions2);

        BasicToken.SendData SendDataEx(Alias senderNumber, Alias receiverNumber, byte[] data, SecuritySchemes scheme);

        BasicToken.SendData SendDataEx(Alias senderNumber, Alias receiverNumber, byte[] data, TransmitOptions txOptions, TransmitSecurityOptions txSecOptions, SecuritySchemes scheme);

        /// <summary>
        /// Node-addressed Ex form with every option set.
        /// </summary>
        BasicToken.SendData SendDataEx(Alias senderNumber, Node receiver, byte[] data, TransmitOptions txOptions, TransmitSecurityOptions txSecOptions, SecuritySchemes scheme, TransmitOptions2 txOptions2);

        BasicToken.SendData SendDataEx(Alias senderNumber, Node receiver, byte[] data, SecuritySchemes scheme);

        /// <summary>
        /// Multi-send addressed by association groupId rather than a node list.
        /// </summary>
        BasicToken.SendData SendDataMultiEx(Alias senderNumber, byte[] data, SecuritySchemes scheme, byte groupId);

        BasicToken.SendData SendDataMultiEx(Alias senderNumber, byte[] data, TransmitOptions txOptions, SecuritySchemes scheme, byte groupId);

        /// <summary>
        /// SetLearnMode ladder from device-only up to mode, security choice and timeout.
        /// </summary>
        BasicToken.SetLearnMode SetLearnMode(Alias deviceNumber, LearnModes mode);

        BasicToken.SetLearnMode SetLearnMode(Alias deviceNumber);

        BasicToken.SetLearnMode SetLearnMode(Alias deviceNumber, LearnModes mode, int timeoutMs);

        /// <summary>
        /// isNonSecure is only settable through this overload.
        /// </summary>
        BasicToken.SetLearnMode SetLearnMode(Alias deviceNumber, LearnModes mode, bool isNonSecure, int timeoutMs);

        /// <summary>
        /// Returns a token for a SmartStart add expected on the controller within timeoutMs.
        /// </summary>
        BasicToken.ExpectSmartStartAdd ExpectSmartStartAdd(Alias controllerNumber, int timeoutMs);

        /// <summary>
        /// Returns a bool rather than a token, with timeout and expected status given up front.
        /// </summary>
        bool WaitAssignStatus(Alias deviceNumber, int timeoutMs, AssignStatuses status);

        /// <summary>
        /// Blocks until the token signals completion; the bool result tells whether it did.
        /// </summary>
        bool WaitCompletedSignal(_ActionToken token);

        /// <summary>
        /// Same bool-returning pattern as WaitAssignStatus, for node status.
        /// </summary>
        bool WaitNodeStatus(Alias deviceNumber, int timeoutMs, NodeStatuses status);
        /// <summary>
        /// Returns a Void token, so the caller can still wait on or cancel it.
        /// </summary>
        BasicToken.Void SetRFReceiveMode(Alias DeviceNumber, bool mode);
        /// <summary>
        /// setupNodeLifelineSettings defaults to SetupNodeLifelineSettings.Default.
        /// </summary>
        BasicToken.Includenode IncludeNode(Alias controllerNumber, byte[] dks, Modes addMode, int timeoutMs, SetupNodeLifelineSettings setupNodeLifelineSettings = SetupNodeLifelineSettings.Default);
        /// <summary>
        /// Failed-node replacement reuses the AddNode token type and takes a DSK and add mode.
        /// </summary>
        BasicToken.AddNode ReplaceFailedNode(Alias controllerNumber, Node NodeId, byte[] dsk, Modes addMode, int timeoutMs);
        /// <summary>
        /// Returns a SetLearnMode token without taking a learn mode.
        /// </summary>
        BasicToken.SetLearnMode WaitForLearnMode(Alias deviceNumber, int timeoutMs);
    }
}
