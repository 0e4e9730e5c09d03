namespace Zats.Services
{
    /// <summary>
    /// Mode values 0x01 to 0x07 are exclusive; the option values 0x20, 0x40 and 0x80 are flags
    /// OR-ed onto a mode, e.g. NodeAny | NodeOptionNetworkWide is 0x41.
    /// </summary>
    public enum Modes
    {
        None = 0,
        NodeAny = 0x01,
        NodeAnyS2 = 0x07,
        NodeController = 0x02,
        NodeSlave = 0x03,
        NodeExisting = 0x04,
        NodeStop = 0x05,
        NodeStopFailed = 0x06,

        // ADD_NODE_OPTION_LONG_RANGE - Identifies the add node as long range
        NodeOptionLongRange = 0x20,
        // ADD_NODE_OPTION_NETWORK_WIDE - Identifies the add node as NWI/NWE
        NodeOptionNetworkWide = 0x40,
        // ADD_NODE_OPTION_HIGH_POWER - Identifies the ZIP Gateway use max RF Power for the inclusion frame
        NodeOptionHighPower = 0x80
    }
}
