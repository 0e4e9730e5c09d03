/*
 * Wraps UIC action results in typed objects whose properties are copied once, in the constructor,
 * from the matching result, next to the state kept by the _ActionResult base. Inclusion, Exclusion
 * and ExpectData take their MQTT topic and payload from the result. Inclusion and GetNodes also
 * split UnId strings on '-' to get a numeric id or a home id. The bool constructors build an
 * inclusion or exclusion that has only a completion state and no copied fields.
 */
using System;
using System.Collections.Generic;
using ZWave;
using ZWave.UicApplication;
using ZWave.Xml.Application.Logging;
using ZWave.Xml.Application;
using ZWave.Utils;
using System.Net.NetworkInformation;

namespace Zats.Services
{
    public class UicResult
    {



        public class RequestData : _ActionResult
        {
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
                ReceivedTopic = value.mqttReceivedTopic;
                ReceivedPayload = value.mqttReceivedPayload;
            }
            public string ReceivedTopic { get; set; }
            public string ReceivedPayload { get; set; }
        }

        public class Inclusion : _ActionResult
        {
            public Inclusion(InclusionResult value) :
                base(value)
            {
                Security = value.Security;
                ReceivedTopic = value.mqttReceivedTopic;
                ReceivedPayload = value.mqttReceivedPayload;
                UnId = value.UnId;
                // The UnId must have at least three '-'-separated parts or the indexing throws;
                // for a UnId shaped a-b-c, "c" goes through ToByteArray and ToNumber to become Id.
                var splitedUnId = UnId.Split('-')[2];
                Id = splitedUnId.ToByteArray().ToNumber();
            }
            public Inclusion(bool IsStateCompleted) : base(IsStateCompleted)
            {

            }
            public string ReceivedTopic { get; set; }
            public string ReceivedPayload { get; set; }
            public string UnId { get; set; }
            public string Security { get; set; }
            public int Id { get; set; }
            /// <summary>
            /// No constructor here sets this, so it stays null until it is assigned from outside.
            /// </summary>
            public NodeInterviewResult NodeInterviewResult { get; set; }
        };
        public class Exclusion : _ActionResult
        {
            public Exclusion(ExclusionResult value) :
                base(value)
            {
                ReceivedTopic = value.mqttReceivedTopic;
                ReceivedPayload = value.mqttReceivedPayload;
                UnId = value.UnId;
            }
            public Exclusion(bool IsStateCompleted) : base(IsStateCompleted) { }
            public string ReceivedTopic { get; set; }
            public string ReceivedPayload { get; set; }
            public string UnId { get; set; }

        };

        public class GetNodes : _ActionResult
        {
            public GetNodes(GetNodesResult value) :
                base(value)
            {
                UnId = value.UnIds;
                // HomeId is read only from the first UnId, taking its second '-'-separated part,
                // so an empty list or a first UnId without a '-' throws here.
                HomeId = UnId[0].Split('-')[1].ToByteArray();
            }
            public List<string> UnId { get; set; }
            public byte[] HomeId { get; set; }
        }

        public class NodeInterviewResult
        {
            public GroupsInformation GroupsInformation { get; set; }
            public OnOffInformation OnOffInformation { get; set; }
        }

        public class GroupsInformation
        {
            public List<string> SupportedCommands { get; set; }
        }

        public class OnOffInformation
        {
            public List<string> SupportedCommands { get; set; }
        }
    }
}
