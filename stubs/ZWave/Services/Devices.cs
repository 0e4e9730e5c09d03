// Stand-in for the Z-Wave modules (devices) and the maker's device classes: each keeps its home id, node id and node table and sends frames over an in-process radio.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using ZWave.BasicApplication.Enums;
using ZWave.BasicApplication.Operations;
using ZWave.Devices;
using ZWave.Enums;
using ZWave.Layers.Application;

namespace ZWave.BasicApplication.Devices
{
    /// <summary>
    /// The last status an operation reported; waiters wake when it is reached.
    /// </summary>
    public class StatusSignal
    {
        private readonly List<int> _reached = new List<int>();

        public void Set(int status)
        {
            lock (_reached)
            {
                _reached.Add(status);
                Monitor.PulseAll(_reached);
            }
        }

        public void Reset()
        {
            lock (_reached)
            {
                _reached.Clear();
            }
        }

        public bool Wait(int status, int timeoutMs)
        {
            DateTime end = timeoutMs < 0 ? DateTime.MaxValue : DateTime.Now.AddMilliseconds(timeoutMs);
            lock (_reached)
            {
                while (!_reached.Contains(status))
                {
                    TimeSpan left = end - DateTime.Now;
                    if (left <= TimeSpan.Zero || !Monitor.Wait(_reached, left > TimeSpan.FromHours(1) ? TimeSpan.FromHours(1) : left))
                    {
                        if (DateTime.Now >= end)
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
        }
    }

    /// <summary>
    /// The radio between connected stand-in modules (the modules of one bench share one).
    /// </summary>
    public class RadioMedium
    {
        private readonly List<Device> _devices = new List<Device>();

        public void Join(Device device)
        {
            lock (_devices)
            {
                if (!_devices.Contains(device))
                {
                    _devices.Add(device);
                }
            }
        }

        internal void Leave(Device device)
        {
            lock (_devices)
            {
                _devices.Remove(device);
            }
        }

        /// <summary>
        /// The connected module that answers for the node id in the home id.
        /// </summary>
        public Device Find(byte[] homeId, ushort nodeId)
        {
            lock (_devices)
            {
                return _devices.FirstOrDefault(d => d.HomeId.SequenceEqual(homeId) && d.OwnsNode(nodeId));
            }
        }

        /// <summary>
        /// A connected module in learn mode, other than the asking one.
        /// </summary>
        internal Device FindLearner(Device asking)
        {
            lock (_devices)
            {
                return _devices.FirstOrDefault(d => d != asking && d.IsLearning);
            }
        }
    }

    public class Device : ApplicationClient
    {
        private readonly List<Responder> _responders = new List<Responder>();
        private readonly List<Waiter> _waiters = new List<Waiter>();
        private SetLearnModeResult _learnResult;
        private readonly ManualResetEventSlim _learned = new ManualResetEventSlim(false);

        public RadioMedium Medium { get; set; } = new RadioMedium();
        public ushort Id { get; protected set; }
        public byte[] HomeId { get; protected set; }
        public Libraries Library { get; set; }
        /// <summary>
        /// This stub reports a fixed version string, whereas the real library reads the version
        /// from the module's answer.
        /// </summary>
        public string Version { get; protected set; } = "Z-Wave 7.00";
        public NetworkViewPoint Network { get; } = new NetworkViewPoint();
        public StatusSignal SetNodeStatusSignal { get; } = new StatusSignal();
        public StatusSignal SetAssignStatusSignal { get; } = new StatusSignal();
        internal bool IsLearning { get; private set; }
        public bool IsConnected { get; private set; }
        public byte NodeIdBaseType { get; private set; } = 1;
        public byte Generic { get; set; }
        public byte Specific { get; set; }
        public byte[] CommandClasses { get; set; } = new byte[0];
        /// <summary>
        /// Every frame received, as it came on air, in order.
        /// </summary>
        public List<AchData> ReceivedFrames { get; } = new List<AchData>();

        public Device(ushort nodeId)
        {
            Id = nodeId;
            HomeId = RandomNumberGenerator.GetBytes(4);
            Network.NodeTag = new NodeTag(nodeId);
        }

        internal virtual bool OwnsNode(ushort nodeId)
        {
            return nodeId != 0 && nodeId == Id;
        }

        public override void Connect()
        {
            IsConnected = true;
            Medium.Join(this);
        }

        public override void Disconnect()
        {
            IsConnected = false;
            Medium.Leave(this);
        }

        /// <summary>
        /// Joins a network (inclusion) or leaves it (exclusion: node id 0, a new home id of its own).
        /// </summary>
        internal void Learn(byte[] homeId, ushort nodeId)
        {
            HomeId = homeId ?? RandomNumberGenerator.GetBytes(4);
            Id = nodeId;
            Network.NodeTag = new NodeTag(nodeId);
            _learnResult = new SetLearnModeResult { NodeId = (byte)nodeId, Node = new NodeTag(nodeId), Status = 0x06, LearnModeStatus = LearnModeStatuses.Done };
            IsLearning = false;
            _learned.Set();
        }

        #region Sending

        /// <summary>
        /// Puts the frame on air; it is acknowledged when a connected module of the home id has the node id.
        /// </summary>
        protected SendDataResult Transmit(NodeTag srcNode, NodeTag dstNode, byte[] data, SecuritySchemes scheme, SendDataResult result = null)
        {
            result = result ?? new SendDataResult();
            Device target = IsConnected ? Medium.Find(HomeId, dstNode.NodeId) : null;
            result.TransmitStatus = target != null ? TransmitStatuses.CompleteOk : TransmitStatuses.CompleteNoAcknowledge;
            result.State = IsConnected ? ActionStates.Completed : ActionStates.Failed;
            target?.Receive(new AchData(srcNode, dstNode, data, scheme));
            return result;
        }

        protected SendDataResult TransmitMulti(NodeTag srcNode, NodeTag[] dstNodes, byte[] data, SecuritySchemes scheme)
        {
            foreach (NodeTag dst in dstNodes)
            {
                Transmit(srcNode, dst, data, scheme);
            }
            // A multicast is not acknowledged: it is done once it went on air.
            return new SendDataResult { TransmitStatus = TransmitStatuses.CompleteOk, State = IsConnected ? ActionStates.Completed : ActionStates.Failed };
        }

        /// <summary>
        /// The frame wrapped as the substitute flags ask: Multi Channel first, then CRC-16.
        /// </summary>
        private static byte[] Encapsulate(byte[] data, SubstituteSettings settings)
        {
            if (settings == null || data.Length < 2)
            {
                return data;
            }
            if (settings.SubstituteFlags.HasFlag(SubstituteFlags.MultiChannel))
            {
                COMMAND_CLASS_MULTI_CHANNEL_V3.MULTI_CHANNEL_CMD_ENCAP encap = new COMMAND_CLASS_MULTI_CHANNEL_V3.MULTI_CHANNEL_CMD_ENCAP();
                encap.properties1.sourceEndPoint = settings.SrcEndPoint;
                encap.properties2.bitAddress = (byte)(settings.IsBitAdress ? 1 : 0);
                encap.properties2.destinationEndPoint = settings.DstEndPoint;
                encap.commandClass = data[0];
                encap.command = data[1];
                encap.parameter = data.Skip(2).ToList();
                data = encap;
            }
            if (settings.SubstituteFlags.HasFlag(SubstituteFlags.Crc16))
            {
                COMMAND_CLASS_CRC_16_ENCAP.CRC_16_ENCAP encap = new COMMAND_CLASS_CRC_16_ENCAP.CRC_16_ENCAP();
                encap.commandClass = data[0];
                encap.command = data[1];
                encap.data = data.Skip(2).ToList();
                encap.checksum = new byte[2];
                byte[] frame = encap;
                ushort crc = global::Utils.Tools.ZW_CreateCrc16(frame, frame.Length - 2, null, 0);
                encap.checksum = new byte[] { (byte)(crc >> 8), (byte)crc };
                data = encap;
            }
            return data;
        }

        private static byte[] Decapsulate(byte[] data)
        {
            if (data.Length >= 6 && data[0] == COMMAND_CLASS_CRC_16_ENCAP.ID && data[1] == COMMAND_CLASS_CRC_16_ENCAP.CRC_16_ENCAP.ID)
            {
                return Decapsulate(data.Skip(2).Take(data.Length - 4).ToArray());
            }
            if (data.Length >= 6 && data[0] == COMMAND_CLASS_MULTI_CHANNEL_V3.ID && data[1] == COMMAND_CLASS_MULTI_CHANNEL_V3.MULTI_CHANNEL_CMD_ENCAP.ID)
            {
                return Decapsulate(data.Skip(4).ToArray());
            }
            return data;
        }

        /// <summary>
        /// The transmit options are ignored in this stub; the real library passes them to the
        /// module in its Serial API send request.
        /// </summary>
        public SendDataResult SendData(NodeTag node, byte[] data, TransmitOptions txOptions)
        {
            return Transmit(Network.NodeTag, node, data, SecuritySchemes.NONE);
        }

        public SendDataResult SendData(NodeTag node, byte[] data, TransmitOptions txOptions, SubstituteSettings settings)
        {
            return Transmit(Network.NodeTag, node, Encapsulate(data, settings), SecuritySchemes.NONE);
        }

        /// <summary>
        /// In this stub, txOptions, txSecOptions, txOptions2 and timeoutMs are all ignored, and the
        /// scheme is only recorded on the frame. The real library hands these to the module, which
        /// encrypts and sends the frame as they ask.
        /// </summary>
        public SendDataResult SendDataEx(NodeTag node, byte[] data, TransmitOptions txOptions, TransmitSecurityOptions txSecOptions, SecuritySchemes scheme, TransmitOptions2 txOptions2, int timeoutMs = 0)
        {
            return Transmit(Network.NodeTag, node, data, scheme);
        }

        public SendDataResult SendDataMulti(NodeTag[] nodes, byte[] data, TransmitOptions txOptions, SubstituteSettings settings = null)
        {
            return TransmitMulti(Network.NodeTag, nodes, Encapsulate(data, settings), SecuritySchemes.NONE);
        }

        /// <summary>
        /// An S2 multicast to a multicast group; the stand-in keeps no group members, so it reaches no node.
        /// </summary>
        public SendDataResult SendDataMultiEx(byte[] data, TransmitOptions txOptions, SecuritySchemes scheme, byte groupId)
        {
            return TransmitMulti(Network.NodeTag, new NodeTag[0], data, scheme);
        }

        public SendDataResult SendNodeInformation(NodeTag node, TransmitOptions txOptions)
        {
            return Transmit(Network.NodeTag, node, NodeInformationFrame(), SecuritySchemes.NONE);
        }

        public SendDataResult SendTestFrame(NodeTag node, byte powerLevel)
        {
            return Transmit(Network.NodeTag, node, new byte[] { 0x01, 0x15, powerLevel }, SecuritySchemes.NONE);
        }

        private byte[] NodeInformationFrame()
        {
            return new byte[] { 0x01, 0x01, Generic, Specific }.Concat(CommandClasses).ToArray();
        }

        public RequestDataResult RequestData(NodeTag node, byte[] data, TransmitOptions txOptions, SubstituteSettings settings, byte[] expectedData, int timeoutMs)
        {
            return Request(node, Encapsulate(data, settings), SecuritySchemes.NONE, expectedData, timeoutMs);
        }

        public RequestDataResult RequestDataEx(NodeTag node, byte[] data, TransmitOptions txOptions, TransmitSecurityOptions txSecOptions, SecuritySchemes scheme, TransmitOptions2 txOptions2, byte[] expectedData, int timeoutMs)
        {
            return Request(node, data, scheme, expectedData, timeoutMs);
        }

        /// <summary>
        /// Sends the frame and waits for a frame from the node whose command class and command are those of expectedData.
        /// </summary>
        protected RequestDataResult Request(NodeTag node, byte[] data, SecuritySchemes scheme, byte[] expectedData, int timeoutMs)
        {
            Waiter waiter = new Waiter(node.NodeId, expectedData);
            lock (_waiters)
            {
                _waiters.Add(waiter);
            }
            RequestDataResult result = new RequestDataResult();
            Transmit(Network.NodeTag, node, data, scheme, result);
            if (result.TransmitStatus == TransmitStatuses.CompleteOk && waiter.Done.Wait(timeoutMs))
            {
                result.Command = waiter.Frame.Command;
                result.SrcNode = waiter.Frame.SrcNode;
                result.SecurityScheme = waiter.Frame.SecurityScheme;
            }
            else
            {
                result.State = result.State == ActionStates.Completed ? ActionStates.Expired : result.State;
            }
            lock (_waiters)
            {
                _waiters.Remove(waiter);
            }
            return result;
        }

        public RequestNodeInfoResult RequestNodeInfo(NodeTag node)
        {
            RequestDataResult answer = Request(node, new byte[] { 0x01, 0x02 }, SecuritySchemes.NONE, new byte[] { 0x01, 0x01 }, 5000);
            RequestNodeInfoResult result = new RequestNodeInfoResult { Node = node, State = answer.Command != null ? ActionStates.Completed : ActionStates.Failed };
            if (answer.Command != null && answer.Command.Length >= 4)
            {
                result.Generic = answer.Command[2];
                result.Specific = answer.Command[3];
                result.CommandClasses = answer.Command.Skip(4).ToArray();
            }
            return result;
        }

        #endregion

        #region Receiving

        private class Waiter
        {
            public ushort NodeId;
            public byte[] Expected;
            public AchData Frame;
            public ManualResetEventSlim Done = new ManualResetEventSlim(false);
            public Waiter(ushort nodeId, byte[] expected) { NodeId = nodeId; Expected = expected; }
        }

        private class Responder
        {
            public byte[] Expected;
            public ActionToken Token;
            public Func<ReceiveStatuses, NodeTag, NodeTag, byte[], List<byte[]>> Handler;
        }

        private static bool HeaderMatches(byte[] expected, byte[] frame)
        {
            return expected == null || expected.Length == 0 ||
                (frame.Length >= Math.Min(2, expected.Length) && expected.Take(2).SequenceEqual(frame.Take(Math.Min(2, expected.Length))));
        }

        /// <summary>
        /// Takes a frame from the radio: a Request Node Info is answered with the node information, waiting requests
        /// get their answer, then the registered responders answer.
        /// </summary>
        public void Receive(AchData frame)
        {
            byte[] command = Decapsulate(frame.Command);
            AchData received = frame with { Command = command };
            lock (ReceivedFrames)
            {
                ReceivedFrames.Add(frame);
            }
            if (command.Length >= 2 && command[0] == 0x01 && command[1] == 0x02)
            {
                Transmit(frame.DstNode, frame.SrcNode, NodeInformationFrame(), SecuritySchemes.NONE);
                return;
            }
            lock (_waiters)
            {
                foreach (Waiter waiter in _waiters.Where(w => !w.Done.IsSet && w.NodeId == frame.SrcNode.NodeId && HeaderMatches(w.Expected, command)))
                {
                    waiter.Frame = received;
                    waiter.Done.Set();
                }
            }
            List<Responder> responders;
            lock (_responders)
            {
                responders = _responders.Where(r => r.Token.IsStateActive && HeaderMatches(r.Expected, command)).ToList();
            }
            foreach (Responder responder in responders)
            {
                List<byte[]> answers = responder.Handler(ReceiveStatuses.None, frame.DstNode, frame.SrcNode, command);
                foreach (byte[] answer in answers ?? new List<byte[]>())
                {
                    Transmit(frame.DstNode, frame.SrcNode, answer, frame.SecurityScheme);
                }
            }
        }

        private ActionToken AddResponder(byte[] expected, Func<ReceiveStatuses, NodeTag, NodeTag, byte[], List<byte[]>> handler)
        {
            ActionToken token = new CustomToken(new ActionResult());
            lock (_responders)
            {
                _responders.Add(new Responder { Expected = expected, Token = token, Handler = handler });
            }
            return token;
        }

        /// <summary>
        /// Answers every received frame of the command class and command of cmd with the handler's frame (none for null).
        /// </summary>
        public ActionToken ResponseData(Func<ReceiveStatuses, NodeTag, NodeTag, byte[], byte[]> handler, TransmitOptions txOptions, byte[] cmd)
        {
            return AddResponder(cmd, (a, b, c, d) => handler(a, b, c, d) is byte[] answer ? new List<byte[]> { answer } : null);
        }

        public ActionToken ResponseMultiData(Func<ReceiveStatuses, NodeTag, NodeTag, byte[], List<byte[]>> handler, TransmitOptions txOptions, byte[] cmd)
        {
            return AddResponder(cmd, handler);
        }

        public ActionToken ResponseMultiDataEx(Func<ReceiveStatuses, NodeTag, NodeTag, byte[], List<byte[]>> handler, TransmitOptions txOptions, bool isSecure, byte[] cmd)
        {
            return AddResponder(cmd, handler);
        }

        public void Cancel(ActionToken token)
        {
            token?.SetCompleted(ActionStates.Cancelled);
        }

        #endregion

        #region Module

        public MemoryGetIdResult MemoryGetId()
        {
            return new MemoryGetIdResult { HomeId = HomeId, NodeId = Id, State = ActionStates.Completed };
        }

        public VersionResult GetVersion()
        {
            return new VersionResult { Version = Version, Library = (byte)Library, State = ActionStates.Completed };
        }

        /// <summary>
        /// This stub only stores the base type for later reads. The real library sends it to the
        /// module as a Serial API command and reports the module's answer.
        /// </summary>
        public ActionResult SerialApiSetNodeIdBaseType(byte nodeIdBaseType)
        {
            NodeIdBaseType = nodeIdBaseType;
            return new ActionResult { State = ActionStates.Completed };
        }

        /// <summary>
        /// Waits in learn mode until a controller includes or excludes this module, or the time is up.
        /// </summary>
        public SetLearnModeResult SetLearnMode(ZWave.Enums.LearnModes mode, bool isNonSecure, int timeoutMs)
        {
            if (mode == ZWave.Enums.LearnModes.LearnModeDisable)
            {
                IsLearning = false;
                return new SetLearnModeResult { State = ActionStates.Completed };
            }
            _learned.Reset();
            _learnResult = null;
            IsLearning = true;
            SetAssignStatusSignal.Set((int)LearnModeStatuses.Started);
            bool learned = _learned.Wait(timeoutMs);
            IsLearning = false;
            SetLearnModeResult result = learned ? _learnResult : new SetLearnModeResult { NodeId = (byte)Id, Node = new NodeTag(Id), LearnModeStatus = LearnModeStatuses.Failed };
            result.State = learned ? ActionStates.Completed : ActionStates.Expired;
            SetAssignStatusSignal.Set((int)result.LearnModeStatus);
            return result;
        }

        /// <summary>
        /// Back to the factory state: a new home id, the first node id of a controller (0 for an end node).
        /// </summary>
        protected virtual void SetDefault()
        {
            HomeId = RandomNumberGenerator.GetBytes(4);
            Id = 0;
            Network.NodeTag = new NodeTag(0);
        }

        public virtual ActionToken ExecuteAsync(ActionOperation operation, Action<IActionItem> completedCallback)
        {
            switch (operation)
            {
                case SetLearnModeSlaveOperation slave:
                    return LearnAsync(slave.Mode, slave.TimeoutMs, completedCallback);
                case SetLearnModeControllerOperation controller:
                    return LearnAsync(controller.Mode, controller.TimeoutMs, completedCallback);
                case SendDataOperation send:
                    SendDataResult sendResult = new SendDataResult();
                    return ActionToken.Start(sendResult, t => Transmit(Network.NodeTag, send.DstNode, send.Data, SecuritySchemes.NONE, sendResult).State, 0, completedCallback);
                case RequestDataOperation request:
                    RequestDataResult requestResult = new RequestDataResult();
                    return ActionToken.Start(requestResult, t =>
                    {
                        RequestDataResult answer = Request(request.DstNode, request.Data, SecuritySchemes.NONE, request.ExpectedData, request.TimeoutMs);
                        requestResult.TransmitStatus = answer.TransmitStatus;
                        requestResult.Command = answer.Command;
                        requestResult.SrcNode = answer.SrcNode;
                        return answer.State;
                    }, 0, completedCallback);
                case SetDefaultOperation _:
                    SetDefault();
                    return ActionToken.Done(new ActionResult(), true);
                case SetSleepModeOperation _:
                case SendDataAbortOperation _:
                case SetRFReceiveModeOperation _:
                    return ActionToken.Done(new ActionResult(), IsConnected);
                case RequestNetworkUpdateOperation _:
                    return RequestNetworkUpdate();
            }
            throw new NotSupportedException(operation.GetType().Name);
        }

        /// <summary>
        /// Asks the SUC of the network for the changes; it fails when the network has no other SUC on air.
        /// </summary>
        protected virtual ActionToken RequestNetworkUpdate()
        {
            RequestNetworkUpdateResult result = new RequestNetworkUpdateResult();
            bool done = SucNodeId != 0 && SucNodeId != Id && Medium.Find(HomeId, SucNodeId) != null;
            result.Status = done ? SucUpdateStatuses.Done : SucUpdateStatuses.Failed;
            return ActionToken.Done(result, done);
        }

        public ushort SucNodeId { get; protected set; }

        private ActionToken LearnAsync(ZWave.Enums.LearnModes mode, int timeoutMs, Action<IActionItem> completedCallback)
        {
            SetLearnModeResult result = new SetLearnModeResult();
            return ActionToken.Start(result, t =>
            {
                SetLearnModeResult learned = SetLearnMode(mode, false, timeoutMs);
                result.NodeId = learned.NodeId;
                result.Node = learned.Node;
                result.Status = learned.Status;
                result.LearnModeStatus = learned.LearnModeStatus;
                return learned.State;
            }, 0, completedCallback);
        }

        #endregion
    }

    public class Slave : Device
    {
        public Slave()
            : base(0)
        {
        }
    }

    /// <summary>
    /// A controller: node 1 of its own network at first; it includes and excludes the modules in learn mode.
    /// </summary>
    public class Controller : Device
    {
        private readonly Dictionary<ushort, NodeInfo> _nodes = new Dictionary<ushort, NodeInfo>();
        private readonly StatusSignal _failedNodeStatusSignal = new StatusSignal();

        public Controller()
            : base(1)
        {
            _nodes[1] = new NodeInfo();
        }

        protected override void SetDefault()
        {
            base.SetDefault();
            Id = 1;
            Network.NodeTag = new NodeTag(1);
            lock (_nodes)
            {
                _nodes.Clear();
                _nodes[1] = new NodeInfo();
            }
        }

        private bool IsReachable(NodeTag node)
        {
            return IsConnected && Medium.Find(HomeId, node.NodeId) != null;
        }

        public ActionToken AddNodeToNetwork(ZWave.Enums.Modes mode, int timeoutMs, Action<IActionItem> completedCallback)
        {
            return ExecuteAsync(new AddNodeOperation(Network, mode, SetNodeStatusSignal, timeoutMs), completedCallback);
        }

        public ActionToken RemoveNodeFromNetwork(ZWave.Enums.Modes mode, int timeoutMs, Action<IActionItem> completedCallback)
        {
            return ExecuteAsync(new RemoveNodeOperation(Network, mode, SetNodeStatusSignal, timeoutMs), completedCallback);
        }

        public override ActionToken ExecuteAsync(ActionOperation operation, Action<IActionItem> completedCallback)
        {
            switch (operation)
            {
                case AddNodeOperation add:
                    return Include(null, add.TimeoutMs, completedCallback);
                case ControllerChangeOperation change:
                    return Include(null, change.TimeoutMs, completedCallback);
                case RemoveNodeOperation remove:
                    return Exclude(remove.TimeoutMs, completedCallback);
                case RequestNodeNeighborUpdateOperation neighbor:
                    bool done = IsReachable(neighbor.Node);
                    return ActionToken.Done(new RequestNodeNeighborUpdateResult { Status = done ? RequestNeighborUpdateStatuses.Done : RequestNeighborUpdateStatuses.Failed }, done);
            }
            return base.ExecuteAsync(operation, completedCallback);
        }

        /// <summary>
        /// Waits for a module in learn mode and gives it the home id and a node id: the next free one, or the one
        /// given (replacing a failed node).
        /// </summary>
        private ActionToken Include(ushort? nodeId, int timeoutMs, Action<IActionItem> completedCallback)
        {
            SetNodeStatusSignal.Reset();
            InclusionResult inclusion = new InclusionResult();
            AddRemoveNodeResult result = inclusion.AddRemoveNode;
            SetNodeStatusSignal.Set((int)NodeStatuses.Begin);
            return ActionToken.Start(nodeId == null ? result : inclusion, token =>
            {
                SetNodeStatusSignal.Set((int)NodeStatuses.LearnReady);
                while (token.IsStateActive)
                {
                    Device learner = Medium.FindLearner(this);
                    if (learner != null)
                    {
                        ushort newId;
                        lock (_nodes)
                        {
                            newId = nodeId ?? (ushort)(_nodes.Keys.Max() + 1);
                            _nodes[newId] = new NodeInfo { Generic = learner.Generic, Specific = learner.Specific };
                        }
                        SetNodeStatusSignal.Set((int)NodeStatuses.NodeFound);
                        learner.Learn(HomeId, newId);
                        result.Node = new NodeTag(newId);
                        result.IsSlave = !(learner is Controller);
                        result.Generic = learner.Generic;
                        result.Specific = learner.Specific;
                        result.CommandClasses = learner.CommandClasses;
                        result.Status = 1; // the add status the library's callers read: the node was added
                        result.State = ActionStates.Completed;
                        SetNodeStatusSignal.Set((int)NodeStatuses.Done);
                        return ActionStates.Completed;
                    }
                    Thread.Sleep(20);
                }
                SetNodeStatusSignal.Set((int)NodeStatuses.Failed);
                return ActionStates.Expired;
            }, timeoutMs, completedCallback);
        }

        /// <summary>
        /// Waits for a module of this network in learn mode and takes it out of the network.
        /// </summary>
        private ActionToken Exclude(int timeoutMs, Action<IActionItem> completedCallback)
        {
            SetNodeStatusSignal.Reset();
            AddRemoveNodeResult result = new AddRemoveNodeResult();
            SetNodeStatusSignal.Set((int)NodeStatuses.Begin);
            return ActionToken.Start(result, token =>
            {
                while (token.IsStateActive)
                {
                    Device learner = Medium.FindLearner(this);
                    if (learner != null)
                    {
                        ushort oldId = learner.HomeId.SequenceEqual(HomeId) ? learner.Id : (ushort)0;
                        lock (_nodes)
                        {
                            _nodes.Remove(oldId);
                        }
                        learner.Learn(null, 0);
                        result.Node = new NodeTag(oldId);
                        result.IsSlave = !(learner is Controller);
                        result.Status = (byte)NodeStatuses.Done;
                        SetNodeStatusSignal.Set((int)NodeStatuses.Done);
                        return ActionStates.Completed;
                    }
                    Thread.Sleep(20);
                }
                SetNodeStatusSignal.Set((int)NodeStatuses.Failed);
                return ActionStates.Expired;
            }, timeoutMs, completedCallback);
        }

        public void WaitNodeStatusSignal(NodeStatuses status)
        {
            SetNodeStatusSignal.Wait((int)status, -1);
        }

        public void WaitFailedNodeStatusSignal(FailedNodeStatuses status, int timeoutMs)
        {
            _failedNodeStatusSignal.Wait((int)status, timeoutMs);
        }

        public IsFailedNodeResult IsFailedNode(NodeTag node)
        {
            bool known;
            lock (_nodes)
            {
                known = _nodes.ContainsKey(node.NodeId);
            }
            return new IsFailedNodeResult { RetValue = known && !IsReachable(node), State = known ? ActionStates.Completed : ActionStates.Failed };
        }

        public ActionResult RemoveFailedNodeId(NodeTag node)
        {
            bool failed = IsFailedNode(node).RetValue;
            if (failed)
            {
                lock (_nodes)
                {
                    _nodes.Remove(node.NodeId);
                }
            }
            return new ActionResult { State = failed ? ActionStates.Completed : ActionStates.Failed };
        }

        /// <summary>
        /// Gives the id of a failed node to the next module in learn mode.
        /// </summary>
        public ActionToken ReplaceFailedNode(NodeTag node, Action<IActionItem> completedCallback, int timeoutMs)
        {
            _failedNodeStatusSignal.Reset();
            if (!IsFailedNode(node).RetValue)
            {
                _failedNodeStatusSignal.Set((int)FailedNodeStatuses.ReplaceFailed);
                return ActionToken.Done(new InclusionResult(), false);
            }
            _failedNodeStatusSignal.Set((int)FailedNodeStatuses.ReplaceWithNewNodeReady);
            return Include(node.NodeId, timeoutMs, item =>
            {
                if (((ActionToken)item).State == ActionStates.Completed)
                {
                    _failedNodeStatusSignal.Set((int)FailedNodeStatuses.ReplaceWithNewNodeSucceed);
                }
                completedCallback?.Invoke(item);
            });
        }

        public GetNodeProtocolInfoResult GetProtocolInfo(NodeTag node)
        {
            NodeInfo info;
            lock (_nodes)
            {
                _nodes.TryGetValue(node.NodeId, out info);
            }
            return new GetNodeProtocolInfoResult { Node = node, NodeInfo = info ?? new NodeInfo(), State = info != null ? ActionStates.Completed : ActionStates.Failed };
        }

        public RequestDataResult RequestData(NodeTag node, byte[] data, TransmitOptions txOptions, byte[] expectedData, int timeoutMs)
        {
            return Request(node, data, SecuritySchemes.NONE, expectedData, timeoutMs);
        }

        public AssignReturnRouteResult AssignReturnRoute(NodeTag srcNode, NodeTag dstNode, out ActionToken token)
        {
            bool reachable = IsReachable(srcNode) && IsReachable(dstNode);
            AssignReturnRouteResult result = new AssignReturnRouteResult
            {
                RetStatus = (byte)(reachable ? TransmitStatuses.CompleteOk : TransmitStatuses.CompleteNoAcknowledge),
                State = reachable ? ActionStates.Completed : ActionStates.Failed
            };
            token = ActionToken.Done(result, reachable);
            return result;
        }

        /// <summary>
        /// This stub ignores the node and routeSpeed and keeps no route. It only echoes the
        /// repeaters' ids, cut to one byte each, and always completes. The real library sends the
        /// route to the module for that node.
        /// </summary>
        public SetPriorityRouteResult SetPriorityRoute(NodeTag node, NodeTag repeater0, NodeTag repeater1, NodeTag repeater2, NodeTag repeater3, byte routeSpeed)
        {
            byte[] route = new[] { repeater0, repeater1, repeater2, repeater3 }.Select(r => (byte)r.NodeId).ToArray();
            return new SetPriorityRouteResult { PriorityRoute = route, State = ActionStates.Completed };
        }

        /// <summary>
        /// This stub ignores the node and the mask and always completes, whereas the real library
        /// sends the mask to the module as the node's routing information.
        /// </summary>
        public ActionResult SetRoutingInfo(NodeTag node, byte[] nodeMask)
        {
            return new ActionResult { State = ActionStates.Completed };
        }

        /// <summary>
        /// Makes a node (this one or another on air) the SUC of the network.
        /// </summary>
        public SetSucNodeIdResult SetSucNodeID(NodeTag node, bool isEnable, bool isLowPower, byte capabilities)
        {
            bool ok = node.NodeId == Id || IsReachable(node);
            if (ok)
            {
                SucNodeId = isEnable ? node.NodeId : (ushort)0;
            }
            return new SetSucNodeIdResult { RetVal = ok ? SetSucReturnValues.SucSetSucceeded : SetSucReturnValues.SucSetFailed, State = ok ? ActionStates.Completed : ActionStates.Failed };
        }
    }

    /// <summary>
    /// A bridge controller: it also answers for the virtual nodes it was given node information for.
    /// </summary>
    public class BridgeController : Controller
    {
        private readonly List<ushort> _virtualNodes = new List<ushort>();

        internal override bool OwnsNode(ushort nodeId)
        {
            lock (_virtualNodes)
            {
                return base.OwnsNode(nodeId) || _virtualNodes.Contains(nodeId);
            }
        }

        /// <summary>
        /// Only the node id is kept here; isListening, the device classes and the command classes
        /// are ignored. The real library sends them to the module as the virtual node's
        /// information.
        /// </summary>
        public ActionResult ApplicationSlaveNodeInformation(NodeTag node, bool isListening, byte generic, byte specific, byte[] commandClasses)
        {
            lock (_virtualNodes)
            {
                if (!_virtualNodes.Contains(node.NodeId))
                {
                    _virtualNodes.Add(node.NodeId);
                }
            }
            return new ActionResult { State = ActionStates.Completed };
        }

        public SendDataResult SendDataBridge(NodeTag srcNode, NodeTag dstNode, byte[] data, TransmitOptions txOptions)
        {
            return Transmit(srcNode, dstNode, data, SecuritySchemes.NONE);
        }

        public SendDataResult SendDataMultiBridge(NodeTag srcNode, NodeTag[] dstNodes, byte[] data, TransmitOptions txOptions)
        {
            return TransmitMulti(srcNode, dstNodes, data, SecuritySchemes.NONE);
        }
    }
}

namespace ZWave.BasicApplication
{
    using ZWave.BasicApplication.Devices;
    using ZWave.Layers;

    /// <summary>
    /// Makes the device of a module running the given library.
    /// </summary>
    public class BasicApplicationLayer : IApplicationLayer
    {
        private readonly Libraries _library;
        private readonly RadioMedium _medium;

        public BasicApplicationLayer(Libraries library, RadioMedium medium)
        {
            _library = library;
            _medium = medium;
        }

        public IApplicationClient CreateClient()
        {
            Device device = _library == Libraries.ControllerBridgeLib ? new BridgeController()
                : _library == Libraries.ControllerStaticLib ? new Controller() : new Slave();
            device.Library = _library;
            device.Medium = _medium;
            device.SessionClient.SubstituteManagers.Add(new SettingsSubstituteManager());
            device.SessionClient.SubstituteManagers.Add(new SecurityManager());
            return device;
        }
    }
}
