/*
 * Answers Z-Wave Plus Info Get commands for one endpoint and keeps the reported data up to date. A
 * received frame passes the endpoint check, the handling permission and a length check; then only
 * a Get builds a report from the stored ZWavePlusInfoSupportData, which is sent back from the
 * frame's destination to its source. UpdateSupportData copies new values into the stored data, and
 * when they differ and capability-change reporting is enabled, it also sends an unsolicited
 * report. The same data object feeds both paths, so a change made through UpdateSupportData
 * appears in the next Get reply.
 */
using ZWave;
using ZWave.Devices;
using ZWave.Layers.Remote;
using ZWave.BasicApplication.Operations;
using ZWave.BasicApplication;
using ZWave.Xml.Application;
using ZWave.CommandClasses;

namespace Zats.Services
{
    /// <summary>
    /// Z-Wave Plus Info Support of [command class definition].
    /// </summary>
    [CommandClassName("Z-Wave Plus Info Command Class")]
    [CommandClassId((byte)COMMAND_CLASS.ZWAVEPLUS_INFO)]
    [MinVersion(1)]
    [MaxVersion(2)]
    public class ZWavePlusInfoSupport : CommandClassSupport
    {
        #region Proeprty 'ZWavePlusInfoSupportData'

        /// <summary>
        /// The typed backing store behind CommandClassSupportData; the base-class property only
        /// casts to and from it.
        /// </summary>
        private ZWavePlusInfoSupportData ZWavePlusInfoSupportData { get; set; }

        #endregion

        #region Overrides of CommandClassSupport

        public override CommandClassSupportData CommandClassSupportData
        {
            get => this.ZWavePlusInfoSupportData;
            // An explicit cast: assigning data of another CommandClassSupportData type throws
            // InvalidCastException, while null passes through and turns off Get replies.
            set => this.ZWavePlusInfoSupportData = (ZWavePlusInfoSupportData)value;
        }

        #endregion


        /// <summary>
        /// Z-Wave Plus Info Support of [command class definition].
        /// Constructor.
        /// </summary>
        public ZWavePlusInfoSupport()
            : this(new ZWavePlusInfoSupportData())
        { }


        /// <summary>
        /// Z-Wave Plus Info Support of [command class definition].
        /// </summary>
        public ZWavePlusInfoSupport(ZWavePlusInfoSupportData zWavePlusInfoSupportData)
            : base((byte)COMMAND_CLASS.ZWAVEPLUS_INFO)
        {
            this.ZWavePlusInfoSupportData = zWavePlusInfoSupportData;
        }

        protected override void OnHandledDelayed(DataReceivedUnit ou)
        {
            // Called before any check, so it runs for every frame, including those the endpoint
            // check below drops.
            ou.SetNextActionItems();

            // Compares the endpoint this instance serves with the frame's destination endpoint, so
            // each endpoint's instance answers only its own frames.
            if (DstNode.EndPointId != ReceivedAchData.DstNode.EndPointId)
            {
                // only process commands targeted to this endpoint
                return;
            }

            var dstNode     = ReceivedAchData.DstNode;
            var srcNode     = ReceivedAchData.SrcNode;
            var cmd         = ReceivedAchData.Command;
            var secScheme   = ReceivedAchData.SecurityScheme;

            // At least two bytes are required, because cmd[1] holds the command id after the class
            // byte.
            if (IsHandlingAllowed(Network, cmd, secScheme, Secure) == true &&
               cmd != null && cmd.Length > 1)
            {
                if (ZWavePlusInfoSupportData != null)
                {
                    byte[] rcmd = null;
                    // Only Get produces a reply; any other command id leaves rcmd null, so nothing
                    // is sent, yet the command still reaches CommandCallback.
                    switch (cmd[1])
                    {
                        case ((byte)COMMAND_CLASS_ZWAVEPLUS_INFO_V2.ZWAVEPLUS_INFO_CMD.ZWAVEPLUS_INFO_GET):
                            rcmd = PrepareZWavePlusInfoReport();
                            break;
                    }
                    if (rcmd != null && IsResponseAllowed() == true)
                    {
                        // Source and destination are swapped relative to the received frame, and
                        // the received security scheme is reused, so the reply travels back at the
                        // level the request arrived with.
                        ApiOperation o = new SendDataExOperation(
                            _network,
                            dstNode,
                            srcNode,
                            rcmd,
                            TxOptions,
                            TxSecOptions,
                            secScheme,
                            TxOptions2);

                        ou.SetNextActionItems(o);
                    }

                    // Runs whether or not a reply was sent, as long as handling was allowed and
                    // data is present.
                    CommandCallback(cmd);
                }
            }
        }

        private byte[] PrepareZWavePlusInfoReport()
        {
            // Reads the stored data at call time; the role and node type enums are narrowed to
            // single bytes, and the icon types are copied as stored.
            COMMAND_CLASS_ZWAVEPLUS_INFO_V2.ZWAVEPLUS_INFO_REPORT response = new COMMAND_CLASS_ZWAVEPLUS_INFO_V2.ZWAVEPLUS_INFO_REPORT()
            {
                zWaveVersion = ZWavePlusInfoSupportData.ZWaveVersion,
                roleType = (ByteValue)(byte)ZWavePlusInfoSupportData.RoleType,
                nodeType = (ByteValue)(byte)ZWavePlusInfoSupportData.NodeType,
                installerIconType = ZWavePlusInfoSupportData.InstallerIconType,
                userIconType = ZWavePlusInfoSupportData.UserIconType
            };

            // The explicit conversion produces the frame bytes that both the Get reply and the
            // unsolicited report send.
            return (byte[])response;
        }

        public override void SupervisionCallback(COMMAND_CLASS_SUPERVISION.SUPERVISION_GET supervisionGet, COMMAND_CLASS_SUPERVISION.SUPERVISION_REPORT supervisionReport)
        {
            // Always sets status 0x00 in the supervision report for this command class, whatever
            // the request holds.
            supervisionReport.status = (ByteValue)(byte)0x00;
        }

        public override void UpdateSupportData(CommandClassSupportData data)
        {
            // Data of any other type fails the as-cast and is ignored without an error.
            ZWavePlusInfoSupportData zwavePlusInfoSupportData = data as ZWavePlusInfoSupportData;

            if (zwavePlusInfoSupportData != null)
            {
                // Indexes bytes 0 and 1 of both icon arrays, so each must hold at least two bytes,
                // and the stored data must be non-null.
                if (ZWavePlusInfoSupportData.ZWaveVersion != zwavePlusInfoSupportData.ZWaveVersion ||
                    ZWavePlusInfoSupportData.RoleType != zwavePlusInfoSupportData.RoleType ||
                    ZWavePlusInfoSupportData.NodeType != zwavePlusInfoSupportData.NodeType ||
                    ZWavePlusInfoSupportData.InstallerIconType[0] != zwavePlusInfoSupportData.InstallerIconType[0] ||
                    ZWavePlusInfoSupportData.InstallerIconType[1] != zwavePlusInfoSupportData.InstallerIconType[1] ||
                    ZWavePlusInfoSupportData.UserIconType[0] != zwavePlusInfoSupportData.UserIconType[0] ||
                    ZWavePlusInfoSupportData.UserIconType[1] != zwavePlusInfoSupportData.UserIconType[1]
                )
                {
                    ZWavePlusInfoSupportData.ZWaveVersion = zwavePlusInfoSupportData.ZWaveVersion;
                    ZWavePlusInfoSupportData.RoleType = zwavePlusInfoSupportData.RoleType;
                    ZWavePlusInfoSupportData.NodeType = zwavePlusInfoSupportData.NodeType;
                    // The arrays are assigned by reference, so later edits to the caller's arrays
                    // also change what this instance reports.
                    ZWavePlusInfoSupportData.InstallerIconType = zwavePlusInfoSupportData.InstallerIconType;
                    ZWavePlusInfoSupportData.UserIconType = zwavePlusInfoSupportData.UserIconType;

                    if (ReportTypes.HasFlag(ReportTypes.OnCapabilityChange) == true)
                    {
                        // Sent only when a value actually changed and the OnCapabilityChange flag
                        // is set; NodeTag.Empty is passed as the destination.
                        SendUnsolicitedReport(PrepareZWavePlusInfoReport(), NodeTag.Empty);
                    }
                }

                // Invoked for any data of the matching type, even when no field changed.
                SupportDelegates.DeviceDataUpdate?.Invoke(this);
            }
        }
    }
}
