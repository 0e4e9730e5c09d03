using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ZWave;
using ZWave.BasicApplication.Operations;
using ZWave.Devices;
using ZWave.Enums;

namespace Zats.Services
{
    /// <summary>
    /// Base of the command-class handlers of an emulated device: one handler per command class and end point.
    /// It is created with its support data, given its Network, EndPoint, Version and Secure flag, and added to
    /// Network.Handlers; from then on every frame the node receives for its class reaches OnHandledDelayed.
    /// </summary>
    public abstract class CommandClassSupport : ApiAchOperation
    {
        protected CommandClassSupport(byte commandClassId) : base(commandClassId)
        {
        }

        public abstract CommandClassSupportData CommandClassSupportData { get; set; }

        public byte EndPoint { get; set; }
        public byte Version { get; set; } = 1;
        /// <summary>
        /// The class is supported only with the node's highest granted key (if it has one).
        /// </summary>
        public bool Secure { get; set; }
        public ReportTypes ReportTypes { get; set; } = ReportTypes.OnStateChange | ReportTypes.OnCapabilityChange;
        public ReportDestinationTypes ReportDestinationType { get; set; } = ReportDestinationTypes.Lifeline;
        /// <summary>
        /// Where reports go when ReportDestinationType is Fixed.
        /// </summary>
        public NodeTag ReportDestination { get; set; }
        public SupportDelegates SupportDelegates { get; set; } = new SupportDelegates();
        public TransmitOptions TxOptions { get; set; } = TransmitOptions.Ack | TransmitOptions.AutoRoute | TransmitOptions.Explore;
        public TransmitSecurityOptions TxSecOptions { get; set; } = TransmitSecurityOptions.S2_TXOPTION_VERIFY_DELIVERY;
        public TransmitOptions2 TxOptions2 { get; set; } = TransmitOptions2.NONE;
        /// <summary>
        /// Called with (command, destination, source) for each handled command whose command id is a key.
        /// </summary>
        public Dictionary<byte, Action<byte[], NodeTag, NodeTag>> CommandCallbacks { get; } = new Dictionary<byte, Action<byte[], NodeTag, NodeTag>>();

        public override NodeTag DstNode
        {
            get { return new NodeTag(Network != null ? Network.NodeTag.NodeId : (ushort)0, EndPoint); }
        }

        public string EndPointName
        {
            get { return EndPoint == 0 ? "Root" : "End Point " + EndPoint; }
        }

        public string CommandClassShortName
        {
            get
            {
                var nameAttribute = GetType().GetCustomAttribute<CommandClassNameAttribute>();
                return nameAttribute != null ? nameAttribute.CommandClassName.Replace(" Command Class", "") : $"0x{CommandClassId:X2}";
            }
        }

        /// <summary>
        /// Sets the emulated values back to their start (for the classes that keep state).
        /// </summary>
        public virtual void ResetEmulation()
        {
        }

        public abstract void UpdateSupportData(CommandClassSupportData data);

        protected void CommandCallback(byte[] command)
        {
            if (CommandCallbacks.TryGetValue(command[1], out var callback))
            {
                callback(command, ReceivedAchData.DstNode, ReceivedAchData.SrcNode);
            }
        }

        protected bool IsCommandCallbackRegistered(byte commandId)
        {
            return CommandCallbacks.ContainsKey(commandId);
        }

        /// <summary>
        /// A class without the Secure flag is handled at any security level; a secure one only with the highest
        /// granted key, or at any level while the node has no key.
        /// </summary>
        protected bool IsHandlingAllowed(NetworkViewPoint network, byte[] command, SecuritySchemes securityScheme, bool secure)
        {
            SecuritySchemes highest = network.HighestSecurityScheme;
            return !secure || highest == SecuritySchemes.NONE || securityScheme == highest;
        }

        /// <summary>
        /// A Get sent to all nodes (broadcast) gets no answer.
        /// </summary>
        protected bool IsResponseAllowed()
        {
            return ReceivedAchData.DstNode.NodeId != 0xFF;
        }

        protected List<NodeTag> GetLifelineNodes()
        {
            return Network.Lifeline.ToList();
        }

        /// <summary>
        /// Sends a report to the destinations ReportDestinationType names: the lifeline nodes (Lifeline and
        /// Unsolicited), ReportDestination (Fixed) or none (Null); the node that caused the change (changedBy, if
        /// not empty) is left out, as it learns the new state from its own command.
        /// </summary>
        protected void SendUnsolicitedReport(byte[] command, NodeTag changedBy)
        {
            if (command == null)
            {
                return;
            }
            List<NodeTag> destinations = new List<NodeTag>();
            switch (ReportDestinationType)
            {
                case ReportDestinationTypes.Lifeline:
                case ReportDestinationTypes.Unsolicited:
                    destinations = GetLifelineNodes();
                    break;
                case ReportDestinationTypes.Fixed:
                    destinations.Add(ReportDestination);
                    break;
            }
            SecuritySchemes scheme = Secure ? Network.HighestSecurityScheme : SecuritySchemes.NONE;
            foreach (var destination in destinations.Where(d => changedBy == NodeTag.Empty || d.NodeId != changedBy.NodeId))
            {
                Network.Send(new SendDataExOperation(Network, DstNode, destination, command, TxOptions, TxSecOptions, scheme, TxOptions2));
            }
        }
    }

    /// <summary>
    /// What the emulator is told by the handlers: changed data (to show it) and a reset of the device.
    /// </summary>
    public class SupportDelegates
    {
        public Action<CommandClassSupport> DeviceDataUpdate { get; set; }
        public Action<CommandClassSupport> DeviceReset { get; set; }
    }

    /// <summary>
    /// Which changes a handler reports unsolicited.
    /// </summary>
    [Flags]
    public enum ReportTypes
    {
        None = 0,
        OnStateChange = 1,
        OnCapabilityChange = 2
    }

    /// <summary>
    /// Status values of a Supervision Report.
    /// </summary>
    public enum SupervisionCommandResults : byte
    {
        NoSupport = 0x00,
        Fail = 0x02,
        Success = 0xFF
    }

    /// <summary>
    /// Outcome of a handled command kept for the Supervision Report.
    /// </summary>
    public enum SvResultNames
    {
        Undefined,
        Successful,
        Failed
    }

    public enum IndicatorCommand : byte
    {
        IndicatorSet = 0x01,
        IndicatorGet = 0x02,
        IndicatorSupportedGet = 0x04,
        IndicatorDescriptionGet = 0x06
    }
}
