namespace Zats.Services
{
    /// <summary>
    /// mpdu Types
    /// </summary>
    public enum HeadTypesMPDU
    {
        /// <summary>
        /// The singlecast
        /// </summary>
        Singlecast = 0x1,

        /// <summary>
        /// The multicast
        /// </summary>
        Multicast = 0x2,

        /// <summary>
        /// The ack
        /// </summary>
        Ack = 0x3,

        /// <summary>
        /// The routed
        /// </summary>
        routed = 0x8,
    }

    /// <summary>
    /// Header byte values with extended ACK request
    /// </summary>
    public enum HeaderTypesEx
    {
        /// <summary>
        /// The broadcast
        /// </summary>
        BROADCAST = 0x0A,

        /// <summary>
        /// The broadcast24
        /// </summary>
        BROADCAST24 = 0x0B,

        /// <summary>
        /// The broadcastlr
        /// </summary>
        BROADCASTLR = 0x48,

        /// <summary>
        /// The singlecast
        /// </summary>
        SINGLECAST = 0x0D,

        /// <summary>
        /// The singlecast24
        /// </summary>
        SINGLECAST24 = 0x0E,

        /// <summary>
        /// The singlecastlr
        /// </summary>
        SINGLECASTLR = 0x46,

        /// <summary>
        /// The multicast
        /// </summary>
        MULTICAST = 0x10,

        /// <summary>
        /// The multicast24
        /// </summary>
        MULTICAST24 = 0x11,

        /// <summary>
        /// The ack
        /// </summary>
        ACK = 0x13,

        /// <summary>
        /// The ack24
        /// </summary>
        ACK24 = 0x14,

        /// <summary>
        /// The acklr
        /// </summary>
        ACKLR = 0x47,

        /// <summary>
        /// The route d_ singlecast
        /// </summary>
        ROUTED_SINGLECAST = 0x16,

        /// <summary>
        /// The route d_ singlecast24
        /// </summary>
        ROUTED_SINGLECAST24 = 0x17,

        /// <summary>
        /// The route d_ acknowledge
        /// </summary>
        ROUTED_ACKNOWLEDGE = 0x19,

        /// <summary>
        /// The route d_ acknowledge24
        /// </summary>
        ROUTED_ACKNOWLEDGE24 = 0x1A,

        /// <summary>
        /// The route d_ error
        /// </summary>
        ROUTED_ERROR = 0x1C,

        /// <summary>
        /// The route d_ error24
        /// </summary>
        ROUTED_ERROR24 = 0x1D,

        /// <summary>
        /// The flooded
        /// </summary>
        FLOODED = 0x1F,

        /// <summary>
        /// The flooded24
        /// </summary>
        FLOODED24 = 0x20,

        /// <summary>
        /// The explore r_ normal
        /// </summary>
        EXPLORER_NORMAL = 0x21,

        /// <summary>
        /// The explore r_ normal24
        /// </summary>
        EXPLORER_NORMAL24 = 0x22,

        /// <summary>
        /// The explore r_ search result
        /// </summary>
        EXPLORER_SEARCH_RESULT = 0x23,

        /// <summary>
        /// The explore r_ search result24
        /// </summary>
        EXPLORER_SEARCH_RESULT24 = 0x24,

        /// <summary>
        /// The explore r_ autoinclusion
        /// </summary>
        EXPLORER_AUTOINCLUSION = 0x25,

        /// <summary>
        /// The explore r_ autoinclusion24
        /// </summary>
        EXPLORER_AUTOINCLUSION24 = 0x26,

        /// <summary>
        /// The wakeu p_ beam
        /// </summary>
        WAKEUP_BEAM = 0x3C,

        /// <summary>
        /// The wakeu p_ bea m_ start
        /// </summary>
        WAKEUP_BEAM_START = 0x3D,

        /// <summary>
        /// The wakeu p_ bea m_ stop
        /// </summary>
        WAKEUP_BEAM_STOP = 0x3E,

        /// <summary>
        /// The wakeu p_ bea m_ lr
        /// </summary>
        WAKEUP_BEAM_LR = 0x3F,
    }

    /// <summary>
    /// Short Header Values with extended ACK request
    /// </summary>
    internal enum HeaderTypesShortEx
    {
        /// <summary>
        /// The bc
        /// </summary>
        BC = 0xA,

        /// <summary>
        /// The b c24
        /// </summary>
        BC24 = 0xC,

        /// <summary>
        /// The bclr
        /// </summary>
        BCLR = 0x48,

        /// <summary>
        /// The sc
        /// </summary>
        SC = 0xD,

        /// <summary>
        /// The s c24
        /// </summary>
        SC24 = 0xF,

        /// <summary>
        /// The sclr
        /// </summary>
        SCLR = 0x46,

        /// <summary>
        /// The mc
        /// </summary>
        MC = 0x10,

        /// <summary>
        /// The m c24
        /// </summary>
        MC24 = 0x12,

        /// <summary>
        /// The ack
        /// </summary>
        Ack = 0x13,

        /// <summary>
        /// The ack24
        /// </summary>
        Ack24 = 0x14,

        /// <summary>
        /// The ack lr
        /// </summary>
        AckLR = 0x47,

        /// <summary>
        /// The r sc
        /// </summary>
        rSC = 0x16,

        /// <summary>
        /// The r s c24
        /// </summary>
        rSC24 = 0x18,

        /// <summary>
        /// The racknowledge
        /// </summary>
        rAck = 0x19,

        /// <summary>
        /// The r ack24
        /// </summary>
        rAck24 = 0x1B,

        /// <summary>
        /// The r err
        /// </summary>
        rErr = 0x1C,

        /// <summary>
        /// The r err24
        /// </summary>
        rErr24 = 0x1E,

        /// <summary>
        /// The flood
        /// </summary>
        Flood = 0x1F,

        /// <summary>
        /// The flood24
        /// </summary>
        Flood24 = 0x20,

        /// <summary>
        /// The e norm
        /// </summary>
        eNorm = 0x21,

        /// <summary>
        /// The e norm24
        /// </summary>
        eNorm24 = 0x22,

        /// <summary>
        /// The e SRCH
        /// </summary>
        eSrch = 0x23,

        /// <summary>
        /// The e SRC h24
        /// </summary>
        eSrch24 = 0x24,

        /// <summary>
        /// The eai nc
        /// </summary>
        eAInc = 0x25,

        /// <summary>
        /// The ea in c24
        /// </summary>
        eAInc24 = 0x26,

        /// <summary>
        /// The wbeam
        /// </summary>
        wbeam = 0x3C,

        /// <summary>
        /// The wb start
        /// </summary>
        wbStart = 0x3D,

        /// <summary>
        /// The wb stop
        /// </summary>
        wbStop = 0x3E,

        /// <summary>
        /// The wbea mlr
        /// </summary>
        wbeamLR = 0x3F,
    }
}
