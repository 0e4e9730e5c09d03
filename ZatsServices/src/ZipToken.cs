/*
 * Typed wrappers over a Z/IP ActionToken. Each WaitCompletedSignal blocks on the underlying token,
 * casts its result to that operation's result type and wraps it in the matching ZipResult class. A
 * result of another type makes the cast throw InvalidCastException. Void keeps only the token and
 * has no wait method.
 */
using System;
using System.Net.NetworkInformation;
using ZWave;
using ZWave.CommandClasses;
using ZWave.Layers;
using ZWave.Layers.Application;
using ZWave.Layers.Session;
using ZWave.Layers.Protocol;
using ZWave.Configuration;
using ZWave.Xml.Application;
using ZWave.ZipApplication.Operations;
using ZWave.ZipApplication.Sockets;
using System.Timers;
using Zats.Services;
using ZWave.Xml.Application.Logging;
using ZWave.Layers.Transport;
using Newtonsoft.Json;
using ZWave.Utils;
using ZWave.Security;
using ZWave.Security.Layers.Session;

namespace Zats.Services
{
    public class ZipToken
    {
        public class AddNode : _ActionToken
        {
            public AddNode(ActionToken token) : base(token) { }
            public ZipResult.AddNode WaitCompletedSignal()
            {
                // Uses the single-argument ZipResult.AddNode constructor, so the base state comes
                // from the result itself and not from a separate flag.
                return new ZipResult.AddNode((AddNodeResult)Token.WaitCompletedSignal());
            }
        }

        public class RemoveNode : _ActionToken
        {
            public RemoveNode(ActionToken token) : base(token) { }
            public ZipResult.RemoveNode WaitCompletedSignal()
            {
                return new ZipResult.RemoveNode((RemoveNodeResult)Token.WaitCompletedSignal());
            }
        }

        public class LearnMode : _ActionToken
        {
            public LearnMode(ActionToken token) : base(token) { }
            public ZipResult.LearnMode WaitCompletedSignal()
            {
                return new ZipResult.LearnMode((SetLearnModeResult)Token.WaitCompletedSignal());
            }
        }

        public class ExpectData : _ActionToken
        {
            public ExpectData(ActionToken token) : base(token) { }
            public ZipResult.ExpectData WaitCompletedSignal()
            {
                var result = new ZipResult.ExpectData((ExpectDataResult)Token.WaitCompletedSignal());
                // The token is completed only after the result object has been built from its
                // data; of these wrappers only ExpectData does this, and the others return without
                // completing the token.
                this.Token.Complete();

                return result;
            }
        }

        public class SendData : _ActionToken
        {
            public SendData(ActionToken token) : base(token) { }
            public ZipResult.SendData WaitCompletedSignal()
            {
                return new ZipResult.SendData((SendDataResult)Token.WaitCompletedSignal());
            }
        }

        public class Void : _ActionToken
        {
            public Void(ActionToken token) : base(token) { }
        }
    }
}
