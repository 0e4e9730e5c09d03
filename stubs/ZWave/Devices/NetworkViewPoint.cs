// Stand-in for the maker's Z-Wave library: a node's view of its network; it hands received frames to the handlers and keeps the frames sent.
using System.Collections.Generic;
using System.Linq;
using ZWave.BasicApplication.Operations;
using ZWave.Enums;

namespace ZWave.Devices
{
    public partial class NetworkViewPoint
    {
        /// <summary>
        /// This node (end point 0).
        /// </summary>
        public NodeTag NodeTag { get; set; }
        /// <summary>
        /// The security keys the node was granted at inclusion.
        /// </summary>
        public List<SecuritySchemes> GrantedSchemes { get; } = new List<SecuritySchemes>();
        /// <summary>
        /// The nodes in association group 1.
        /// </summary>
        public List<NodeTag> Lifeline { get; } = new List<NodeTag>();
        public List<ApiAchOperation> Handlers { get; } = new List<ApiAchOperation>();
        /// <summary>
        /// Every frame sent, in order.
        /// </summary>
        public List<SendDataExOperation> SentFrames { get; } = new List<SendDataExOperation>();

        /// <summary>
        /// The highest granted key; the temporary S2 key of a running inclusion does not count.
        /// </summary>
        public SecuritySchemes HighestSecurityScheme
        {
            get { return GrantedSchemes.Where(s => s != SecuritySchemes.S2_TEMP).DefaultIfEmpty(SecuritySchemes.NONE).Max(); }
        }

        /// <summary>
        /// Takes a frame received for this node: CRC-16 and Multi Channel encapsulation are taken off (giving the end
        /// points); a Supervision Get is answered with a Supervision Report after its command has gone to the handlers
        /// of its class; any other frame goes to the handlers of its class.
        /// </summary>
        public void ReceiveFrame(AchData frame)
        {
            frame = Decapsulate(frame);
            if (frame == null)
            {
                return;
            }
            byte[] cmd = frame.Command;
            if (cmd.Length > 1 && cmd[0] == COMMAND_CLASS_SUPERVISION.ID && cmd[1] == COMMAND_CLASS_SUPERVISION.SUPERVISION_GET.ID)
            {
                COMMAND_CLASS_SUPERVISION.SUPERVISION_GET supervisionGet = cmd;
                AchData inner = Decapsulate(frame with { Command = supervisionGet.encapsulatedCommand.ToArray() });
                COMMAND_CLASS_SUPERVISION.SUPERVISION_REPORT supervisionReport = new COMMAND_CLASS_SUPERVISION.SUPERVISION_REPORT();
                supervisionReport.properties1.sessionId = supervisionGet.properties1.sessionId;
                if (inner != null)
                {
                    Dispatch(inner);
                    foreach (var handler in Handlers.Where(h => h.CommandClassId == inner.Command[0] && h.DstNode.EndPointId == inner.DstNode.EndPointId).ToList())
                    {
                        handler.SupervisionCallback(supervisionGet, supervisionReport);
                    }
                }
                Send(new SendDataExOperation(this, frame.DstNode, frame.SrcNode, supervisionReport, TransmitOptions.Ack | TransmitOptions.AutoRoute | TransmitOptions.Explore,
                    TransmitSecurityOptions.NONE, frame.SecurityScheme, TransmitOptions2.NONE));
                return;
            }
            Dispatch(frame);
        }

        /// <summary>
        /// The frame without CRC-16 and Multi Channel encapsulation; null for an empty one, one with a wrong checksum
        /// and one sent to several end points at once (bit address).
        /// </summary>
        private static AchData Decapsulate(AchData frame)
        {
            byte[] cmd = frame.Command;
            if (cmd == null || cmd.Length == 0)
            {
                return null;
            }
            if (cmd.Length >= 6 && cmd[0] == COMMAND_CLASS_CRC_16_ENCAP.ID && cmd[1] == COMMAND_CLASS_CRC_16_ENCAP.CRC_16_ENCAP.ID)
            {
                COMMAND_CLASS_CRC_16_ENCAP.CRC_16_ENCAP encap = cmd;
                ushort crc = global::Utils.Tools.ZW_CreateCrc16(cmd, cmd.Length - 2, null, 0);
                if (encap.checksum[0] != (byte)(crc >> 8) || encap.checksum[1] != (byte)crc)
                {
                    return null;
                }
                return Decapsulate(frame with { Command = new byte[] { encap.commandClass, encap.command }.Concat(encap.data).ToArray() });
            }
            if (cmd.Length >= 6 && cmd[0] == COMMAND_CLASS_MULTI_CHANNEL_V3.ID && cmd[1] == COMMAND_CLASS_MULTI_CHANNEL_V3.MULTI_CHANNEL_CMD_ENCAP.ID)
            {
                COMMAND_CLASS_MULTI_CHANNEL_V3.MULTI_CHANNEL_CMD_ENCAP encap = cmd;
                if (encap.properties2.bitAddress == 1)
                {
                    return null;
                }
                return Decapsulate(frame with
                {
                    SrcNode = frame.SrcNode with { EndPointId = encap.properties1.sourceEndPoint },
                    DstNode = frame.DstNode with { EndPointId = encap.properties2.destinationEndPoint },
                    Command = new byte[] { encap.commandClass, encap.command }.Concat(encap.parameter).ToArray()
                });
            }
            return frame;
        }

        private void Dispatch(AchData frame)
        {
            foreach (var handler in Handlers.Where(h => h.CommandClassId == frame.Command[0]).ToList())
            {
                DataReceivedUnit ou = new DataReceivedUnit(frame);
                handler.Handle(ou);
                foreach (var operation in ou.NextActionItems)
                {
                    Send(operation);
                }
            }
        }

        /// <summary>
        /// Sends a frame; one from or to an end point goes in Multi Channel encapsulation.
        /// </summary>
        public void Send(ApiOperation operation)
        {
            if (operation is SendDataExOperation sendData && sendData.Data != null)
            {
                if ((sendData.SrcNode.EndPointId != 0 || sendData.DstNode.EndPointId != 0) && sendData.Data.Length > 1)
                {
                    COMMAND_CLASS_MULTI_CHANNEL_V3.MULTI_CHANNEL_CMD_ENCAP encap = new COMMAND_CLASS_MULTI_CHANNEL_V3.MULTI_CHANNEL_CMD_ENCAP();
                    encap.properties1.sourceEndPoint = sendData.SrcNode.EndPointId;
                    encap.properties2.destinationEndPoint = sendData.DstNode.EndPointId;
                    encap.commandClass = sendData.Data[0];
                    encap.command = sendData.Data[1];
                    encap.parameter = sendData.Data.Skip(2).ToList();
                    sendData = new SendDataExOperation(this, sendData.SrcNode, sendData.DstNode, encap, sendData.TxOptions, sendData.TxSecOptions,
                        sendData.SecurityScheme, sendData.TxOptions2);
                }
                SentFrames.Add(sendData);
            }
        }
    }
}

namespace ZWave.Devices
{
    /// <summary>
    /// The security keys known for the other nodes, and the transport service segment size.
    /// </summary>
    public partial class NetworkViewPoint
    {
        private readonly Dictionary<ushort, SecuritySchemes[]> _nodeSchemes = new Dictionary<ushort, SecuritySchemes[]>();
        public int TransportServiceMaxSegmentSize { get; set; }

        public void SetSecuritySchemes(NodeTag node, SecuritySchemes[] schemes)
        {
            lock (_nodeSchemes)
            {
                _nodeSchemes[node.NodeId] = GetSecuritySchemes(node) is SecuritySchemes[] known ? known.Union(schemes).ToArray() : schemes.ToArray();
            }
        }

        public SecuritySchemes[] GetSecuritySchemes(NodeTag node)
        {
            lock (_nodeSchemes)
            {
                return _nodeSchemes.TryGetValue(node.NodeId, out SecuritySchemes[] schemes) ? schemes : null;
            }
        }

        public void ResetSecuritySchemes(NodeTag node)
        {
            lock (_nodeSchemes)
            {
                _nodeSchemes.Remove(node.NodeId);
            }
        }

        /// <summary>
        /// Nothing reads the scheme in use with a node back, so the stand-in keeps none.
        /// </summary>
        public void SetCurrentSecurityScheme(NodeTag node, SecuritySchemes scheme)
        {
        }
    }
}
