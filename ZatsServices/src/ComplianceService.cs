using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using ZWave;
using ZWave.BasicApplication.Operations;
using ZWave.BasicApplication.Devices;
using ZWave.Enums;
using ZWave.BasicApplication.Tasks;
using Utils.UI.Enums;
using Result = Utils.ActionResult;
using ActionResult = ZWave.ActionResult;
using Utils;
using SubstituteResult = ZWave.SubstituteResult;
using Security = ZWave.Enums.Security;
using System.Threading;

namespace Zats.Services
{
    /// <summary>
    /// Class provides services for Z-Wave compliance testing of a certain device
    /// </summary>
    public class ComplianceService : ServiceBase, IComplianceService
    {
        private volatile byte supervisionSessionId;
        private DeviceManager DeviceManager { get; set; }

        public ISendDataSettings SendDataSettings
        {
            get { return DeviceManager.SendDataSettings; }
        }

        private readonly TransmitOptions TX_OPTIONS = TransmitOptions.Ack | TransmitOptions.AutoRoute | TransmitOptions.Explore;
        private readonly TransmitSecurityOptions TX_SEC_OPTIONS = TransmitSecurityOptions.S2_TXOPTION_VERIFY_DELIVERY;
        private readonly int REQUEST_TIMEOUT_MS = 10000;
        private ActionToken aToken;

        public ComplianceService(DeviceManager deviceManager)
        {
            DeviceManager = deviceManager;
        }

        protected override void Log(string text, LogLevels logLevel)
        {
            DeviceManager.Log(text, logLevel);
        }

        #region Explorer

        /// <summary>
        /// Sends this Nodes NodeInfo command to a given node
        /// </summary>
        /// <returns></returns>
        public BasicResult.Transmit SendNodeInfo(Alias deviceNumber, Node receiverNode, TransmitOptions txOptions)
        {
            return new BasicActionResult.Transmit(DeviceManager.GetDevice(deviceNumber).SendNodeInformation(receiverNode, txOptions));
        }

        /// <summary>
        /// Send application slave node information frame
        /// </summary>
        /// <returns></returns>
        public BasicResult.Void ApplicationSlaveNodeInformation(Alias bridgeNumber, Node slaveNode, bool isListening,
                                   byte generic, byte specific, byte[] cmdClasses)
        {
            return new BasicActionResult.Void(((BridgeController)DeviceManager.GetDevice(bridgeNumber)).ApplicationSlaveNodeInformation(
                              slaveNode, isListening, generic, specific, cmdClasses));
        }

        /// <summary>
        /// Configure specified node to be a Static Update Controller node
        /// </summary>
        /// <param name="node">Node that will be sent in the network as a SUC</param>
        /// <param name="isEnable">Enable the node is a Static Update Contoller</param>
        /// <param name="capabilities">SUC capabilities</param>
        /// <param name="isLowPower">True is Low Power is supported</param>
        /// <returns></returns>
        public BasicResult.SetSucNodeId SetSUCNodeID(Alias controllerNumber, Node node, bool isEnable, byte capabilities, bool isLowPower)
        {
            return new BasicActionResult.SetSucNodeId(((Controller)DeviceManager.GetDevice(controllerNumber)).SetSucNodeID(node, isEnable, isLowPower, capabilities));
        }
        #endregion

        #region VirtualNode
        /// <summary>
        /// Function to send data
        /// </summary>
        /// <param name="receiverNodeId">NodeID of receiver node</param>
        /// <param name="cmdData">Command to send. 
        /// For test frames there is a wrapper around this function: SendTestFrame()</param>
        /// <param name="txOptions">Transmit options</param>
        public BasicResult.SendData SendData(Alias senderNumber, Node receiverNode, byte[] cmdData, TransmitOptions txOptions)
        {
            Device device = DeviceManager.GetDevice(senderNumber);
            byte[] cmdDataActive = cmdData;
            // Wrapping happens in a fixed order: supervision first, then multi channel, then
            // CRC-16, so each layer encloses the previous one. Reordering these blocks changes the
            // byte layout on air. Each wrap needs at least a command class and a command byte, so
            // one-byte commands such as a NOP are sent unwrapped.
            if (SendDataSettings.GetSupervisionGet(senderNumber) && cmdData.Length > 1)
            {
                COMMAND_CLASS_SUPERVISION.SUPERVISION_GET supervisionGet = new COMMAND_CLASS_SUPERVISION.SUPERVISION_GET();
                // When auto-increment is on, the stored session id is advanced before use, so the
                // first frame already carries the incremented value. The byte cast wraps 255 back
                // to 0.
                if (SendDataSettings.GetAutoIncrement(senderNumber)) SendDataSettings.SetSessionID(senderNumber, (byte)(SendDataSettings.GetSessionID(senderNumber) + 1));
                supervisionGet.properties1.statusUpdates = SendDataSettings.GetStatusUpdates(senderNumber) ? (byte)1 : (byte)0;
                supervisionGet.properties1.sessionId = SendDataSettings.GetSessionID(senderNumber);
                // The encapsulated length is cast to a byte without a check, so commands longer
                // than 255 bytes get a truncated length field.
                supervisionGet.encapsulatedCommandLength = (byte)cmdData.Length;
                supervisionGet.encapsulatedCommand = new List<byte>(cmdData);
                cmdDataActive = supervisionGet;
            }
            // A nonzero source endpoint forces multi channel wrapping even when the multi channel
            // setting is off. In that case the source endpoint is sent as 0, and the configured
            // source endpoint is used as the destination instead.
            if (SendDataSettings.GetMultiChannel(senderNumber) || SendDataSettings.GetSrcEndPoint(senderNumber) != 0)
            {
                if (cmdDataActive.Length > 1)
                {
                    COMMAND_CLASS_MULTI_CHANNEL_V3.MULTI_CHANNEL_CMD_ENCAP multiChCmdEncap;
                    multiChCmdEncap = new COMMAND_CLASS_MULTI_CHANNEL_V3.MULTI_CHANNEL_CMD_ENCAP();
                    multiChCmdEncap.commandClass = cmdDataActive[0];
                    multiChCmdEncap.command = cmdDataActive[1];
                    multiChCmdEncap.parameter = new List<byte>();
                    for (int i = 2; i < cmdDataActive.Length; i++)
                    {
                        multiChCmdEncap.parameter.Add(cmdDataActive[i]);
                    }
                    multiChCmdEncap.properties1.res = 0;
                    if (SendDataSettings.GetMultiChannel(senderNumber))
                    {
                        multiChCmdEncap.properties1.sourceEndPoint = SendDataSettings.GetSrcEndPoint(senderNumber);
                    }
                    else
                    {
                        multiChCmdEncap.properties1.sourceEndPoint = 0;
                    }
                    multiChCmdEncap.properties2.bitAddress = Convert.ToByte(SendDataSettings.GetBitAdress(senderNumber));
                    if (SendDataSettings.GetMultiChannel(senderNumber))
                    {
                        multiChCmdEncap.properties2.destinationEndPoint = SendDataSettings.GetDstEndPoint(senderNumber);
                    }
                    else
                    {
                        multiChCmdEncap.properties2.destinationEndPoint = SendDataSettings.GetSrcEndPoint(senderNumber);
                    }
                    cmdDataActive = multiChCmdEncap;
                }
            }
            if (SendDataSettings.GetCRC16(senderNumber))
            {
                if (cmdDataActive.Length > 1)
                {
                    COMMAND_CLASS_CRC_16_ENCAP.CRC_16_ENCAP czEncap = new COMMAND_CLASS_CRC_16_ENCAP.CRC_16_ENCAP();
                    czEncap.commandClass = cmdDataActive[0];
                    czEncap.command = cmdDataActive[1];
                    czEncap.data = new List<byte>();
                    for (int i = 2; i < cmdDataActive.Length; i++)
                    {
                        czEncap.data.Add(cmdDataActive[i]);
                    }
                    czEncap.checksum = new byte[2];
                    byte[] cmdToChecksum = (byte[])czEncap;
                    // The checksum is computed over the encapsulation with the two checksum bytes
                    // left out. That is why the checksum field is zero-filled first and the length
                    // passed is the total minus 2. The length is converted to a byte, so a frame
                    // longer than 257 bytes throws OverflowException.
                    ushort crc = Utils.Tools.ZW_CreateCrc16(null, 0, cmdToChecksum, Convert.ToByte(cmdToChecksum.Length - 2));
                    // The CRC is stored high byte first. For example, a CRC of 0x1A2B is written
                    // as 0x1A, 0x2B.
                    czEncap.checksum[0] = Convert.ToByte(Convert.ToUInt16(crc >> 8));
                    czEncap.checksum[1] = Convert.ToByte(Convert.ToUInt16(crc & 0xFF));
                    cmdDataActive = czEncap;
                }
            }
            SubstituteFlags _secureEncapFlags;
            if (SendDataSettings.GetSecure(senderNumber) == null)
            {
                _secureEncapFlags = 0x0;
            }
            else
            {
                // A null Secure setting means no security substitution flags. True selects all S2
                // schemes, and false limits substitution to the temporary S2 key.
                _secureEncapFlags = SendDataSettings.GetSecure(senderNumber).Value ? SubstituteFlags.AllS2Scheme : SubstituteFlags.S2TempOnly;
            }
            if (SendDataSettings.GetForceMultiCast(senderNumber))
            {
                // A dry run suppresses the follow-up. Because nothing will be acknowledged, the
                // Ack option is removed from the multicast transmit options below.
                if (SendDataSettings.GetSupressMulticastFollowUp(senderNumber)) _secureEncapFlags |= SubstituteFlags.DryRun;

                var substituteSettings = new SubstituteSettings
                {
                    S0MaxBytesPerFrameSize = SendDataSettings.GetMaxBytesPerFrameSize(senderNumber),
                    SubstituteFlags = _secureEncapFlags,
                    IsSkipWaitingSendCallbackEnabled = SendDataSettings.GetSkipWaitingSendCallback(senderNumber),
                    CallbackWaitTimeoutMs = SendDataSettings.GetCallbackWaitTimeoutMs(senderNumber)
                };
                TransmitOptions txOptionsVar = txOptions;
                // Only the caller's copy of the options is changed here; the caller's txOptions
                // value stays as passed.
                if (substituteSettings.SubstituteFlags.HasFlag(SubstituteFlags.DryRun))
                {
                    txOptionsVar &= ~TransmitOptions.Ack;
                }
                return new BasicActionResult.SendData(device.SendDataMulti(new ZWave.Devices.NodeTag[] { receiverNode }, cmdDataActive, txOptionsVar, substituteSettings));
            }
            else
            {
                var substituteSettings = new SubstituteSettings
                {
                    S0MaxBytesPerFrameSize = SendDataSettings.GetMaxBytesPerFrameSize(senderNumber),
                    SubstituteFlags = _secureEncapFlags,
                    IsSkipWaitingSendCallbackEnabled = SendDataSettings.GetSkipWaitingSendCallback(senderNumber),
                    CallbackWaitTimeoutMs = SendDataSettings.GetCallbackWaitTimeoutMs(senderNumber)
                };
                // Unlike the multicast branch, this path passes the caller's transmit options
                // through unchanged.
                return new BasicActionResult.SendData(device.SendData(receiverNode, cmdDataActive, txOptions, substituteSettings));
            }
        }

        /// <summary>
        /// Function to send data with default transmit options
        /// </summary>
        /// <param name="receiverNode"></param>
        /// <param name="cmdData"></param>
        /// <returns></returns>
        public BasicResult.SendData SendData(Alias senderNumber, Node receiverNode, byte[] cmdData)
        {
            return SendData(senderNumber, receiverNode, cmdData, TX_OPTIONS);
        }

        /// <summary>
        /// Function to send securely encapsulated command to its destination
        /// </summary>
        /// <param name="senderNumber">Alias of virtual node that sends command</param>
        /// <param name="receiverNode">NodeID of node that receives command</param>
        /// <param name="cmdData">Data to send</param>
        /// <param name="txOptions">Transmit options</param>
        /// <param name="txSecOptions">TransmitS2 options</param>
        /// <param name="scheme">Security Scheme to select specific key</param>
        public BasicResult.SendData SendDataEx(Alias senderNumber, Node receiverNode, byte[] cmdData,
                   TransmitOptions txOptions, TransmitSecurityOptions txSecOptions, SecuritySchemes scheme)
        {
            return SendDataEx(senderNumber, receiverNode, cmdData, txOptions, txSecOptions, scheme, TransmitOptions2.NONE);
        }

        /// <summary>
        /// Function to send securely encapsulated command to its destination
        /// </summary>
        /// <param name="senderNumber">Node that sends command</param>
        /// <param name="receiverNode">NodeID of node that receives command</param>
        /// <param name="cmdData">Data to send</param>
        /// <param name="txOptions">Transmit options</param>
        /// <param name="txSecOptions">TransmitS2 options</param>
        /// <param name="scheme">Security Scheme to select specific key</param>
        public BasicResult.SendData SendDataEx(Alias senderNumber, Node receiverNode, byte[] cmdData,
                   TransmitOptions txOptions, TransmitSecurityOptions txSecOptions, SecuritySchemes scheme, TransmitOptions2 txOptions2)
        {
            return new BasicActionResult.SendData(DeviceManager.GetDevice(senderNumber).SendDataEx(receiverNode, cmdData, txOptions, txSecOptions, scheme, txOptions2));
        }

        /// <summary>
        /// Function to send securely encapsulated command to its destination
        /// with default transmit options
        /// </summary>
        /// <param name="senderNumber">Alias of virtual node that sends command</param>
        /// <param name="receiverNode">NodeID of node that receives command</param>
        /// <param name="cmdData">Data to send</param>
        /// <param name="scheme">Security Scheme to select specific key</param>
        public BasicResult.SendData SendDataEx(Alias senderNumber, Node receiverNode, byte[] cmdData, SecuritySchemes scheme)
        {
            return SendDataEx(senderNumber, receiverNode, cmdData, TX_OPTIONS, TX_SEC_OPTIONS, scheme);
        }
        /// <summary>
        /// Function to send securely encapsulated command to its destination
        /// </summary>
        /// <param name="senderNumber">Node that sends command</param>
        /// <param name="receiverNode">NodeID of node that receives command</param>
        /// <param name="cmdData">Data to send</param>
        /// <param name="txOptions">Transmit options</param>
        /// <param name="txSecOptions">TransmitS2 options</param>
        /// <param name="scheme">Security Scheme to select specific key</param>
        public BasicResult.SendData SendDataEx(Alias senderNumber, Node receiverNode, byte[] cmdData,
                   TransmitOptions txOptions, TransmitSecurityOptions txSecOptions, SecuritySchemes scheme, TransmitOptions2 txOptions2, int Timeout)
        {
            return new BasicActionResult.SendData(DeviceManager.GetDevice(senderNumber).SendDataEx(receiverNode, cmdData, txOptions, txSecOptions, scheme, txOptions2, Timeout));
        }
        /// <summary>
        /// Function to send securely encapsulated command to its destination
        /// with default Security Manager timeout.
        /// </summary>
        /// <param name="senderNumber">Alias of virtual node that sends command</param>
        /// <param name="receiverNode">NodeID of node that receives command</param>
        /// <param name="cmdData">Data to send</param>
        /// <param name="scheme">Security Scheme to select specific key</param>
        /// <param name="Timeout">Timeout</param>
        public BasicResult.SendData SendDataEx(Alias senderNumber, Node receiverNode, byte[] cmdData, SecuritySchemes scheme, int Timeout)
        {
            return SendDataEx(senderNumber, receiverNode, cmdData, TransmitOptions.Ack | TransmitOptions.AutoRoute | TransmitOptions.Explore, TransmitSecurityOptions.S2_TXOPTION_VERIFY_DELIVERY, scheme, TransmitOptions2.NONE, Timeout);
        }


        /// <summary>
        /// Function to send 'Multicast' data to many receivers
        /// </summary>
        /// <param name="senderNumber">NodeID of sender node</param>
        /// <param name="receiverNodes">NodeIDs of receiver node</param>
        /// <param name="data">Command to send. 
        /// For test frames there is a wrapper around this function: SendTestFrame()</param>
        /// <param name="txOptions">Transmit options</param>
        public BasicResult.Transmit SendDataMulti(Alias senderNumber, Node[] receiverNodes, byte[] data, TransmitOptions txOptions)
        {
            return new BasicActionResult.Transmit(DeviceManager.GetDevice(senderNumber).SendDataMulti(receiverNodes.Select(x => (ZWave.Devices.NodeTag)x).ToArray(), data, txOptions));
        }

        /// <summary>
        /// Function to send securely encapsulated command to group of nodes
        /// </summary>
        /// <param name="senderNumber"></param>
        /// <param name="receiverNodeIds"></param>
        /// <param name="groupId"></param>
        /// <param name="data"></param>
        /// <param name="scheme"></param>
        public BasicResult.Transmit SendDataMultiEx(Alias senderNumber, Node[] receiverNodeIds, byte groupId, byte[] data,
                   SecuritySchemes scheme)
        {
            // The multicast is sent to the group first. Then each receiver gets a supervised
            // singlecast follow-up, unless follow-ups are suppressed for this sender.
            var transmitResult = DeviceManager.GetDevice(senderNumber).SendDataMultiEx(data, TX_OPTIONS, scheme, groupId);
            if (!SendDataSettings.GetSupressMulticastFollowUp(senderNumber))
            {
                TransmitSecurityOptions txOptionsEx = TransmitSecurityOptions.S2_TXOPTION_VERIFY_DELIVERY |
                                                      TransmitSecurityOptions.S2_TXOPTION_SINGLECAST_FOLLOWUP | TransmitSecurityOptions.S2_TXOPTION_FIRST_SINGLECAST_FOLLOWUP;
                foreach (Node receiverNodeId in receiverNodeIds)
                {
                    COMMAND_CLASS_SUPERVISION.SUPERVISION_GET supervisionGet = new COMMAND_CLASS_SUPERVISION.SUPERVISION_GET();
                    supervisionGet.encapsulatedCommand = data;
                    supervisionGet.encapsulatedCommandLength = Convert.ToByte(data.Length);
                    // The session id comes from a field shared by this service and not from
                    // SendDataSettings, so it is independent of the per-sender session id. The
                    // byte increment wraps from 255 to 0.
                    supervisionGet.properties1.sessionId = ++supervisionSessionId;
                    // Each follow-up waits up to 2000 ms for a supervision report. Its result is
                    // not checked, so a missing report does not stop the remaining follow-ups or
                    // change the returned multicast result.
                    RequestDataEx(senderNumber, receiverNodeId, supervisionGet,
                                                        TX_OPTIONS, txOptionsEx, scheme,
                                                        new COMMAND_CLASS_SUPERVISION.SUPERVISION_REPORT(), 2000);
                    // Only the first follow-up carries the first-singlecast-follow-up flag; every
                    // later receiver gets just verify delivery plus singlecast follow-up.
                    txOptionsEx = TransmitSecurityOptions.S2_TXOPTION_VERIFY_DELIVERY |
                                   TransmitSecurityOptions.S2_TXOPTION_SINGLECAST_FOLLOWUP;
                }
            }
            return new BasicActionResult.Transmit(transmitResult);
        }

        /// <summary>
        /// Function to send data through bridge
        /// </summary>
        /// <param name="bridgeNumber">Bridge node that sends data</param>
        /// <param name="srcNode">Source Node</param>
        /// <param name="receiverNode">Receiver node</param>
        /// <param name="data">Data to send</param>
        /// <param name="txOptions">Transmit options</param>
        public BasicResult.SendData SendDataBridge(Alias bridgeNumber, Node srcNode, Node receiverNode, byte[] data, TransmitOptions txOptions)
        {
            return new BasicActionResult.SendData(((BridgeController)DeviceManager.GetDevice(bridgeNumber)).SendDataBridge(
                srcNode, receiverNode, data, txOptions));
        }
        /// <summary>
        /// Function to send multicast follow-up through bridge
        /// </summary>
        /// <param name="bridgeNumber">Bridge node that sends data</param>
        /// <param name="srcNode">Source Node</param>
        /// <param name="receiverNode">Receiver nodes</param>
        /// <param name="data">Data to send</param>
        /// <param name="txOptions">Transmit options</param>
        public BasicResult.Transmit SendDataMultiBridge(Alias bridgeNumber, Node srcNode, Node[] receiverNodeIds, byte[] data,
                                 TransmitOptions txOptions)
        {
            return new BasicActionResult.Transmit(((BridgeController)DeviceManager.GetDevice(bridgeNumber)).SendDataMultiBridge(
                srcNode, receiverNodeIds.Select(x => (ZWave.Devices.NodeTag)x).ToArray(), data, txOptions));
        }
        /// <summary>
        /// Function to check if a node is currently marked as a failed node by the controller.
        /// </summary>
        /// <param name="node">Node ID to check</param>
        public BasicResult.IsFailedNode IsFailedNode(Alias controllerNumber, Node node)
        {
            return new BasicActionResult.IsFailedNode(((Controller)DeviceManager.GetDevice(controllerNumber)).IsFailedNode(node));
        }

        /// <summary>
        /// Function which controls a replacement of a failed node. The failed node must only be spoofed (i.e. cease to exist) for a smooth result of the function. Otherwise the newly included node will be reincluded.
        /// Known issue: The new node ID will take the value of the failed node ID. This is a limitation of IncludeNodeWithLearnMode, although the new node ID can still be achived programmatically by subtracting 32 from the failed node ID.
        /// </summary>
        /// <param name="nodeToReplace">Node to be replaced</param> 
        /// <param name="nodeToBeReplaced">Node replacing it</param>
        /// <returns>The results from the operations that added the new node and put it in learn mode</returns>
        public BasicResult.IncludeNodeWithLearnMode ReplaceFailedNode(Alias controllerNumber, Node node, Alias nodeNumber)
        {
            // A DSK that was already set up by the caller is kept. Otherwise the DSK of the
            // replacing device is taken. IncludeSettings is cleared at the end of this method, so
            // either way the DSK applies to this replacement only.
            if (DeviceManager.IncludeSettings.JoinDSK == null)
                DeviceManager.IncludeSettings.JoinDSK = DeviceManager.GetDSK(nodeNumber, 2);

            DeviceManager.DisableSmartStart(controllerNumber);
            Controller controller = (Controller)DeviceManager.GetDevice(controllerNumber);
            DeviceManager.ReportTestFramesAndExtensionOverrides(controllerNumber);
            // The replace runs in the background. Smart start on the controller is re-enabled from
            // the completion callback, and the operation times out after 180 seconds.
            ActionToken aToken = controller.ReplaceFailedNode(node, x => DeviceManager.EnableSmartStart(controllerNumber), 180000);
            // The replacing device is only put into learn mode after the controller reports that
            // it is ready to replace with a new node. That wait can block for up to 180 seconds.
            controller.WaitFailedNodeStatusSignal(ZWave.BasicApplication.Enums.FailedNodeStatuses.ReplaceWithNewNodeReady, 180000);
            Device device = DeviceManager.GetDevice(nodeNumber);
            DeviceManager.DisableSmartStart(nodeNumber);
            // This short pause gives the device time after smart start is disabled before learn
            // mode begins.
            System.Threading.Thread.Sleep(500);
            SetLearnModeResult learnModeResult = device.SetLearnMode(ZWave.Enums.LearnModes.Claim, false, 30000);
            DeviceManager.EnableSmartStart(nodeNumber);
            // The wait for completion comes only after learn mode, because the inclusion cannot
            // finish until the new device has joined.
            InclusionResult addNodeResult = (InclusionResult)aToken.WaitCompletedSignal();
            BasicActionResult.IncludeNodeWithLearnMode ret = new BasicActionResult.IncludeNodeWithLearnMode(addNodeResult, learnModeResult);
            if (ret.AddNodeResult.SubstituteStatus != SubstituteStatuses.Ok)
            {
                // The network keys are logged only when the security bootstrapping did not end
                // with an Ok status.
                DeviceManager.LogNetworkKeys(controllerNumber, addNodeResult.AddRemoveNode.Node);
            }
            // Smart start is re-enabled again here even though the callback may already have done
            // it. This covers paths where the callback did not run.
            DeviceManager.EnableSmartStart(controllerNumber);
            DeviceManager.EnableSmartStart(nodeNumber);
            DeviceManager.IncludeSettings.Clear();


            return ret;
        }

        /// <summary>
        /// Function which simply removes a failed node
        /// </summary>
        /// <param name="nodeToRemove">The node ID of the failed node to be removed</param>
        /// <returns>The result from function operation</returns>
        public BasicResult.RemoveNode RemoveFailedNodeId(Alias controllerNumber, Node node)
        {
            BasicResult.RemoveNode ret = new BasicResult.RemoveNode();
            Controller controller = (Controller)DeviceManager.GetDevice(controllerNumber);
            // Smart start is turned off only around the removal call and turned back on right
            // after it.
            DeviceManager.DisableSmartStart(controllerNumber);
            ActionResult result = controller.RemoveFailedNodeId(node);
            DeviceManager.EnableSmartStart(controllerNumber);
            ret.Init(result, result.TraceLog);
            return ret;
        }
        #endregion

        #region Periodic request

        /// <summary>
        /// Function to send data and expect for some response frame => that is waiting for any response not just restricted to a specific command class and a command.
        /// !NOTE: If you don´t know what command class or what command you should expect, please use the 'GetDevice().SendData(receiverNodeId, data, txOptions)' or its Parallel function instead. Take care you set the appropriate txOptions, the default is not acceptable for requests with responses as you have to explicitly set 'Acknowledge'.
        /// </summary>
        /// <param name="receiverNodeId">NodeID of receiver node</param>
        /// <param name="data">Command to send. 
        public BasicResult.RequestData RequestData(Alias senderNumber, Node receiverNode, byte[] data, byte[] expectedData)
        {
            return RequestData(senderNumber, receiverNode, data, expectedData, REQUEST_TIMEOUT_MS);
        }

        /// <summary>
        /// Function to send data and wait for some response frame => that is waiting for any response not just restricted to a specific command class and a command.
        /// !NOTE: If you don´t know what command class or what command you should expect, please use the 'GetDevice().SendData(receiverNodeId, data, txOptions)' or its Parallel function instead. Take care you set the appropriate txOptions, the default is not acceptable for requests with responses as you have to explicitly set 'Acknowledge'.
        /// </summary>
        /// <param name="receiverNodeId">NodeID of receiver node</param>
        /// <param name="data">Command to send. 
        /// <param name="timeoutMs">Timeout in ms for receiving response frame</param>
        /// </summary>
        public BasicResult.RequestData RequestData(Alias senderNumber, Node receiverNode, byte[] data, byte[] expectedData, int timeoutMs)
        {
            return RequestData(senderNumber, receiverNode, data, TX_OPTIONS, expectedData, timeoutMs);
        }

        /// <summary>
        /// Function to send data and wait for some response frame
        /// !NOTE: If you don´t know what command class or what command you should expect, please use the 'GetDevice().SendData(receiverNodeId, data, txOptions)' instead. Take care you set the appropriate txOptions, the default is not acceptable for requests with responses as you have to explicitly set 'Acknowledge'.
        /// </summary>
        /// <param name="sendData">Command to send. </param>
        /// <param name="receiverNodeId">NodeID of receiver node</param>
        /// <param name="txOptions">Transmit options - Explicitly set the transmit options to some request values - the default is not acceptable - requests need to get an ACK in the least</param>
        /// <param name="expectedData">Expected data, only the commandClass and command bytes are compared - the payload is not taken into account => that is it could contain wrong values</param>
        /// <param name="timeoutMs">Timeout for receiving the expectedData</param>
        public BasicResult.RequestData RequestData(Alias senderNumber, Node receiverNode, byte[] sendData, TransmitOptions txOptions, byte[] expectedData, int timeoutMs)
        {
            Device device = DeviceManager.GetDevice(senderNumber);
            // This path applies only supervision wrapping itself. CRC-16 and multi channel are
            // requested through substitute flags, so the session layer handles them, unlike in
            // SendData, which builds those layers by hand.
            byte[] cmdDataToSend = sendData;
            if (SendDataSettings.GetSupervisionGet(senderNumber) && cmdDataToSend.Length > 1)
            {
                COMMAND_CLASS_SUPERVISION.SUPERVISION_GET supervisionGet = new COMMAND_CLASS_SUPERVISION.SUPERVISION_GET();
                if (SendDataSettings.GetAutoIncrement(senderNumber)) SendDataSettings.SetSessionID(senderNumber, (byte)(SendDataSettings.GetSessionID(senderNumber) + 1));
                supervisionGet.properties1.statusUpdates = SendDataSettings.GetStatusUpdates(senderNumber) ? (byte)1 : (byte)0;
                supervisionGet.properties1.sessionId = SendDataSettings.GetSessionID(senderNumber);
                supervisionGet.encapsulatedCommandLength = (byte)cmdDataToSend.Length;
                supervisionGet.encapsulatedCommand = new List<byte>(cmdDataToSend);
                cmdDataToSend = supervisionGet;
            }
            SubstituteFlags _secureEncapFlags;
            if (SendDataSettings.GetSecure(senderNumber) == null)
            {
                _secureEncapFlags = 0x0;
            }
            else
            {
                _secureEncapFlags = SendDataSettings.GetSecure(senderNumber).Value ? SubstituteFlags.AllS2Scheme : SubstituteFlags.S2TempOnly;
            }
            if (SendDataSettings.GetCRC16(senderNumber))
            {
                _secureEncapFlags = _secureEncapFlags | SubstituteFlags.Crc16;
            }
            if (SendDataSettings.GetMultiChannel(senderNumber))
            {
                _secureEncapFlags = _secureEncapFlags | SubstituteFlags.MultiChannel;
            }
            // The endpoint and bit-address settings are handed to the session layer here, because
            // this method does not build the multi channel wrapper itself.
            var substituteSettings = new SubstituteSettings
            {
                S0MaxBytesPerFrameSize = SendDataSettings.GetMaxBytesPerFrameSize(senderNumber),
                SubstituteFlags = _secureEncapFlags,
                IsSkipWaitingSendCallbackEnabled = SendDataSettings.GetSkipWaitingSendCallback(senderNumber),
                CallbackWaitTimeoutMs = SendDataSettings.GetCallbackWaitTimeoutMs(senderNumber),
                IsBitAdress = SendDataSettings.GetBitAdress(senderNumber),
                DstEndPoint = SendDataSettings.GetDstEndPoint(senderNumber),
                SrcEndPoint = SendDataSettings.GetSrcEndPoint(senderNumber)
            };
            return new BasicActionResult.RequestData(device.RequestData(receiverNode, cmdDataToSend, txOptions, substituteSettings, expectedData, timeoutMs));
        }

        /// <summary>
        /// Function to send data and expect specific security encapsulated response frame
        /// with default transmit options
        /// </summary>
        /// <param name="senderNumber">Node that sends command</param>
        /// <param name="receiverNode">NodeID of node that receives command</param>
        /// <param name="data">Data to send</param>
        /// <param name="scheme">Security Scheme to select specific key</param>
        /// <param name="expectedData">Expected data from reciever, only first two bytes (comand class and command) are taken into account</param>
        public BasicResult.RequestData RequestDataEx(Alias senderNumber, Node receiverNode, byte[] data, SecuritySchemes scheme, byte[] expectedData)
        {
            return RequestDataEx(senderNumber, receiverNode, data, scheme, expectedData, REQUEST_TIMEOUT_MS);
        }

        /// <summary>
        /// Function to send data and expect specific security encapsulated response frame
        /// with default transmit options
        /// </summary>
        /// <param name="senderNumber">Node that sends command</param>
        /// <param name="receiverNode">NodeID of node that receives command</param>
        /// <param name="data">Data to send</param>
        /// <param name="scheme">Security Scheme to select specific key</param>
        /// <param name="expectedData">Expected data from reciever, only first two bytes (comand class and command) are taken into account</param>
        /// <param name="timeoutMs">Timeout in ms for receiving response frame</param>
        public BasicResult.RequestData RequestDataEx(Alias senderNumber, Node receiverNode, byte[] data, SecuritySchemes scheme, byte[] expectedData, int timeoutMs)
        {
            return RequestDataEx(senderNumber, receiverNode, data, TX_OPTIONS, TX_SEC_OPTIONS, scheme, expectedData, timeoutMs);
        }

        /// <summary>
        /// Function to send data and expect specific security encapsulated response frame
        /// </summary>
        /// <param name="senderNumber">Node that sends command</param>
        /// <param name="receiverNode">NodeID of node that receives command</param>
        /// <param name="data">Data to send</param>
        /// <param name="txOptions">Transmit options</param>
        /// <param name="txSecOptions">TransmitS2 options</param>
        /// <param name="scheme">Security Scheme to select specific key</param>
        /// <param name="expectedData">Expected data from reciever, only first two bytes (comand class and command) are taken into account</param>
        /// <param name="timeoutMs">Timeout in ms for receiving response frame</param>
        public BasicResult.RequestData RequestDataEx(Alias senderNumber, Node receiverNode, byte[] data, TransmitOptions txOptions, TransmitSecurityOptions txSecOptions,
                                  SecuritySchemes scheme, byte[] expectedData, int timeoutMs)
        {
            return RequestDataEx(senderNumber, receiverNode, data, txOptions, txSecOptions, scheme, TransmitOptions2.NONE, expectedData, timeoutMs);
        }

        /// <summary>
        /// Function to send data and expect specific security encapsulated response frame
        /// </summary>
        /// <param name="senderNumber">Node that sends command</param>
        /// <param name="receiverNode">NodeID of node that receives command</param>
        /// <param name="data">Data to send</param>
        /// <param name="txOptions">Transmit options</param>
        /// <param name="txSecOptions">TransmitS2 options</param>
        /// <param name="scheme">Security Scheme to select specific key</param>
        /// <param name="expectedData">Expected data from reciever, only first two bytes (comand class and command) are taken into account</param>
        /// <param name="timeoutMs">Timeout in ms for receiving response frame</param>
        public BasicResult.RequestData RequestDataEx(Alias senderNumber, Node receiverNode, byte[] data, TransmitOptions txOptions, TransmitSecurityOptions txSecOptions,
          SecuritySchemes scheme, TransmitOptions2 txOptions2, byte[] expectedData, int timeoutMs)
        {
            return new BasicActionResult.RequestData(DeviceManager.GetDevice(senderNumber).RequestDataEx(receiverNode, data, txOptions, txSecOptions, scheme, txOptions2, expectedData, timeoutMs));
        }
        #endregion

        #region Node info cache service
        /// <summary>
        /// Request Node Info.
        /// </summary>
        /// <param name="node">NodeID that you would like to request Node Info from</param>
        public BasicResult.RequestNodeInfo RequestNodeInfo(Alias deviceNumber, Node node)
        {
            return new BasicActionResult.RequestNodeInfo(DeviceManager.GetDevice(deviceNumber).RequestNodeInfo(node));
        }

        /// <summary>
        /// Function to request node info to check if node exists
        /// </summary>
        /// <param name="node">Node to check</param>
        public BasicResult.GetProtocolInfo GetProtocolInfo(Alias deviceNumber, Node node)
        {
            return new BasicResult.GetProtocolInfo(((Controller)DeviceManager.GetDevice(deviceNumber)).GetProtocolInfo(node));
        }

        /// <summary>
        /// Function to request an explorer frame
        /// </summary>
        /// <param name="destNode">Node to send an expolrer frame to</param>
        public BasicResult.AssignReturnRoute AssignReturnRoute(Alias controllerNumber, Alias srcNode, Node destNode)
        {
            Controller controller = (Controller)DeviceManager.GetDevice(controllerNumber);
            Device device = DeviceManager.GetDevice(srcNode);
            ActionToken aToken;
            return new BasicResult.AssignReturnRoute(controller.AssignReturnRoute(device.Network.NodeTag, destNode, out aToken));
        }

        /// <summary>
        /// Function to set the security bit in the protocol for a node to true/false
        /// </summary>
        /// <param name="node">Node to write</param>
        /// <param name="isEnable">Indicates wether Security is enabled or not</param>
        public void SetSecurityForNode(Alias deviceNumber, Node node, bool isEnable)
        {
            Device device = DeviceManager.GetDevice(deviceNumber);
            if (isEnable)
            {
                // Enabling security grants only S0. Disabling it clears every scheme the node has.
                device.Network.SetSecuritySchemes(node, new ZWave.Enums.SecuritySchemes[] { ZWave.Enums.SecuritySchemes.S0 });
            }
            else
            {
                device.Network.ResetSecuritySchemes(node);
            }
        }

        /// <summary>
        /// Function to reset security bit in the protocol for a node
        /// </summary>
        /// <param name="node">Node to reset</param>
        public void SetSecurityVersionForNode(Alias deviceNumber, Node node, SecurityVersions securityVersion)
        {
            Device device = DeviceManager.GetDevice(deviceNumber);
            // This reads the device's memory ID before the stored schemes are changed.
            device.MemoryGetId();
            // The node's schemes are cleared first, so the result reflects exactly the requested
            // versions. If neither flag is set, the node is left with no schemes.
            device.Network.ResetSecuritySchemes(node);
            if (securityVersion.HasFlag(SecurityVersions.S0))
            {
                device.Network.SetSecuritySchemes(node, new ZWave.Enums.SecuritySchemes[] { ZWave.Enums.SecuritySchemes.S0 });
            }
            if (securityVersion.HasFlag(SecurityVersions.S2))
            {
                device.Network.SetSecuritySchemes(node, SecuritySchemeSet.ALLS2);
            }
        }

        /// <summary>
        /// Function to reset security bit in the protocol for a node
        /// </summary>
        /// <param name="node">Node to reset</param>
        public void SetSecurityVersionForBridge(Alias deviceNumber, byte VirtualNodeId, Node node, SecurityVersions securityVersion)
        {
            Device device = DeviceManager.GetDevice(deviceNumber);
            device.MemoryGetId();
            device.Network.ResetSecuritySchemes(node);
            if (securityVersion.HasFlag(SecurityVersions.S0))
            {
                device.Network.SetSecuritySchemes(node, new ZWave.Enums.SecuritySchemes[] { ZWave.Enums.SecuritySchemes.S0 });
            }
            if (securityVersion.HasFlag(SecurityVersions.S2))
            {
                device.Network.SetSecuritySchemes(node, SecuritySchemeSet.ALLS2);
            }
        }

        /// <summary>
        /// Function to mark Node as securely paired with Security scheme that node supports. Function marks SecuritySchemes as useable for specified node
        /// </summary>
        /// <param name="node"></param>
        /// <param name="activeSecurityScheme"></param>
        public void SetActiveSecuritySchemeForNode(Alias deviceNumber, Node node, SecuritySchemes activeSecurityScheme)
        {
            SetActiveSecuritySchemeForNode(deviceNumber, node, activeSecurityScheme, false);
        }

        /// <summary>
        /// Function to mark Node as securely paired with Security scheme that node supports. Function marks SecuritySchemes as useable for specified node
        /// </summary>
        /// <param name="node"></param>
        /// <param name="activeSecurityScheme"></param>
        /// <param name="isLRScheme">Indicated Long range mode is used</param>
        public void SetActiveSecuritySchemeForNode(Alias deviceNumber, Node node, SecuritySchemes activeSecurityScheme, bool isLRScheme)
        {
            Device device = DeviceManager.GetDevice(deviceNumber);
            // Nothing happens when no security manager is attached to the session.
            var secMan = device.SessionClient.GetSubstituteManager(typeof(ZWave.BasicApplication.SecurityManager));
            if (secMan != null)
            {
                ZWave.Enums.SecuritySchemes[] storedSchemes = device.Network.GetSecuritySchemes(node);
                if (storedSchemes == null)
                {
                    storedSchemes = new ZWave.Enums.SecuritySchemes[] { activeSecurityScheme };
                }
                else
                {
                    // The new scheme is merged into the stored list without duplicates, and it
                    // also becomes the current scheme.
                    storedSchemes = storedSchemes.Union(new ZWave.Enums.SecuritySchemes[] { activeSecurityScheme }).ToArray();
                }
                device.Network.SetSecuritySchemes(node, storedSchemes);
                device.Network.SetCurrentSecurityScheme(node, activeSecurityScheme);
                ZWave.Security.InvariantPeerNodeId peer = new ZWave.Security.InvariantPeerNodeId(device.Network.NodeTag, node);
                ZWave.BasicApplication.SecurityManager secManager = (ZWave.BasicApplication.SecurityManager)secMan;
                // Only the S2 classes and the temporary S2 key activate a key in the security
                // manager. S0 is merely recorded in the network state.
                if (activeSecurityScheme == SecuritySchemes.S2_ACCESS || activeSecurityScheme == SecuritySchemes.S2_AUTHENTICATED || activeSecurityScheme == SecuritySchemes.S2_UNAUTHENTICATED)
                {
                    secManager.SecurityManagerInfo.ActivateNetworkKeyS2ForNode(peer, activeSecurityScheme, isLRScheme);
                }
                else if (activeSecurityScheme == SecuritySchemes.S2_TEMP)
                {
                    secManager.SecurityManagerInfo.ActivateNetworkKeyS2TempForNode(peer);
                }
            }
        }
        #endregion

        #region FirmwareUpdateService
        public byte FirmwareUpdateV5(Alias deviceNumber, Node node, string filePath)
        {
            return FirmwareUpdateV5(deviceNumber, node, filePath, (byte)0);
        }
        public byte FirmwareUpdateV5(Alias deviceNumber, Node node, string filePath, byte activation)
        {
            return FirmwareUpdateV5(deviceNumber, node, filePath, (ushort)0, activation);
        }
        public byte FirmwareUpdateV5(Alias deviceNumber, Node node, string filePath, ushort fragmentSize, byte activation)
        {
            Controller controller = (Controller)DeviceManager.GetDevice(deviceNumber);
            Byte ret = 0;
            AutoResetEvent completedFirmwareUpdateSignal = new AutoResetEvent(false);
            // The status report listener is registered before the update starts, so a report
            // cannot be missed. The handler sets ret to the reported status, which overwrites the
            // value returned by the request step.
            ActionToken aTokenGeneral = controller.ResponseData((a, b, c, d) =>
            {
                completedFirmwareUpdateSignal.Set();
                COMMAND_CLASS_FIRMWARE_UPDATE_MD_V5.FIRMWARE_UPDATE_MD_REQUEST_REPORT firmwareUpdateMdRequestReport = (COMMAND_CLASS_FIRMWARE_UPDATE_MD_V5.FIRMWARE_UPDATE_MD_REQUEST_REPORT)d;
                ret = (byte)firmwareUpdateMdRequestReport.status;
                return null;
            }, TX_OPTIONS, new COMMAND_CLASS_FIRMWARE_UPDATE_MD_V5.FIRMWARE_UPDATE_MD_STATUS_REPORT());

            if (File.Exists(filePath))
            {
                byte[] firmwareData = null;
                try
                {
                    // An Intel hex file is tried first. If it does not parse as hex, the file is
                    // read as raw binary.
                    firmwareData = HexFileHelper.GetBytes(HexFileHelper.ReadIntelHexFile(filePath, 0xFF), 0xFF);
                }
                catch (FileFormatException)
                {

                }
                if (firmwareData == null)
                {
                    firmwareData = File.ReadAllBytes(filePath);
                }

                // The checksum is taken over the whole image, and the target checks it after all
                // fragments have arrived.
                byte[] firmwareChecksum = Tools.CalculateCrc16Array(firmwareData);
                
                // The fragment size is sent big-endian. For example, 40 becomes 0x00, 0x28.
                byte[] localFragmentSize = new byte[] { (byte)(fragmentSize >> 8), (byte)fragmentSize };
                
                var res = RequestData(deviceNumber, node, new COMMAND_CLASS_FIRMWARE_UPDATE_MD_V5.FIRMWARE_MD_GET(), new COMMAND_CLASS_FIRMWARE_UPDATE_MD_V5.FIRMWARE_MD_REPORT());
                if (res.Command != null)
                {
                    COMMAND_CLASS_FIRMWARE_UPDATE_MD_V5.FIRMWARE_MD_REPORT firmwareMdReport = (COMMAND_CLASS_FIRMWARE_UPDATE_MD_V5.FIRMWARE_MD_REPORT)res.Command;

                    // A size of 0, or one larger than the device's reported maximum, falls back to
                    // the device's maximum fragment size.
                    if (fragmentSize == 0 || fragmentSize > Tools.GetInt32(firmwareMdReport.maxFragmentSize))
                    {
                        localFragmentSize = firmwareMdReport.maxFragmentSize;
                    }
                    List<byte[]> fwData = Tools.ArraySplit(firmwareData, Tools.GetInt32(localFragmentSize));
                    aToken = null;
                    ret = InnerFirmwareUpdateV5(controller, node, fwData, firmwareChecksum, firmwareMdReport.firmware0Id, firmwareMdReport.manufacturerId, 0, localFragmentSize, activation, (byte)firmwareMdReport.hardwareVersion, out aToken);
                    // A request report status of 0xFF means the device accepted the update and
                    // will pull fragments. The method then waits up to 30 minutes for the final
                    // status report.
                    if (ret == 0xFF)
                    {
                        completedFirmwareUpdateSignal.Reset();
                        completedFirmwareUpdateSignal.WaitOne(1800000);
                    }
                    // The fragment responder is cancelled whether or not the update completed.
                    // Cancelling it earlier would stop answering fragment requests.
                    controller.Cancel(aToken);
                }
            }
            else
            {
                Log("File with firmware was not found", Utils.UI.Enums.LogLevels.Warning);
            }
            // Only the V5 path cancels its status listener. In V2 and V3 the listener stays
            // registered.
            controller.Cancel(aTokenGeneral);
            return ret;
        }

        public byte FirmwareUpdateV2(Alias deviceNumber, Node node, string filePath)
        {
            Controller controller = (Controller)DeviceManager.GetDevice(deviceNumber);
            Byte ret = 0;
            AutoResetEvent completedFirmwareUpdateSignal = new AutoResetEvent(false);
            controller.ResponseData((a, b, c, d) =>
            {
                completedFirmwareUpdateSignal.Set();
                var firmwareUpdateMdRequestReport = (COMMAND_CLASS_FIRMWARE_UPDATE_MD_V2.FIRMWARE_UPDATE_MD_REQUEST_REPORT)d;
                ret = (byte)firmwareUpdateMdRequestReport.status;
                return null;
            }, TX_OPTIONS, new COMMAND_CLASS_FIRMWARE_UPDATE_MD.FIRMWARE_UPDATE_MD_STATUS_REPORT());

            if (File.Exists(filePath))
            {
                byte[] firmwareData = HexFileHelper.GetBytes(HexFileHelper.ReadIntelHexFile(filePath, 0xFF), 0xFF);
                byte[] firmwareChecksum = Tools.CalculateCrc16Array(firmwareData);
                // V2 always uses 40-byte fragments; the device's reported maximum is not used.
                byte[] fragmentSize = new byte[] { 0x00, 40 };
                List<byte[]> fwData = Tools.ArraySplit(firmwareData, Tools.GetInt32(fragmentSize));
                var res = RequestData(deviceNumber, node, new COMMAND_CLASS_FIRMWARE_UPDATE_MD_V2.FIRMWARE_MD_GET(), new COMMAND_CLASS_FIRMWARE_UPDATE_MD_V2.FIRMWARE_MD_REPORT());
                if (res.Command != null)
                {
                    COMMAND_CLASS_FIRMWARE_UPDATE_MD_V2.FIRMWARE_MD_REPORT firmwareMdReport = (COMMAND_CLASS_FIRMWARE_UPDATE_MD_V2.FIRMWARE_MD_REPORT)res.Command;
                    byte[] firmwareId = firmwareMdReport.firmwareId;
                    byte[] manufacturerId = firmwareMdReport.manufacturerId;
                    ret = InnerFirmwareUpdateV2(controller, node, fwData, firmwareChecksum, firmwareId, manufacturerId, out aToken);
                    if (ret == 0xFF)
                    {
                        completedFirmwareUpdateSignal.Reset();
                        // This waits up to 30 minutes for a status report, as in V5.
                        completedFirmwareUpdateSignal.WaitOne(1800000);
                    }
                    controller.Cancel(aToken);
                }
            }
            else
            {
                Log("File with firmware was not found", Utils.UI.Enums.LogLevels.Warning);
            }
            return ret;
        }

        public byte FirmwareUpdateV3(Alias deviceNumber, Node node, string filePath)
        {
            return FirmwareUpdateV3(deviceNumber, node, filePath, 40);
        }

        public byte FirmwareUpdateV3(Alias deviceNumber, Node node, string filePath, ushort fragmentSize)
        {
            Controller controller = (Controller)DeviceManager.GetDevice(deviceNumber);
            Byte ret = 0;
            AutoResetEvent completedFirmwareUpdateSignal = new AutoResetEvent(false);
            controller.ResponseData((a, b, c, d) =>
            {
                completedFirmwareUpdateSignal.Set();
                var firmwareUpdateMdRequestReport = (COMMAND_CLASS_FIRMWARE_UPDATE_MD_V3.FIRMWARE_UPDATE_MD_REQUEST_REPORT)d;
                ret = (byte)firmwareUpdateMdRequestReport.status;
                return null;
            }, TX_OPTIONS, new COMMAND_CLASS_FIRMWARE_UPDATE_MD.FIRMWARE_UPDATE_MD_STATUS_REPORT());

            if (File.Exists(filePath))
            {
                byte[] firmwareData = HexFileHelper.GetBytes(HexFileHelper.ReadIntelHexFile(filePath, 0xFF), 0xFF);
                byte[] firmwareChecksum = Tools.CalculateCrc16Array(firmwareData);
                byte[] fragmentSizeV3 = new byte[] { (byte)(fragmentSize >> 8), (byte)fragmentSize };
                var res = RequestData(deviceNumber, node, new COMMAND_CLASS_FIRMWARE_UPDATE_MD_V3.FIRMWARE_MD_GET(), new COMMAND_CLASS_FIRMWARE_UPDATE_MD_V3.FIRMWARE_MD_REPORT());
                if (res.Command != null)
                {
                    COMMAND_CLASS_FIRMWARE_UPDATE_MD_V3.FIRMWARE_MD_REPORT firmwareMdReport = (COMMAND_CLASS_FIRMWARE_UPDATE_MD_V3.FIRMWARE_MD_REPORT)res.Command;
                    byte[] firmwareId = firmwareMdReport.firmware0Id;
                    byte[] manufacturerId = firmwareMdReport.manufacturerId;
                    // Here too, a size of 0 or one above the device's reported maximum falls back
                    // to the reported maximum.
                    if (fragmentSize == 0 || fragmentSize > Tools.GetInt32(firmwareMdReport.maxFragmentSize))
                    {
                        fragmentSizeV3 = firmwareMdReport.maxFragmentSize;
                    }
                    List<byte[]> fwData = Tools.ArraySplit(firmwareData, Tools.GetInt32(fragmentSizeV3));
                    ret = InnerFirmwareUpdateV3(controller, node, fwData, firmwareChecksum, firmwareId, manufacturerId, 0, fragmentSizeV3, out aToken);
                    if (ret == 0xFF)
                    {
                        completedFirmwareUpdateSignal.Reset();
                        // This waits up to 30 minutes for a status report, as in V5.
                        completedFirmwareUpdateSignal.WaitOne(1800000);
                    }
                    controller.Cancel(aToken);
                }
            }
            else
            {
                Log("File with firmware was not found", Utils.UI.Enums.LogLevels.Warning);
            }
            return ret;

        }

        public byte ActivteFirmwareUpdate(Alias deviceNumber, Node node, string filePath)
        {
            Controller controller = (Controller)DeviceManager.GetDevice(deviceNumber);
            Byte ret = 0;

            COMMAND_CLASS_FIRMWARE_UPDATE_MD_V5.FIRMWARE_UPDATE_ACTIVATION_SET firmwareActivationSet = new COMMAND_CLASS_FIRMWARE_UPDATE_MD_V5.FIRMWARE_UPDATE_ACTIVATION_SET();
                
            if (File.Exists(filePath))
            {
                byte[] firmwareData = null;
                try
                {
                    firmwareData = HexFileHelper.GetBytes(HexFileHelper.ReadIntelHexFile(filePath, 0xFF), 0xFF);
                }
                catch (FileFormatException)
                {
                    // do nothing, the file was propably binary already
                }
                if (firmwareData == null)
                {
                    firmwareData = File.ReadAllBytes(filePath);
                }

                byte[] firmwareChecksum = Tools.CalculateCrc16Array(firmwareData);
                var res = RequestData(deviceNumber, node, new COMMAND_CLASS_FIRMWARE_UPDATE_MD_V5.FIRMWARE_MD_GET(), new COMMAND_CLASS_FIRMWARE_UPDATE_MD_V5.FIRMWARE_MD_REPORT());
                if (res.Command != null)
                {
                    COMMAND_CLASS_FIRMWARE_UPDATE_MD_V5.FIRMWARE_MD_REPORT firmwareMdReport = (COMMAND_CLASS_FIRMWARE_UPDATE_MD_V5.FIRMWARE_MD_REPORT)res.Command;

                    firmwareActivationSet.manufacturerId = firmwareMdReport.manufacturerId;
                    firmwareActivationSet.firmwareId = firmwareMdReport.firmware0Id;
                    firmwareActivationSet.checksum = firmwareChecksum;
                    firmwareActivationSet.firmwareTarget = 0;
                    firmwareActivationSet.hardwareVersion = firmwareMdReport.hardwareVersion;
                }
                // The activation set is sent even when the metadata report is missing. In that
                // case its fields are left at their defaults.
                var firmwareActivationStatusReport = new COMMAND_CLASS_FIRMWARE_UPDATE_MD_V5.FIRMWARE_UPDATE_ACTIVATION_STATUS_REPORT();
                var resActvieReport = RequestData(deviceNumber, node, firmwareActivationSet, firmwareActivationStatusReport);

                // A result of 0 is returned both when no activation report arrives and when the
                // device reports status 0.
                if (resActvieReport && resActvieReport.Command != null)
                {
                    firmwareActivationStatusReport = (COMMAND_CLASS_FIRMWARE_UPDATE_MD_V5.FIRMWARE_UPDATE_ACTIVATION_STATUS_REPORT)resActvieReport.Command;
                    ret = (byte)firmwareActivationStatusReport.firmwareUpdateStatus;
                }
                else
                {
                    Log("FW Activation Report not received", Utils.UI.Enums.LogLevels.Warning);
                }
            }
            else
            {
                Log("File with firmware was not found", Utils.UI.Enums.LogLevels.Warning);
            }
            return ret;
        }

        private byte MDRequestGet(Node node, byte[] fwuMDRequestGetData, byte[] fwuMDRequestReportData, Controller controller)
        {
            Byte ret = 0;
            // This waits up to 3 seconds for the request report. Every firmware version reads the
            // status through the V2 report layout.
            var res = controller.RequestData(node, fwuMDRequestGetData, TX_OPTIONS, fwuMDRequestReportData, 3000);
            if (res && res.Command != null)
                ret = (byte)((COMMAND_CLASS_FIRMWARE_UPDATE_MD_V2.FIRMWARE_UPDATE_MD_REQUEST_REPORT)res.Command).status;
            return ret;
        }

        private byte InnerFirmwareUpdateV2(Controller controller, Node node, List<byte[]> fwData, byte[] fwChecksum, byte[] fwId, byte[] mfId, out ActionToken token)
        {
            COMMAND_CLASS_FIRMWARE_UPDATE_MD_V2.FIRMWARE_UPDATE_MD_REQUEST_GET fwuMDRequestGetData = new COMMAND_CLASS_FIRMWARE_UPDATE_MD_V2.FIRMWARE_UPDATE_MD_REQUEST_GET();
            fwuMDRequestGetData.checksum = fwChecksum;
            fwuMDRequestGetData.firmwareId = fwId;
            fwuMDRequestGetData.manufacturerId = mfId;
            COMMAND_CLASS_FIRMWARE_UPDATE_MD_V2.FIRMWARE_UPDATE_MD_REQUEST_REPORT fwuMDRequestReportData = new COMMAND_CLASS_FIRMWARE_UPDATE_MD_V2.FIRMWARE_UPDATE_MD_REQUEST_REPORT();
            
            COMMAND_CLASS_FIRMWARE_UPDATE_MD.FIRMWARE_UPDATE_MD_GET fwuMDGetData = new COMMAND_CLASS_FIRMWARE_UPDATE_MD.FIRMWARE_UPDATE_MD_GET();
            token = controller.ResponseMultiData((a, b, c, x) =>
            {
                return FwuResponseDataHandler(fwData, x, out fwuMDGetData);
            }, TX_OPTIONS, fwuMDGetData);
            return MDRequestGet(node, fwuMDRequestGetData, fwuMDRequestReportData, controller);
        }

        private byte InnerFirmwareUpdateV3(Controller controller, Node node, List<byte[]> fwData, byte[] fwChecksum, byte[] fwId, byte[] mfId, byte fwTarget, byte[] fragmentSize, out ActionToken token)
        {
            COMMAND_CLASS_FIRMWARE_UPDATE_MD_V3.FIRMWARE_UPDATE_MD_REQUEST_GET fwuMDRequestGetData = new COMMAND_CLASS_FIRMWARE_UPDATE_MD_V3.FIRMWARE_UPDATE_MD_REQUEST_GET();
            fwuMDRequestGetData.checksum = fwChecksum;
            fwuMDRequestGetData.firmwareId = fwId;
            fwuMDRequestGetData.manufacturerId = mfId;
            fwuMDRequestGetData.firmwareTarget = fwTarget;
            fwuMDRequestGetData.fragmentSize = fragmentSize;
            COMMAND_CLASS_FIRMWARE_UPDATE_MD_V3.FIRMWARE_UPDATE_MD_REQUEST_REPORT fwuMDRequestReportData = new COMMAND_CLASS_FIRMWARE_UPDATE_MD_V3.FIRMWARE_UPDATE_MD_REQUEST_REPORT();

            COMMAND_CLASS_FIRMWARE_UPDATE_MD.FIRMWARE_UPDATE_MD_GET fwuMDGetData = new COMMAND_CLASS_FIRMWARE_UPDATE_MD.FIRMWARE_UPDATE_MD_GET();
            token = controller.ResponseMultiData((a, b, c, x) =>
            {
                return FwuResponseDataHandler(fwData, x, out fwuMDGetData);
            }, TX_OPTIONS, fwuMDGetData);
            return MDRequestGet(node, fwuMDRequestGetData, fwuMDRequestReportData, controller);
        }

        private byte InnerFirmwareUpdateV5(Controller controller, Node node, List<byte[]> fwData, byte[] fwChecksum, byte[] fwId, byte[] mfId, byte fwTarget, byte[] fragmentSize, byte activation, byte hardwareVersion, out ActionToken token)
        {
            COMMAND_CLASS_FIRMWARE_UPDATE_MD_V5.FIRMWARE_UPDATE_MD_REQUEST_GET fwuMDRequestGetData = new COMMAND_CLASS_FIRMWARE_UPDATE_MD_V5.FIRMWARE_UPDATE_MD_REQUEST_GET();
            fwuMDRequestGetData.checksum = fwChecksum;
            fwuMDRequestGetData.firmwareId = fwId;
            fwuMDRequestGetData.manufacturerId = mfId;
            fwuMDRequestGetData.firmwareTarget = fwTarget;
            fwuMDRequestGetData.fragmentSize = fragmentSize;
            // The activation byte is copied bit-for-bit into properties1. A value of 0 leaves
            // every flag clear.
            fwuMDRequestGetData.properties1 = (COMMAND_CLASS_FIRMWARE_UPDATE_MD_V5.FIRMWARE_UPDATE_MD_REQUEST_GET.Tproperties1)activation;
            fwuMDRequestGetData.hardwareVersion = hardwareVersion;
            COMMAND_CLASS_FIRMWARE_UPDATE_MD_V5.FIRMWARE_UPDATE_MD_REQUEST_REPORT fwuMDRequestReportData = new COMMAND_CLASS_FIRMWARE_UPDATE_MD_V5.FIRMWARE_UPDATE_MD_REQUEST_REPORT();

            COMMAND_CLASS_FIRMWARE_UPDATE_MD.FIRMWARE_UPDATE_MD_GET fwuMDGetData = new COMMAND_CLASS_FIRMWARE_UPDATE_MD.FIRMWARE_UPDATE_MD_GET();
            // The fragment responder is registered before the request is sent, because the device
            // may start asking for fragments as soon as it accepts.
            token = controller.ResponseMultiDataEx((a, b, c, x) =>
            {
                return FwuResponseDataHandler(fwData, x, out fwuMDGetData);
            }, TX_OPTIONS, true, fwuMDGetData);
            return MDRequestGet(node, fwuMDRequestGetData, fwuMDRequestReportData, controller);
        }

        /// <summary>
        /// Builds the replies to one FIRMWARE_UPDATE_MD_GET from the pre-split firmware fragments.
        /// It also hands the parsed GET back through the out parameter.
        /// </summary>
        private List<byte[]> FwuResponseDataHandler(List<byte[]> fwData, byte[] x, out COMMAND_CLASS_FIRMWARE_UPDATE_MD.FIRMWARE_UPDATE_MD_GET fwuMDGetData)
        {

            fwuMDGetData = (COMMAND_CLASS_FIRMWARE_UPDATE_MD.FIRMWARE_UPDATE_MD_GET)x;
            List<byte[]> ret = new List<byte[]>();

            short reportNumber = 0;
            // The loop counter is a byte, so this relies on numberOfReports being a byte-sized
            // count. The report number is held in a short, so values above 32767 would turn
            // negative and be skipped by the check that follows.
            for (byte i = 0; i < fwuMDGetData.numberOfReports; i++)
            {
                // Each GET asks for numberOfReports consecutive fragments starting at the 16-bit
                // number split across reportNumber1 (high byte) and reportNumber2 (low byte).
                // Report numbers are 1-based, so report 1 maps to fwData[0]. For example,
                // reportNumber1 = 0, reportNumber2 = 5 and numberOfReports = 3 yields reports 5, 6
                // and 7.
                reportNumber = (short)((fwuMDGetData.properties1.reportNumber1 << 8) + fwuMDGetData.reportNumber2 + i);
                // Report 0 and numbers past the last fragment are skipped without a reply, so a
                // request that runs past the end returns fewer frames than asked for. The request
                // may also return an empty list.
                if (reportNumber > 0 && fwData.Count > reportNumber - 1)
                {

                    List<byte> fwToSend = new List<byte>(fwData[reportNumber - 1]);
                    // The two header bytes 0x7A and 0x06 are prepended by hand because the reply
                    // is built as raw bytes rather than through a generated command class. Bytes 2
                    // and 3 then carry the report number.
                    fwToSend.Insert(0, 0x7A);
                    fwToSend.Insert(1, 0x06);
                    // last report have to include MSB at 8th bit
                    if (fwData.Count <= reportNumber)
                    {
                        // When the report number reaches the fragment count, the top bit of the
                        // high byte is set to mark the last fragment. For example, with 300
                        // fragments, report 300 (0x012C) sends 0x81 0x2C, while report 299 sends
                        // 0x01 0x2B.
                        fwToSend.Insert(2, (byte)(reportNumber >> 8 | 0x80));
                    }
                    else
                    {
                        fwToSend.Insert(2, (byte)(reportNumber >> 8));
                    }
                    fwToSend.Insert(3, (byte)reportNumber);
                    // The checksum covers the header, the report number and the fragment data, and
                    // is appended high byte first. It must be computed only after all four header
                    // bytes have been inserted.
                    short fwuCrc16 = Tools.CalculateCrc16(fwToSend);
                    fwToSend.Add((byte)(fwuCrc16 >> 8));
                    fwToSend.Add((byte)fwuCrc16);
                    ret.Add(fwToSend.ToArray());
                }
            }
            return ret;
        }
        #endregion

        #region Routing service
        /// <summary>
        /// Function sets priority routes as specified
        /// </summary>
        /// <param name="nodeNumber">Destination node which takes priority route</param>
        /// <param name="priority0">Node to be priority0, set 0 to clear</param>
        /// <param name="priority1">Node to be priority1, set 0 to clear</param>
        /// <param name="priority2">Node to be priority2, set 0 to clear</param>
        /// <param name="priority3">Node to be priority3, set 0 to clear</param>
        /// <param name="routeSpeed">Route speed to be set, serial API does not provide a getter and put 0</param>
        public BasicResult.SetPriorityRoute SetPriorityRoute(Alias controllerNumber, Node nodeNumber, Node priority0, Node priority1, Node priority2, Node priority3, byte routespeed)
        {
            return new BasicResult.SetPriorityRoute(((Controller)DeviceManager.GetDevice(controllerNumber)).SetPriorityRoute(nodeNumber, priority0, priority1, priority2, priority3, routespeed));
        }

        /// <summary>
        /// Function to send a NOP ('No operation') to specified node
        /// </summary>
        /// <param name="node">Node to send NOP</param>
        /// <param name="txOptions">Transmit options</param>
        public BasicResult.Transmit SendNop(Alias senderNumber, Node node, TransmitOptions txOptions)
        {
            // A one-byte zero payload is used as the no-operation frame.
            return new BasicActionResult.Transmit(DeviceManager.GetDevice(senderNumber).SendData(node, new byte[1], txOptions));
        }

        /// <summary>
        /// Function to set routing in operation
        /// </summary>
        public BasicResult.Void SetRoutingInfo(Alias controllerNumber, Node node, byte[] nodeMask)
        {
            return new BasicActionResult.Void(((Controller)DeviceManager.GetDevice(controllerNumber)).SetRoutingInfo(node, nodeMask));
        }

        /// <summary>
        /// For more control function to send test frames
        /// </summary>
        /// <param name="nodeId">NodeID of node that is tested</param>
        /// <param name="powerLevel">Power level to send test frame with</param>
        public BasicResult.Transmit SendTestFrame(Alias deviceNumber, Node nodeId, byte powerLevel)
        {
            return new BasicActionResult.Transmit(DeviceManager.GetDevice(deviceNumber).SendTestFrame(nodeId, powerLevel));
        }
        #endregion
    }
}
