/*
 * Wraps an ActionToken so tests can describe which sniffed frames to wait for or gather, and then
 * read the result. The constructor of each nested token stores a new ConcurrentList of
 * FilterObject in Token.CustomObject. Every SetUp call builds one filter, casts that list back,
 * appends the filter and returns the same instance so calls can be chained. WaitCompletedSignal
 * blocks on the token, casts its result to the matching operation result type, and wraps it
 * together with the SecurityManager given at construction. Anything that later replaces
 * Token.CustomObject with another object makes those casts fail.
 */
using System;
using ZWave;

namespace Zats.Services
{
    /// <summary>
    /// Holds no state of its own and only groups the two token wrappers below.
    /// </summary>
    public class ZnifferToken
    {
        public ZnifferToken()
        {
        }

        /// <summary>
        /// Token for a wait on expected frames. All its SetUp overloads end in SetUpFilter, and the
        /// filters in its list are read through the token once it completes.
        /// </summary>
        public class ExpectData : _ActionToken
        {
            /// <summary>
            /// Only passed on to the ZnifferResult built in WaitCompletedSignal.
            /// </summary>
            public ZWave.ZnifferApplication.SecurityManager SecurityManager { get; set; }

            public ExpectData(ActionToken token, ZWave.ZnifferApplication.SecurityManager securityManager) : base(token)
            {
                SecurityManager = securityManager;
                // Replaces any earlier CustomObject, so no SetUp call may come before construction
                // finishes.
                Token.CustomObject = new Utils.Threading.ConcurrentList<ZWave.ZnifferApplication.FilterObject>();
            }

            /// <summary>
            /// An acknowledgement watch has no payload filter. The header constant goes into the
            /// frame-type slot, and the other criteria are left open by passing null.
            /// </summary>
            public ExpectData SetUpAckWatch(Node? sourceNodeId, Node? destNodeId)
            {
                return SetUpWatch(sourceNodeId, destNodeId, null, null, HeaderTypes.TRANSFER_ACKNOWLEDGE, null, false);
            }

            public ExpectData SetUpAckWatch(Node? sourceNodeId, Node? destNodeId, byte[] homeId, bool? isLowPower)
            {
                return SetUpWatch(sourceNodeId, destNodeId, homeId, null, HeaderTypes.TRANSFER_ACKNOWLEDGE, isLowPower, false);
            }

            /// <summary>
            /// Same as the ack watch, but it matches the ALL_ACKNOWLEDGE header group rather than
            /// transfer acknowledgements only.
            /// </summary>
            public ExpectData SetUpAllAckWatch(Node? sourceNodeId, Node? destNodeId)
            {
                return SetUpWatch(sourceNodeId, destNodeId, null, null, HeaderTypes.ALL_ACKNOWLEDGE, null, false);
            }

            public ExpectData SetUpWatch(Node? sourceNodeId, Node? destNodeId, byte[] cmd)
            {
                return SetUpWatch(sourceNodeId, destNodeId, null, cmd, null, null, false);
            }

            public ExpectData SetUpWatch(Node? sourceNodeId, Node? destNodeId, byte[] cmd, byte[] frameType, bool compareCmdPayload)
            {
                return SetUpWatch(sourceNodeId, destNodeId, null, cmd, frameType, null, compareCmdPayload);
            }

            public ExpectData SetUpWatch(byte[] cmd, byte[] frameType, bool? isLowPower, bool compareCmdPayload)
            {
                return SetUpWatch(null, null, null, cmd, frameType, isLowPower, compareCmdPayload);
            }

            /// <summary>
            /// The trailing null binds to the bool? isSecure overload because null cannot convert
            /// to int. The call then runs on through the expectedCount = 1 overload to the
            /// hop-aware one with both hop ids null.
            /// </summary>
            public ExpectData SetUpWatch(Node? sourceNodeId, Node? destNodeId, byte[] homeId, byte[] cmd, byte[] frameType, bool? isLowPower, bool compareCmdPayload)
            {
                return SetUpWatch(sourceNodeId, destNodeId, homeId, cmd, frameType, isLowPower, compareCmdPayload, null);
            }

            public ExpectData SetUpWatch(Node? sourceNodeId, Node? destNodeId, byte[] homeId, byte[] cmd, byte[] frameType, bool? isLowPower, bool compareCmdPayload, int expectedCount)
            {
                return SetUpWatch(sourceNodeId, destNodeId, homeId, cmd, frameType, isLowPower, compareCmdPayload, expectedCount, null);
            }

            /// <summary>
            /// Fixes expectedCount at 1, leaves the low-power criterion open and turns payload
            /// comparison off.
            /// </summary>
            public ExpectData SetUpWatch(Node? sourceNodeId, Node? destNodeId, byte? sourceHopId, byte? destHopId, byte[] homeId, byte[] cmd, byte[] frameType)
            {
                return SetUpWatch(sourceNodeId, destNodeId, sourceHopId, destHopId, homeId, cmd, frameType, null, false, 1, null);
            }

            public ExpectData SetUpWatch(Node? sourceNodeId, Node? destNodeId, byte[] homeId, byte[] cmd, byte[] frameType, bool? isLowPower, bool compareCmdPayload, bool? isSecure)
            {
                return SetUpWatch(sourceNodeId, destNodeId, homeId, cmd, frameType, isLowPower, compareCmdPayload, 1, isSecure);
            }

            public ExpectData SetUpWatch(Node? sourceNodeId, Node? destNodeId, byte[] homeId, byte[] cmd, byte[] frameType, bool? isLowPower, bool compareCmdPayload, int expectedCount, bool? isSecure)
            {
                return SetUpWatch(sourceNodeId, destNodeId, null, null, homeId, cmd, frameType, isLowPower, compareCmdPayload, expectedCount, isSecure);
            }

            public ExpectData SetUpWatch(Node? sourceNodeId, Node? destNodeId, byte? sourceHopId, byte? destHopId, byte[] homeId, byte[] cmd, byte[] frameType, bool? isLowPower, bool compareCmdPayload, int expectedCount, bool? isSecure)
            {
                var filter = new ZWave.ZnifferApplication.FilterObject();
                return SetUpFilter(filter, sourceNodeId, destNodeId, sourceHopId, destHopId, null, homeId, cmd, frameType, isLowPower,
                    compareCmdPayload, expectedCount, isSecure);
            }

            /// <summary>
            /// Passes expectedCount 0, so SetUpFilter leaves ExpectedFramesCount at the
            /// FilterObject's own value.
            /// </summary>
            public ExpectData SetUpWatch(Node? sourceNodeId, Node? destNodeId, byte? sourceHopId, byte? destHopId, byte[] repeaters, byte[] homeId, byte[] cmd, byte[] frameType)
            {
                var filter = new ZWave.ZnifferApplication.FilterObject();
                return SetUpFilter(filter, sourceNodeId, destNodeId, sourceHopId, destHopId, repeaters, homeId, cmd, frameType, null, false, 0, null);
            }

            /// <summary>
            /// Each criterion that is non-null sets both the filter value and its matching
            /// IsDisplay flag. A null criterion leaves that field open, so null for everything
            /// matches on frame type alone.
            /// </summary>
            private ExpectData SetUpFilter(ZWave.ZnifferApplication.FilterObject filter, Node? sourceNode, Node? destNode, byte? sourceHopId, byte? destHopId, byte[] repeaters, byte[] homeId, byte[] cmd, byte[] frameType, bool? isLowPower, bool compareCmdPayload, int expectedCount, bool? isSecure)
            {
                if (sourceNode != null)
                {
                    filter.FilterSource = new[] { sourceNode.Value.Id };
                    filter.IsDisplaySource = true;
                }

                if (destNode != null)
                {
                    filter.FilterDestination = new[] { destNode.Value.Id };
                    filter.IsDisplayDestination = true;
                }

                if (sourceHopId != null)
                {
                    filter.FilterSourceHop = new[] { sourceHopId.Value };
                    filter.IsDisplaySourceHop = true;
                }

                if (destHopId != null)
                {
                    filter.FilterDestinationHop = new[] { destHopId.Value };
                    filter.IsDisplayDestinationHop = true;
                }

                if (repeaters != null)
                {
                    // Builds one pattern with one fully masked ByteIndex per repeater, in the
                    // order given.
                    var ids = new System.Collections.Generic.List<Utils.ByteIndex[]> { new Utils.ByteIndex[repeaters.Length] };
                    for (int i = 0; i < repeaters.Length; i++)
                    {
                        ids[0][i] = new Utils.ByteIndex(repeaters[i], 0xff, Utils.Presence.FULL);
                    }
                    filter.FilterRepeaters = ids;
                    filter.IsDisplayRepeaters = true;
                }

                if (homeId != null)
                {
                    // The home id pattern is always four bytes long. For example, {0xC0, 0x12}
                    // becomes [0xC0, 0x12, any, any]. Bytes past the fourth are ignored.
                    var ids = new System.Collections.Generic.List<Utils.ByteIndex[]> { new Utils.ByteIndex[4] };
                    for (int i = 0; i < 4; i++)
                    {
                        if (homeId.Length > i)
                        {
                            ids[0][i] = new Utils.ByteIndex(homeId[i], 0xff, Utils.Presence.FULL);
                        }
                        else
                        {
                            ids[0][i] = Utils.ByteIndex.AnyValue;
                        }
                    }
                    filter.FilterHomeId = ids;

                    filter.IsDisplayHomeId = true;
                }

                if (isLowPower != null)
                {
                    filter.FilterIsLow = isLowPower;
                    filter.IsDisplayIsLow = true;
                }

                // An empty cmd array is treated like null, so no payload filter is added.
                if (cmd != null && cmd.Length != 0)
                {
                    // The ??= keeps a payload object already made by SetUpWatchS2, so its cipher
                    // fields survive the command bytes added below.
                    filter.FilterPayload ??= new ZWave.ZnifferApplication.FilterPayloadObject();
                    filter.FilterPayload.Indexes = new System.Collections.Generic.List<Utils.ByteIndex[]>();
                    // Without compareCmdPayload, only the first two bytes are matched. A 5-byte
                    // cmd gives 2 index entries and a 1-byte cmd gives 1. With compareCmdPayload
                    // every byte counts.
                    var cmdLength = (compareCmdPayload || cmd.Length < 2) ? cmd.Length : 2;
                    filter.FilterPayload.Indexes.Add(new Utils.ByteIndex[cmdLength]);
                    for (int i = 0; i < cmdLength; i++)
                    {
                        // When the first byte is 0x55, the second byte is masked with 0xF8, which
                        // leaves its low three bits out of the match. Only then do 0xC3 and 0xC0
                        // produce the same pattern.
                        if (i == 1 && cmd[0] == 0x55)
                        {
                            filter.FilterPayload.Indexes[0][i] = new Utils.ByteIndex(cmd[i], 0xF8, Utils.Presence.FULL);
                        }
                        else
                        {
                            filter.FilterPayload.Indexes[0][i] = new Utils.ByteIndex(cmd[i], 0xff, Utils.Presence.FULL);
                        }
                    }
                    filter.IsDisplayPayload = true;
                }

                // A zero or negative count keeps the FilterObject default rather than storing it.
                if (expectedCount > 0)
                {
                    filter.ExpectedFramesCount = expectedCount;
                }

                // The frame type is stored as given, null included. The header constants from the
                // ack helpers arrive here.
                filter.FilterData = frameType;
                ((Utils.Threading.ConcurrentList<ZWave.ZnifferApplication.FilterObject>) Token.CustomObject).Add(filter);

                // Returning the instance lets several watches be chained on one token.
                return this;
            }

            public ExpectData SetUpWatch(byte[] cmd)
            {
                return SetUpWatch(null, null, null, cmd, null, null, false);
            }

            public ExpectData SetUpWatch(byte[] cmd, byte[] frameType, bool compareCmdPayload)
            {
                return SetUpWatch(null, null, null, cmd, frameType, null, compareCmdPayload);
            }

            /// <summary>
            /// Makes the payload object first so that the cipher extension type and encrypted flag
            /// sit next to any command bytes. SetUpFilter then reuses it through ??=. With a null
            /// or empty cmd, the filter carries only these cipher fields.
            /// </summary>
            public ExpectData SetUpWatchS2(Node? sourceNodeId, Node? destNodeId, byte[] homeId, byte[] cmd, byte? extType, bool? isExtEncrypted, int expectedCount)
            {
                var filter = new ZWave.ZnifferApplication.FilterObject();
                filter.FilterPayload ??= new ZWave.ZnifferApplication.FilterPayloadObject();
                filter.FilterPayload.CipherExtensionType = extType;
                filter.FilterPayload.CipherExtensionEncrypted = isExtEncrypted;
                return SetUpFilter(filter, sourceNodeId, destNodeId, null, null, null, homeId, cmd, null, null, false, expectedCount, true);
            }

            /// <summary>
            /// Read straight from the wrapped token each time, with nothing cached.
            /// </summary>
            public bool IsStateActive => Token.IsStateActive;

            /// <summary>
            /// Blocks until the token completes. The explicit cast throws if the token produced a
            /// result of a different type.
            /// </summary>
            public ZnifferResult.ExpectData WaitCompletedSignal()
            {
                return new ZnifferResult.ExpectData((ZWave.ZnifferApplication.Operations.ExpectDataResult) Token.WaitCompletedSignal(), SecurityManager);
            }
        }

        /// <summary>
        /// Token for collecting matching frames. It uses the same list-in-CustomObject scheme as
        /// ExpectData, but builds its filters inline. It has no special mask for 0x55 and no
        /// expected count, and it completes the token itself before waiting.
        /// </summary>
        public class CollectData : _ActionToken
        {
            public ZWave.ZnifferApplication.SecurityManager SecurityManager { get; set; }

            public CollectData(ActionToken token, ZWave.ZnifferApplication.SecurityManager securityManager) : base(token)
            {
                SecurityManager = securityManager;
                Token.CustomObject = new Utils.Threading.ConcurrentList<ZWave.ZnifferApplication.FilterObject>();
            }

            /// <summary>
            /// Empties the shared filter list in place, so later SetUp calls start from no filters.
            /// </summary>
            public void ClearWatchList()
            {
                (Token.CustomObject as Utils.Threading.ConcurrentList<ZWave.ZnifferApplication.FilterObject>).Clear();
            }

            public CollectData SetUpAckWatch(Node? sourceNodeId, Node? destNodeId)
            {
                return SetUpWatch(sourceNodeId, destNodeId, null, null, HeaderTypes.TRANSFER_ACKNOWLEDGE, null, false);
            }

            public CollectData SetUpAckWatch(Node? sourceNodeId, Node? destNodeId, byte[] homeId, bool? isLowPower)
            {
                return SetUpWatch(sourceNodeId, destNodeId, homeId, null, HeaderTypes.TRANSFER_ACKNOWLEDGE, isLowPower, false);
            }

            public CollectData SetUpAllAckWatch(Node? sourceNodeId, Node? destNodeId)
            {
                return SetUpWatch(sourceNodeId, destNodeId, null, null, HeaderTypes.ALL_ACKNOWLEDGE, null, false);
            }

            public CollectData SetUpWatch(Node? sourceNodeId, Node? destNodeId, byte[] cmd, byte[] frameType, bool compareCmdPayload)
            {
                return SetUpWatch(sourceNodeId, destNodeId, null, cmd, frameType, null, compareCmdPayload);
            }

            public CollectData SetUpWatch(byte[] cmd, byte[] frameType, bool? isLowPower, bool compareCmdPayload)
            {
                return SetUpWatch(null, null, null, cmd, frameType, isLowPower, compareCmdPayload);
            }

            public CollectData SetUpWatch(Node? sourceNodeId, Node? destNodeId, byte[] homeId, byte[] cmd, byte[] frameType, bool? isLowPower, bool compareCmdPayload)
            {
                return SetUpWatch(sourceNodeId, destNodeId, homeId, cmd, frameType, isLowPower, compareCmdPayload, null);
            }

            public CollectData SetUpWatch(Node? sourceNodeId, Node? destNodeId, byte[] homeId, byte[] cmd, byte[] frameType, bool? isLowPower, bool compareCmdPayload, bool? isSecure)
            {
                // Routes to the hop- and repeater-aware overload with hop ids and repeaters all
                // null.
                return SetUpWatch(sourceNodeId, destNodeId, null, null, null, homeId, cmd, frameType, isLowPower, compareCmdPayload, null);
            }

            /// <summary>
            /// Follows the same null-means-open rules as ExpectData.SetUpFilter, apart from the
            /// payload differences noted below.
            /// </summary>
            public CollectData SetUpWatch(Node? sourceNode, Node? destNode, byte? sourceHopId, byte? destHopId, byte[] repeaters, byte[] homeId, byte[] cmd, byte[] frameType, bool? isLowPower, bool compareCmdPayload, bool? isSecure)
            {
                var filter = new ZWave.ZnifferApplication.FilterObject();

                if (sourceNode != null)
                {
                    filter.FilterSource = new[] { sourceNode.Value.Id };
                    filter.IsDisplaySource = true;
                }

                if (destNode != null)
                {
                    filter.FilterDestination = new[] { destNode.Value.Id };
                    filter.IsDisplayDestination = true;
                }

                if (sourceHopId != null)
                {
                    filter.FilterSourceHop = new[] { sourceHopId.Value };
                    filter.IsDisplaySourceHop = true;
                }

                if (destHopId != null)
                {
                    filter.FilterDestinationHop = new[] { destHopId.Value };
                    filter.IsDisplayDestinationHop = true;
                }

                if (repeaters != null)
                {
                    var ids = new System.Collections.Generic.List<Utils.ByteIndex[]> { new Utils.ByteIndex[repeaters.Length] };
                    for (int i = 0; i < repeaters.Length; i++)
                    {
                        ids[0][i] = new Utils.ByteIndex(repeaters[i], 0xff, Utils.Presence.FULL);
                    }
                    filter.FilterRepeaters = ids;
                    filter.IsDisplayRepeaters = true;
                }

                if (homeId != null)
                {
                    // Pads or truncates the home id to four bytes, as in ExpectData: missing bytes
                    // match any value.
                    var ids = new System.Collections.Generic.List<Utils.ByteIndex[]> { new Utils.ByteIndex[4] };
                    for (int i = 0; i < 4; i++)
                    {
                        if (homeId.Length > i)
                        {
                            ids[0][i] = new Utils.ByteIndex(homeId[i], 0xff, Utils.Presence.FULL);
                        }
                        else
                        {
                            ids[0][i] = Utils.ByteIndex.AnyValue;
                        }
                    }
                    filter.FilterHomeId = ids;
                    filter.IsDisplayHomeId = true;
                }

                if (isLowPower != null)
                {
                    filter.FilterIsLow = isLowPower;
                    filter.IsDisplayIsLow = true;
                }

                if (cmd != null && cmd.Length != 0)
                {
                    // A new payload object is always created here, since no caller of this class
                    // prepares cipher fields.
                    filter.FilterPayload = new ZWave.ZnifferApplication.FilterPayloadObject();
                    filter.FilterPayload.Indexes = new System.Collections.Generic.List<Utils.ByteIndex[]>();
                    // Same rule as ExpectData: the first two bytes only, unless compareCmdPayload
                    // asks for all of them.
                    var cmdLength = (compareCmdPayload || cmd.Length < 2) ? cmd.Length : 2;
                    filter.FilterPayload.Indexes.Add(new Utils.ByteIndex[cmdLength]);
                    for (int i = 0; i < cmdLength; i++)
                    {
                        // Every byte is compared under the full 0xff mask, including when the
                        // first byte is 0x55.
                        filter.FilterPayload.Indexes[0][i] = new Utils.ByteIndex(cmd[i], 0xff, Utils.Presence.FULL);
                    }
                    filter.IsDisplayPayload = true;
                }

                filter.FilterData = frameType;
                ((Utils.Threading.ConcurrentList<ZWave.ZnifferApplication.FilterObject>) Token.CustomObject).Add(filter);
                return this;
            }

            public CollectData SetUpWatch(byte[] cmd, byte[] frameType, bool compareCmdPayload)
            {
                return SetUpWatch(null, null, null, cmd, frameType, null, compareCmdPayload);
            }

            /// <summary>
            /// Calls Complete before waiting, so collection is ended on purpose here instead of
            /// waiting for the token to finish by itself. Call this only after the traffic of
            /// interest has been sent.
            /// </summary>
            public ZnifferResult.CollectData WaitCompletedSignal()
            {
                var state = Token.State;
                Token.Complete();
                return new ZnifferResult.CollectData((ZWave.ZnifferApplication.Operations.CollectDataResult) Token.WaitCompletedSignal(), SecurityManager);
            }

            public bool IsStateActive => Token.IsStateActive;

            /// <summary>
            /// The Method 'ReturnAndReset' is cleaning up the collected list.
            /// </summary>
            public  ZnifferResult.CollectData GetCurrentResultAndReset()
            {
                // Reads the token's current result without completing or waiting on it, unlike
                // WaitCompletedSignal.
                var result = (ZWave.ZnifferApplication.Operations.CollectDataResult)Token.Result;
                // ReturnAndReset hands back the items gathered so far and empties the live result.
                // They go into a fresh result of the same MaxCapacity, so the next call returns
                // only items gathered after this one.
                return new ZnifferResult.CollectData(new ZWave.ZnifferApplication.Operations.CollectDataResult(result.MaxCapacity)
                {
                    DataItems = result.ReturnAndReset()
                }, SecurityManager);
            }

            /// <summary>
            /// Unlike the other overloads this one returns void, so it cannot be chained. It
            /// forwards with a null frame type and compareCmdPayload false.
            /// </summary>
            public void SetUpWatch(Node? sourceNodeId, Node? destNodeId, byte[] cmd)
            {
                this.SetUpWatch(sourceNodeId, destNodeId, cmd, null, false);
            }
        }
    }

    /// <summary>
    /// Base for the token wrappers. Token is set either by the constructor or by Init, and it must
    /// be set before Dispose or any wait, since both dereference it.
    /// </summary>
    public abstract class _ActionToken : IDisposable
    {
        internal ActionToken Token { get; set; }

        public _ActionToken() { }
        public _ActionToken(ActionToken token) { Token = token; }

        public void Init(ActionToken token)
        {
            Token = token;
        }

        /// <summary>
        /// Disposing blocks until the token signals completion, so a using block around a token
        /// does not end until the operation does.
        /// </summary>
        public void Dispose()
        {
            // The result is discarded because the wait matters here and its value does not.
            _ = Token.WaitCompletedSignal();
        }
    }
}
