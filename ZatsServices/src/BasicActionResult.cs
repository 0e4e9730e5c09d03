using System.Linq;
using ZWave;
using ZWave.BasicApplication.Operations;

namespace Zats.Services
{
    /// <summary>
    /// The BasicResult types filled from the results of the Z-Wave library's operations.
    /// </summary>
    public static class BasicActionResult
    {
        public class ExtenssionInfo
        {
        }

        public class Void : BasicResult.Void
        {
            public Void(ActionResult value)
            {
                // A null result reaches Init with a null trace log.
                Init(value, value?.TraceLog);
            }
        }

        public class Transmit : BasicResult.Transmit
        {
            public Transmit(SendDataResult value)
            {
                Init(value, value?.TraceLog);
                TransmitStatus = value.TransmitStatus;
            }
        }

        public class SendData : BasicResult.SendData
        {
            public SendData(SendDataResult value)
            {
                Init(value, value?.TraceLog);
                TransmitStatus = value.TransmitStatus;
                // HasTxTransmitReport comes from the completed state of the send, not from the
                // transmit status.
                HasTxTransmitReport = value.IsStateCompleted;
            }
        }

        public class RequestData : BasicResult.RequestData
        {
            public RequestData(RequestDataResult value)
            {
                Init(value, value?.TraceLog);
                TransmitStatus = value.TransmitStatus;
                Command = value.Command;
                // Node is the source node of the received data.
                Node = value.SrcNode;
                RxSecurityScheme = value.SecurityScheme;
            }
        }

        public class AddNode : BasicResult.AddNode
        {
            public AddNode(AddRemoveNodeResult value)
            {
                Init(value, value?.TraceLog);
                Node = value.Node;
                // NodeId holds only the low byte of Node.Id, Node the full node.
                NodeId = (byte)value.Node.Id;
                IsSlave = value.IsSlave;
                Basic = value.Basic;
                Generic = value.Generic;
                Specific = value.Specific;
                SupportedCommandClasses = value.CommandClasses;
                SubstituteStatus = value.SubstituteStatus;
                // The status is converted by its number, so the two status enums must keep the
                // same numbers.
                AddRemoveNodeStatus = (AddRemoveNodeStatuses)value.Status;
                SecuritySchemes = value.SecuritySchemes;
            }
        }

        public class RemoveNode : BasicResult.RemoveNode
        {
            public RemoveNode(AddRemoveNodeResult value)
            {
                Init(value, value?.TraceLog);
                NodeId = (byte)value.Node.Id;
                Basic = value.Basic;
                Generic = value.Generic;
                Specific = value.Specific;
                SupportedCommandClasses = value.CommandClasses;
            }
        }

        public class SetLearnMode : BasicResult.SetLearnMode
        {
            public SetLearnMode(SetLearnModeResult value)
            {
                Init(value, value?.TraceLog);
                Node = value.Node;
                // NodeId is copied as the library gives it, with no byte cast here.
                NodeId = value.NodeId;
                SubstituteStatus = value.SubstituteStatus;
                SecuritySchemes = value.SecuritySchemes;
                LearnModeStatus = value.LearnModeStatus;
            }
        }

        public class IncludeNodeWithLearnMode : BasicResult.IncludeNodeWithLearnMode
        {
            public IncludeNodeWithLearnMode(InclusionResult inclusion, SetLearnModeResult learnMode)
            {
                Init(inclusion, inclusion?.TraceLog);
                // Init takes the inclusion result; the add node part comes from it, the learn mode
                // part from the second argument.
                AddNodeResult = new AddNode(inclusion.AddRemoveNode);
                SetLearnMode = new SetLearnMode(learnMode);
            }
        }

        public class IsFailedNode : BasicResult.IsFailedNode
        {
            public IsFailedNode(IsFailedNodeResult value)
            {
                Init(value, value?.TraceLog);
                RetValue = value.RetValue;
            }
        }

        public class SetSucNodeId : BasicResult.SetSucNodeId
        {
            public SetSucNodeId(SetSucNodeIdResult value)
            {
                Init(value, value?.TraceLog);
                RetVal = value.RetVal;
            }
        }

        public class RequestNodeInfo : BasicResult.RequestNodeInfo
        {
            public RequestNodeInfo(RequestNodeInfoResult value)
            {
                Init(value, value?.TraceLog);
                NodeId = (byte)value.Node.Id;
                Basic = value.Basic;
                Generic = value.Generic;
                Specific = value.Specific;
                CommandClasses = value.CommandClasses;
                // Generic and specific class first, then the command classes; basic is left out.
                // Generic 0x10, specific 0x01 and classes 0x25, 0x86 give 0x10, 0x01, 0x25, 0x86.
                // Null when there are no command classes.
                NodeInfo = value.CommandClasses == null ? null : new[] { value.Generic, value.Specific }.Concat(value.CommandClasses).ToArray();
            }
        }

        public class RequestNetworkUpdate : BasicResult.RequestNetworkUpdate
        {
            public RequestNetworkUpdate(RequestNetworkUpdateResult value)
            {
                Init(value, value?.TraceLog);
                Status = value.Status;
            }
        }

        public class RequestNodeNeighborUpdate : BasicResult.RequestNodeNeighborUpdate
        {
            public RequestNodeNeighborUpdate(RequestNodeNeighborUpdateResult value)
            {
                Init(value, value?.TraceLog);
                // The library's Status is stored as NeighborUpdateStatus.
                NeighborUpdateStatus = value.Status;
            }
        }
    }
}
