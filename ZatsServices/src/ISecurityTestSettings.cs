/*
 * Holds per-device security test settings; every member except IncludeSettings takes a device or
 * controller Alias first. Members fall into families: S2 network keys and temporary keys, span and
 * span context per Node, entropy inputs, inclusion-frame settings chosen by SecurityS2TestFrames,
 * message extensions, MPAN state by group id or Node set, S0 settings and delays, and transmit
 * sequence numbers. Families such as inclusion frames, extensions, S2 parameters, the MPAN table
 * and S0 settings and delays each have a Clear member that takes only the device.
 */
using System;
using System.Collections.Generic;

namespace Zats.Services
{
    public interface ISecurityTestSettings
    {
        /// <summary>
        /// The only property, and it can be both read and replaced.
        /// </summary>
        IIncludeSettings IncludeSettings { get; set; }

        void ClearInclusionFramesS2(Alias deviceNumber);

        void FreeSpanS2ForNode(Alias deviceNumber, Node node);

        byte[] GetControllerPublicKey(Alias deviceNumber);

        byte[] GetNetworkKeyS2(Alias deviceNumber, SecuritySchemes scheme);

        /// <summary>
        /// Adds an isLRScheme flag; several SetActiveSecurityScheme and SetNetworkKeyS2 overloads
        /// carry the same flag.
        /// </summary>
        byte[] GetNetworkKeyS2(Alias deviceNumber, SecuritySchemes scheme, bool isLRScheme);

        byte[] GetNetworkKeyS2Temp(Alias deviceNumber);

        byte[] GetSpanS2ForNode(Alias deviceNumber, Node node);

        void NextSpanS2ForNode(Alias deviceNumber, Node node, int nextNonceCount);

        /// <summary>
        /// The Obsolete attribute flags callers with a warning pointing to SetActiveSecurityScheme,
        /// whose overloads also name the target device or Node.
        /// </summary>
        [Obsolete("Use SetActiveSecurityScheme with specified device")]
        void SetActiveNetworkKeyS2(Alias deviceNumber, SecuritySchemes scheme);

        void SetActiveNetworkKeyS2Temp(Alias deviceNumber);

        void SetActiveSecurityScheme(Alias controllerNumber, Alias deviceNumber, SecuritySchemes scheme);

        /// <summary>
        /// sequenceNumber is nullable, so null can be passed in place of a byte.
        /// </summary>
        void SetInitialS2SequenceNumber(Alias zatsController, byte? sequenceNumber);

        void SetActiveSecurityScheme(Alias controllerNumber, Alias deviceNumber, SecuritySchemes scheme, bool isLRScheme);

        /// <summary>
        /// Four SetActiveSecurityScheme overloads in all: the target is an Alias or a Node, each
        /// with and without isLRScheme.
        /// </summary>
        void SetActiveSecurityScheme(Alias controllerNumber, Node node, SecuritySchemes scheme);

        void SetActiveSecurityScheme(Alias controllerNumber, Node node, SecuritySchemes scheme, bool isLRScheme);

        void SetPredefinedNetworkKeys(Alias controllerNumber);

        /// <summary>
        /// Each inclusion-frame setter picks one frame by SecurityS2TestFrames and sets one aspect
        /// of it: command bytes, delay, encryption, multicast, broadcast or key.
        /// </summary>
        void SetInclusionFrameCommandS2(Alias deviceNumber, SecurityS2TestFrames testFrame, byte[] data);

        void SetInclusionFrameDelayS2(Alias deviceNumber, SecurityS2TestFrames testFrame, int delay);

        /// <summary>
        /// bool? lets a caller pass null as well as true or false; the multicast and broadcast
        /// setters take the same type.
        /// </summary>
        void SetInclusionFrameEncryptedS2(Alias deviceNumber, SecurityS2TestFrames testFrame, bool? isEncrypted);

        void SetInclusionFrameMulticastS2(Alias deviceNumber, SecurityS2TestFrames testFrame, bool? isMulticast);

        void SetInclusionFrameBroadcastS2(Alias deviceNumber, SecurityS2TestFrames testFrame, bool? isBroadcast);

        void SetInclusionFrameNetworkKeyS2(Alias deviceNumber, SecurityS2TestFrames testFrame, byte[] networkKey);

        void SetInclusionFrameNetworkKeyS2Temp(Alias deviceNumber, SecurityS2TestFrames testFrame, byte[] networkKey);

        /// <summary>
        /// Overload without key bytes; the one above takes the key explicitly.
        /// </summary>
        void SetInclusionFrameNetworkKeyS2Temp(Alias deviceNumber, SecurityS2TestFrames testFrame);

        void SetNetworkKeyS2(Alias deviceNumber, byte[] networkKey, SecuritySchemes activeNetworkKey);

        void SetNetworkKeyS2(Alias deviceNumber, byte[] networkKey, SecuritySchemes activeNetworkKey, bool isLRScheme);

        void SetNetworkKeyS2Temp(Alias deviceNumber, byte[] networkKey);

        void SetReceiverEntropyS2(Alias deviceNumber, byte[] receiverEntropy);

        /// <summary>
        /// This overload and the matching ones for sender entropy and span add an int usage count
        /// to the two-argument form.
        /// </summary>
        void SetReceiverEntropyS2(Alias deviceNumber, byte[] receiverEntropy, int numOfTestReceiverEntropyUsage);

        void SetSecurityVersion(Alias deviceNumber, SecurityVersions securityVersions);

        void SetSenderEntropyInputS2(Alias deviceNumber, byte[] senderEntropyInput);

        void SetSenderEntropyInputS2(Alias deviceNumber, byte[] senderEntropyInput, int numOfSenderEntropyInputUsage);

        void SetSpanS2(Alias deviceNumber, byte[] span);

        void SetSpanS2(Alias deviceNumber, byte[] span, int numOfTestSpanUsage);

        byte[] GetSpanContainerCtx(Alias deviceNumber, Node node);

        /// <summary>
        /// Counterpart of GetSpanContainerCtx, taking the same device and Node plus the context
        /// bytes and a sequence number byte.
        /// </summary>
        void SetSpanContainerCtx(Alias deviceNumber, Node node, byte[] ctx, byte txSequenceNumber);

        /// <summary>
        /// Ten parameters; isEncrypted, numOfUsage, isMoreToFollow, isCritical and extensionLength
        /// are nullable value types, so a caller can pass null for any of them.
        /// </summary>
        void SetS2MessageEncapsulationExtension(
            Alias deviceNumber,
            SecurityS2ExtensionTypes extensionType,
            SecurityS2MessageTypes messageType,
            bool? isEncrypted,
            byte[] value,
            int? numOfUsage,
            bool? isMoreToFollow,
            bool? isCritical,
            byte? extensionLength,
            bool isOverride
        );

        /// <summary>
        /// Same call with the fields gathered into one TestExtensionS2Settings object.
        /// </summary>
        void SetS2MessageEncapsulationExtension(
            Alias deviceNumber,
            TestExtensionS2Settings testExtensionSettings
            );

        void ClearTestExtensionsS2(Alias deviceNumber);

        void SetS2ParametersOverride(Alias deviceNumber, SecurityS2ParameterTypes securityS2ParameterType, byte[] value);

        void ClearS2ParametersOverride(Alias deviceNumber);

        void ClearMPANTable(Alias deviceNumber);

        void RemoveMPANRecord(Alias deviceNumber, byte groupdId, Node owner);

        /// <summary>
        /// Keyed by group id and owner Node; isMOS and seqNo are nullable, and nodeIds takes an
        /// array of Nodes.
        /// </summary>
        void AddOrUpdateMPANState(Alias deviceNumber, byte groupdId, Node owner, bool? isMOS, byte? seqNo, byte[] mpanState, Node[] nodeIds);

        /// <summary>
        /// MPAN state can be looked up two ways: by an array of Nodes here, or by owner device and
        /// group id in the overload below.
        /// </summary>
        byte[] GetMPANState(Alias deviceNumber, Node[] nodeIds);

        byte[] GetMPANState(Alias deviceNumber, Alias ownerDeviceNumber, byte groupdId);

        void NextMpanForGroupId(Alias deviceNumber, Alias ownerDeviceNumber, byte GroupId, int times);

        void NextMpanForGroupId(Alias deviceNumber, Alias ownerDeviceNumber, Node[] nodeIds, int times);

        /// <summary>
        /// Returns a byte group id for an array of Nodes.
        /// </summary>
        byte GetMpanGroupForNodeId(Alias deviceNumber, Node[] nodeIds);

        void SetNodeIdsForMpanGroup(Alias deviceNumber, byte groupId, Node[] nodeIds);

        void SetSecurityTestReceiverNonceS0(Alias deviceNumber, byte[] nonceData);

        void DisableNonceReportS0(Alias deviceNumber);

        /// <summary>
        /// Takes receiver public key bytes and an isKeySender flag, and returns a byte array.
        /// </summary>
        byte[] CalculateTempNetworkKeyS2(Alias deviceNumber, byte[] receiverPublicKey, bool isKeySender);

        void SetSecurityTestMACS0(Alias deviceNumber, byte[] code);

        void SetSecurityTestNetworkKeySetS0(Alias deviceNumber, byte[] networkKey);

        void SetSecurityTestNetworkKeyVerifyS0(Alias deviceNumber, byte[] networkKey);

        void SetSecurityTestSchemeS0(Alias deviceNumber, byte scheme);

        void SetSecurityTestSchemeInInheritS0(Alias deviceNumber, byte scheme);

        void SetSecurityDelayS0(Alias deviceNumber, SecurityS0Delays delay, int timeoutMs);

        void ClearSecurityTestOverridesS0(Alias deviceNumber);

        void ClearSecurityDelaysS0(Alias deviceNumber);

        /// <summary>
        /// Sequence numbers are read by Node or by Alias, while UpdateTxSequenceNumber takes only a
        /// Node and returns a byte.
        /// </summary>
        byte GetTxSequenceNumber(Alias deviceNumber, Node node);

        byte GetTxSequenceNumber(Alias deviceNumber, Alias nodeNumber);

        byte UpdateTxSequenceNumber(Alias deviceNumber, Node node);

        /// <summary>
        /// Takes a callback of type Action&lt;byte[], bool&gt;, which receives a byte array and a
        /// bool.
        /// </summary>
        void NetworkKeyChanged(Alias controllerNumber, Action<byte[], bool> storeNetworkKey);

        byte[] GetLastSendDataBuffer(Alias deviceNumber);

        /// <summary>
        /// Takes all keys at once as a Dictionary from SecuritySchemes to key bytes, unlike
        /// SetNetworkKeyS2, which takes one key and an active scheme.
        /// </summary>
        void SetNetworkKeys(Alias deviceNumber, Dictionary<SecuritySchemes, byte[]> keys);
    }
}
