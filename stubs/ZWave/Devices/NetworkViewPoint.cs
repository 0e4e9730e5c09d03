// Stand-in for the maker's Z-Wave library: a node's view of its network; it hands received frames to the handlers and keeps the frames sent.
using System.Collections.Generic;
using System.Linq;
using ZWave.BasicApplication.Operations;
using ZWave.Enums;

namespace ZWave.Devices
{
    public class NetworkViewPoint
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
        /// Takes a frame received for this node: a Supervision Get is answered with a Supervision Report after its
        /// command has gone to the handlers of its class; any other frame goes to the handlers of its class.
        /// </summary>
        public void ReceiveFrame(AchData frame)
        {
            byte[] cmd = frame.Command;
            if (cmd == null || cmd.Length == 0)
            {
                return;
            }
            if (cmd.Length > 1 && cmd[0] == COMMAND_CLASS_SUPERVISION.ID && cmd[1] == COMMAND_CLASS_SUPERVISION.SUPERVISION_GET.ID)
            {
                COMMAND_CLASS_SUPERVISION.SUPERVISION_GET supervisionGet = cmd;
                AchData inner = frame with { Command = supervisionGet.encapsulatedCommand.ToArray() };
                COMMAND_CLASS_SUPERVISION.SUPERVISION_REPORT supervisionReport = new COMMAND_CLASS_SUPERVISION.SUPERVISION_REPORT();
                supervisionReport.properties1.sessionId = supervisionGet.properties1.sessionId;
                if (inner.Command.Length > 0)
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

        public void Send(ApiOperation operation)
        {
            if (operation is SendDataExOperation sendData && sendData.Data != null)
            {
                SentFrames.Add(sendData);
            }
        }
    }
}
