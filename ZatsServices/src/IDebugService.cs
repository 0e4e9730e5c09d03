/*
 * Declares debug-channel access per device Alias, with shared ServiceSettings. Request overloads
 * return a DebugResult.Request within a timeout. Send returns nothing, Receive and Listen return
 * DebugToken values, and CancelToken takes an _ActionToken.
 */
using System;
using static Zats.Services.DebugResult;
using static Zats.Services.DebugToken;

namespace Zats.Services {
    public interface IDebugService {
        ServiceSettings Settings {get; set;}

        DebugResult.Request Request(Alias deviceNumber, dCommand data, int timeoutMs);

        DebugResult.Request Request(Alias deviceNumber, string data, int timeoutMs);

        DebugResult.Request Request(Alias deviceNumber, dChannel channel, dCommand data, string parameter, int timeoutMs);

        DebugResult.Request Request(Alias deviceNumber, dChannel channel, dCommand data, int timeoutMs);

        void Send(Alias deviceNumber, string data);

        DebugToken.Receive Receive(Alias deviceNumber, int timeOut);

        void CancelToken(Alias deviceNumber, _ActionToken token);

        /// <summary>
        /// The callback takes a string, so listeners receive each item as text.
        /// </summary>
        DebugToken.Void Listen(Alias deviceNumber, Action<string> listenCallback);

    }
}
