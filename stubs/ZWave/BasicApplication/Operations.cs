// Stand-in for the maker's Z-Wave library: the operations a node runs, i.e. sending a frame and handling received ones.
using ZWave.Devices;
using ZWave.Enums;

namespace ZWave.BasicApplication.Operations
{
    public abstract class ApiOperation
    {
    }

    public class SendDataExOperation : ApiOperation
    {
        public NetworkViewPoint Network { get; }
        public NodeTag SrcNode { get; }
        public NodeTag DstNode { get; }
        public byte[] Data { get; }
        public TransmitOptions TxOptions { get; }
        public TransmitSecurityOptions TxSecOptions { get; }
        public SecuritySchemes SecurityScheme { get; }
        public TransmitOptions2 TxOptions2 { get; }

        public SendDataExOperation(NetworkViewPoint network, NodeTag srcNode, NodeTag dstNode, byte[] data, TransmitOptions txOptions,
            TransmitSecurityOptions txSecOptions, SecuritySchemes scheme, TransmitOptions2 txOptions2)
        {
            Network = network;
            SrcNode = srcNode;
            DstNode = dstNode;
            Data = data;
            TxOptions = txOptions;
            TxSecOptions = txSecOptions;
            SecurityScheme = scheme;
            TxOptions2 = txOptions2;
        }
    }

    /// <summary>
    /// Handles the frames of one command class that the node receives (see NetworkViewPoint.ReceiveFrame).
    /// </summary>
    public abstract class ApiAchOperation : ApiOperation
    {
        protected NetworkViewPoint _network;
        public NetworkViewPoint Network { get { return _network; } set { _network = value; } }
        public byte CommandClassId { get; }
        public AchData ReceivedAchData { get; private set; }

        /// <summary>
        /// The node and end point this handler answers for.
        /// </summary>
        public abstract NodeTag DstNode { get; }

        protected ApiAchOperation(byte commandClassId)
        {
            CommandClassId = commandClassId;
        }

        public void Handle(DataReceivedUnit ou)
        {
            ReceivedAchData = ou.DataFrame;
            OnHandledDelayed(ou);
        }

        /// <summary>
        /// Answers the received frame (ReceivedAchData): the operations set on ou are run once it returns.
        /// </summary>
        protected virtual void OnHandledDelayed(DataReceivedUnit ou)
        {
        }

        /// <summary>
        /// Sets the status of the Supervision Report that answers a supervised command of this class.
        /// </summary>
        public abstract void SupervisionCallback(COMMAND_CLASS_SUPERVISION.SUPERVISION_GET supervisionGet, COMMAND_CLASS_SUPERVISION.SUPERVISION_REPORT supervisionReport);
    }
}
