// Stand-in for the maker's Z-Wave library: the transmit options a frame is sent with.
using System;

namespace ZWave.Enums
{
    [Flags]
    public enum TransmitOptions : byte
    {
        None = 0x00,
        Ack = 0x01,
        AutoRoute = 0x04,
        Explore = 0x20
    }
}

namespace ZWave
{
    [Flags]
    public enum TransmitOptions2 : byte
    {
        NONE = 0x00
    }

    [Flags]
    public enum TransmitSecurityOptions : byte
    {
        NONE = 0x00,
        S2_TXOPTION_VERIFY_DELIVERY = 0x01,
        S2_TXOPTION_SINGLECAST_FOLLOWUP = 0x02,
        S2_TXOPTION_FIRST_SINGLECAST_FOLLOWUP = 0x04
    }
}
