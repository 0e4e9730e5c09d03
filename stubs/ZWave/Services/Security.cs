// Stand-in for the maker's Z-Wave library: the security manager of a device's session (the S2 keys active per peer node).
using System.Collections.Generic;
using ZWave.Devices;
using ZWave.Enums;

namespace ZWave
{
    public static class SecuritySchemeSet
    {
        public static readonly SecuritySchemes[] ALLS2 = { SecuritySchemes.S2_UNAUTHENTICATED, SecuritySchemes.S2_AUTHENTICATED, SecuritySchemes.S2_ACCESS };
    }
}

namespace ZWave.Security
{
    /// <summary>
    /// A pair of nodes (this node, the peer) whatever order they are named in.
    /// </summary>
    public record struct InvariantPeerNodeId(NodeTag NodeId1, NodeTag NodeId2);

    /// <summary>
    /// The S2 inclusion timeouts of the Security 2 specification (Table 19), in milliseconds.
    /// </summary>
    public static class InclusionS2TimeoutConstants
    {
        public static class Including
        {
            public const int KexReport = 10000;
            public const int PublicKeyReport = 10000;
            public const int NetworkKeyGet = 10000;
            public const int NetworkKeyVerify = 10000;
            public const int TransferEnd = 10000;
            public const int UserInputKeyList = 240000;
            public const int UserInputDsk = 240000;
        }

        public static class Joining
        {
            public const int KexGet = 30000;
            public const int KexSet = 240000;
            public const int PublicKeyReport = 10000;
            public const int NetworkKeyReport = 10000;
            public const int TransferEnd = 10000;
            public const int UserInputCsa = 240000;
        }
    }
}

namespace ZWave.BasicApplication
{
    using ZWave.Security;

    public class SecurityManagerInfo
    {
        /// <summary>
        /// The S2 key (or the temporary key of an inclusion) active for each peer.
        /// </summary>
        public Dictionary<InvariantPeerNodeId, SecuritySchemes> ActiveKeys { get; } = new Dictionary<InvariantPeerNodeId, SecuritySchemes>();

        public void ActivateNetworkKeyS2ForNode(InvariantPeerNodeId peer, SecuritySchemes scheme, bool isLongRange)
        {
            lock (ActiveKeys)
            {
                ActiveKeys[peer] = scheme;
            }
        }

        public void ActivateNetworkKeyS2TempForNode(InvariantPeerNodeId peer)
        {
            lock (ActiveKeys)
            {
                ActiveKeys[peer] = SecuritySchemes.S2_TEMP;
            }
        }
    }

    public class SecurityManager
    {
        public SecurityManagerInfo SecurityManagerInfo { get; } = new SecurityManagerInfo();
    }
}
