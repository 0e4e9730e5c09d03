// Stand-in for the maker's Z-Wave library: the operations the services hand to a device's ExecuteAsync.
using ZWave.BasicApplication.Devices;
using ZWave.Devices;
using ZWave.Enums;

namespace ZWave.BasicApplication.Operations
{
    public abstract class ActionOperation : ApiOperation
    {
        public bool IsExclusive { get; set; } = true;
    }

    public class AddNodeOperation : ActionOperation
    {
        public int TimeoutMs { get; }
        /// <summary>
        /// In this stub only the timeout is kept, and network, mode and signal are dropped; the
        /// library's operation uses the mode to choose which kind of node to add.
        /// </summary>
        public AddNodeOperation(NetworkViewPoint network, ZWave.Enums.Modes mode, StatusSignal signal, int timeoutMs) { TimeoutMs = timeoutMs; }
    }

    public class RemoveNodeOperation : ActionOperation
    {
        public int TimeoutMs { get; }
        public RemoveNodeOperation(NetworkViewPoint network, ZWave.Enums.Modes mode, StatusSignal signal, int timeoutMs) { TimeoutMs = timeoutMs; }
    }

    public class ControllerChangeOperation : ActionOperation
    {
        public int TimeoutMs { get; }
        public ControllerChangeOperation(NetworkViewPoint network, ZWave.Enums.ControllerChangeModes mode, StatusSignal signal, int timeoutMs) { TimeoutMs = timeoutMs; }
    }

    public class SetLearnModeSlaveOperation : ActionOperation
    {
        public ZWave.Enums.LearnModes Mode { get; }
        public int TimeoutMs { get; }
        public SetLearnModeSlaveOperation(NetworkViewPoint network, ZWave.Enums.LearnModes mode, StatusSignal signal, int timeoutMs) { Mode = mode; TimeoutMs = timeoutMs; }
    }

    public class SetLearnModeControllerOperation : ActionOperation
    {
        public ZWave.Enums.LearnModes Mode { get; }
        public int TimeoutMs { get; }
        public SetLearnModeControllerOperation(NetworkViewPoint network, ZWave.Enums.LearnModes mode, StatusSignal signal, int timeoutMs) { Mode = mode; TimeoutMs = timeoutMs; }
    }

    public class SetSleepModeOperation : ActionOperation
    {
        public SetSleepModeOperation(SleepModes mode, byte intEnable) { }
    }

    public class SendDataOperation : ActionOperation
    {
        public NodeTag DstNode { get; }
        public byte[] Data { get; }
        /// <summary>
        /// In this stub txOptions is dropped, so no transmit option reaches anything; the library
        /// sends the transmit options with the frame.
        /// </summary>
        public SendDataOperation(NetworkViewPoint network, NodeTag dstNode, byte[] data, TransmitOptions txOptions) { DstNode = dstNode; Data = data; }
    }

    public class RequestDataOperation : ActionOperation
    {
        public NodeTag DstNode { get; }
        public byte[] Data { get; }
        public byte[] ExpectedData { get; }
        public int TimeoutMs { get; }
        public RequestDataOperation(NetworkViewPoint network, NodeTag srcNode, NodeTag dstNode, byte[] data, TransmitOptions txOptions, byte[] expectedData, int expectedCount, int timeoutMs)
        {
            DstNode = dstNode; Data = data; ExpectedData = expectedData; TimeoutMs = timeoutMs;
        }
    }

    public class RequestNetworkUpdateOperation : ActionOperation { }
    public class SendDataAbortOperation : ActionOperation { }
    public class SetDefaultOperation : ActionOperation { }

    public class RequestNodeNeighborUpdateOperation : ActionOperation
    {
        public NodeTag Node { get; }
        public RequestNodeNeighborUpdateOperation(NetworkViewPoint network, NodeTag node, int timeoutMs) { Node = node; }
    }

    public class SetRFReceiveModeOperation : ActionOperation
    {
        public SetRFReceiveModeOperation(byte mode) { }
    }

    /// <summary>
    /// How the session layer wraps a frame (see SubstituteFlags) and the end points of a Multi Channel encapsulation.
    /// </summary>
    public class SubstituteSettings
    {
        public SubstituteFlags SubstituteFlags { get; set; }
        public int CallbackWaitTimeoutMs { get; set; }
        public byte DstEndPoint { get; set; }
        public byte SrcEndPoint { get; set; }
        public bool IsBitAdress { get; set; }
        public bool IsSkipWaitingSendCallbackEnabled { get; set; }
        public int S0MaxBytesPerFrameSize { get; set; }
    }
}
