/*
 * Holds the typed results of Z/IP operations plus two counters. Test and Ping tally attempts and
 * failures and derive success rates, and Ping also keeps a running mean of successful reply times;
 * Reset returns either one to zero. The other classes copy fields from the matching operation
 * result in their constructor. Several derive from RequestData, so they also carry its received
 * data, header and ACK flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Timers;
using Newtonsoft.Json;
using Zats.Services;
using ZWave;
using ZWave.Configuration;
using ZWave.CommandClasses;
using ZWave.Layers;
using ZWave.Layers.Application;
using ZWave.Layers.Session;
using ZWave.Layers.Transport;
using ZWave.Layers.Protocol;
using ZWave.Xml.Application;
using ZWave.Xml.Application.Logging;
using ZWave.ZipApplication.Operations;
using ZWave.ZipApplication.Sockets;
using ZWave.Utils;
using ZWave.Security;
using ZWave.Security.Layers.Session;

namespace Zats.Services
{
    public class ZipResult
    {



        /// <summary>
        /// Counts pass and fail outcomes; Total includes the failures, so Total minus Fails is the
        /// number of passes.
        /// </summary>
        public class Test
        {
            public int Total { get; set; } = 0;
            public int Fails { get; set; } = 0;
            public int SuccessPercentRate
            {
                get
                {
                    double successValues = Total - Fails;
                    if (Total <= 0) return 0;

                    // Integer math truncates, so Total 3 with Fails 1 gives 200 / 3 = 66; the
                    // guard above returns 0 instead of dividing by zero when nothing has been
                    // added.
                    return (int)((successValues * 100) / Total);
                }
            }

            public void Add(bool isSuccess)
            {

                Total++;

                if (isSuccess == false)
                {
                    Fails++;
                }
            }

            internal void Reset()
            {
                Total = 0;
                Fails = 0;
            }
        }

        public class Ping
        {
            public int Total { get; private set; } = 0;
            public int Fails { get; private set; } = 0;
            public int AverageSuccessReplyTimeMs
            {
                // The running mean is truncated to whole milliseconds when read.
                get { return (int)mAverageSuccessReplyTimeMs; }
            }

            public double SuccessPercentRate
            {
                get
                {
                    double successValues = Total - Fails;
                    if (Total <= 0) return 0;

                    // Unlike Test, the rate keeps its fraction, so Total 3 with Fails 1 gives
                    // 66.67.
                    return ((successValues * 100) / Total);
                }
            }

            /// <summary>
            /// Failures only raise the counts and return early, so they never shift the average;
            /// only successes feed the running mean of reply times.
            /// </summary>
            public void AddReply(bool isSuccess, int replyTimeMs)
            {
                Total++;

                if (isSuccess == false)
                {
                    Fails++;
                    return;
                }

                //Success, calculate time reply

                double successValues = Total - Fails;

                // Total was already incremented and this reply is a success, so successValues
                // includes this reply; a zero average means no success has been averaged yet, and
                // the first reply seeds it directly.
                if (mAverageSuccessReplyTimeMs == 0)
                {

                    mAverageSuccessReplyTimeMs = (replyTimeMs);
                    return;
                }

                //Get the propotion for this reply
                double averageAndCurrentReplyTimeProportion = (successValues - 1) / successValues;
                double currentReplyTimeProportion = replyTimeMs / successValues;

                // Incremental mean: new = old * (n - 1) / n + reply / n. With 100 ms stored and a
                // second success of 200 ms, n = 2 gives 100 * 0.5 + 200 / 2 = 150.
                mAverageSuccessReplyTimeMs = (averageAndCurrentReplyTimeProportion * mAverageSuccessReplyTimeMs) + currentReplyTimeProportion;
            }

            public void Reset()
            {
                Total = 0;
                Fails = 0;
                mAverageSuccessReplyTimeMs = 0;
            }
            /// <summary>
            /// Public field behind AverageSuccessReplyTimeMs; Reset clears it to 0 together with
            /// the counters.
            /// </summary>
            public double mAverageSuccessReplyTimeMs = 0d;
        }


        public class GetId : _ActionResult
        {
            public GetId(GetIdResult value) :
                base(value)
            {
                NodeId = value.NodeId;
                HomeId = value.HomeId;
            }

            public byte NodeId { get; private set; }
            public byte[] HomeId { get; private set; }
        };

        /// <summary>
        /// Based on RequestData, so the received data, header and ACK flags of the result are
        /// copied as well as the node list.
        /// </summary>
        public class GetNodeList : RequestData
        {
            public GetNodeList(GetNodeListResult value) :
                base(value)
            {
                ControllerId = value.ControllerId;

                if (value.Nodes != null)
                {
                    // Nodes stays null when the result has no node list; otherwise each node's Id
                    // is cast to byte, keeping list order.
                    this.Nodes = value.Nodes.Select(x => (byte)x.Id).ToArray();
                }

                Status = value.Status;
            }

            public byte ControllerId { get; private set; }
            public byte[] Nodes { get; private set; }
            public byte Status { get; private set; }
        };

        public class GetIpAddress : _ActionResult
        {
            public GetIpAddress(GetIpAddressResult value) :
                base(value)
            {
                NodeId = value.NodeId;
                HomeId = value.HomeId;
                IpAddress = value.IpAddress;
            }

            public byte NodeId { get; private set; }
            public byte[] HomeId { get; private set; }
            public IPAddress IpAddress { get; private set; }
        };

        public class AddNode : RequestData
        {
            public AddNode(AddNodeResult value) :
                base(value)
            {
                this.InitWithResult(value);
            }

            /// <summary>
            /// This overload reaches the RequestData constructor that sets the base state from
            /// isStateCompleted instead of from the result, while the node fields are still copied
            /// from value.
            /// </summary>
            public AddNode(AddNodeResult value, bool isStateCompleted) :
                base(value, isStateCompleted)
            {
                this.InitWithResult(value);
            }

            /// <summary>
            /// Reads value.Node and value.NodeInfo without checks, so both must be set on any
            /// result passed to either constructor.
            /// </summary>
            private void InitWithResult(AddNodeResult value)
            {
                this.Status = value.Status;
                this.NodeId = (byte)value.Node.Id;
                this.Node = value.Node;
                Basic = value.NodeInfo.Basic;
                Generic = value.NodeInfo.Generic;
                Specific = value.NodeInfo.Specific;
                SupportedCommandClasses = value.CommandClasses;
                SecurelySupportedCommandClasses = value.SecureCommandClasses;
            }

            public byte Status { get; set; }
            public byte NodeId { get; set; }
            public Node Node { get; set; }
            public byte Basic { get; set; }
            public byte Generic { get; set; }
            public byte Specific { get; set; }
            public byte[] SupportedCommandClasses { get; set; }
            public byte[] SecurelySupportedCommandClasses { get; set; }

        };

        public class RemoveNode : RequestData
        {
            public RemoveNode(RemoveNodeResult value) :
                base(value)
            {
                // NodeId holds the whole Node object from the result, not a byte id.
                NodeId = value.Node;
                Status = value.Status;
            }

            public byte Status { get; set; }
            public Node NodeId { get; set; }

        };

        public class LearnMode : RequestData
        {
            public LearnMode(SetLearnModeResult value) :
                base(value)
            {
                NodeId = value.NodeId;
                Status = value.Status;
            }

            public byte Status { get; set; }
            public byte NodeId { get; set; }
        };

        public class SetDefault : RequestData
        {
            public SetDefault(SetDefaultResult value) :
                base(value)
            {
                this.Status = value.Status;
            }

            public byte Status { get; private set; }

        };

        /// <summary>
        /// Plain holders with no constructor; their fields are filled by whoever creates them.
        /// </summary>
        public class FirmwareBackup
        {
            public byte PrepareStatus { get; set; }
            public byte[] Data { get; set; }
        }

        public class FirmwareUpdate
        {
            public byte RequestStatus { get; set; }
            public byte ReportStatus { get; set; }
        };

        public class SendData : _ActionResult
        {
            public SendData(SendDataResult value) :
                base(value)
            {
                IsAckReceived = value.IsAckReceived;
                IsNAckReceived = value.IsNAckReceived;
                IsBusyReceived = value.IsBusyReceived;
                // The result's IsWnackReceived flag is exposed here under the name
                // IsWaitingNackReceived.
                IsWaitingNackReceived = value.IsWnackReceived;
                AckDataBuffer = value.AckDataBuffer;
                NackDataBuffer = value.NackDataBuffer;
            }

            public bool IsAckReceived { get; private set; }
            public bool IsNAckReceived { get; private set; }
            public bool IsBusyReceived { get; set; }
            public bool IsWaitingNackReceived { get; set; }
            public byte[] AckDataBuffer { get; private set; }
            public byte[] NackDataBuffer { get; private set; }
        };

        public class RequestData : _ActionResult
        {
            public RequestData(RequestDataResult value) :
                base(value)
            {
                InitWithResult(value);
            }

            /// <summary>
            /// Only the flag is passed to _ActionResult, so the base state does not come from
            /// value; the data fields are copied from value in both constructors.
            /// </summary>
            public RequestData(RequestDataResult value, bool isStateCompleted) :
                base(isStateCompleted)
            {
                InitWithResult(value);
            }

            private void InitWithResult(RequestDataResult value)
            {
                this.ReceivedData = value.ReceivedData;
                this.ReceivedHeader = value.ReceivedHeader;
                this.IsAckReceived = value.IsAckReceived;
                this.IsNAckReceived = value.IsNAckReceived;
                this.IsBusyReceived = value.IsBusyReceived;
            }

            public byte[] ReceivedData { get; private set; }
            public byte[] ReceivedHeader { get; private set; }
            public bool IsAckReceived { get; private set; }
            public bool IsNAckReceived { get; private set; }
            public bool IsBusyReceived { get; set; }
        };

        public class ExpectData : _ActionResult
        {
            public ExpectData(ExpectDataResult value) :
                base(value)
            {
                this.ReceivedData = value.ReceivedData;
                // ReceivedPacket starts from an empty byte array and is replaced only when the
                // result carries a packet; both values go through the packet type's conversion
                // from byte[].
                this.ReceivedPacket = new byte[0];

                if (value.ReceivedPacket != null)
                {
                    this.ReceivedPacket = (byte[])value.ReceivedPacket;
                }

                this.ReceivedDataList = value.ReceivedDataList;
            }

            public byte[] ReceivedData { get; private set; }
            public COMMAND_CLASS_ZIP_V5.COMMAND_ZIP_PACKET ReceivedPacket { get; set; }
            public List<byte[]> ReceivedDataList { get; set; }
        };

        public class Void : _ActionResult
        {
            /// <summary>
            /// Only the state of the AddNodeResult reaches the base; no fields are copied.
            /// </summary>
            public Void(AddNodeResult value) :
                base(value)
            {
            }
        };
    }
}
