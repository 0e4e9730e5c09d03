namespace Zats.Services
{
    /// <summary>
    /// Role types of the Z-Wave Plus Info Report (byte values on the wire).
    /// </summary>
    public enum ZPIRoleTypes : byte
    {
        CentralStaticController = 0x00,
        SubStaticController = 0x01,
        PortableController = 0x02,
        PortableReportingController = 0x03,
        SlavePortable = 0x04,
        SlaveAlwaysOn = 0x05,
        SlaveSleepingReporting = 0x06,
        SlaveSleepingListening = 0x07,
        NetworkAwareSlave = 0x08
    }

    /// <summary>
    /// Node types of the Z-Wave Plus Info Report (byte values on the wire).
    /// </summary>
    public enum ZPINodeTypes : byte
    {
        Node = 0x00,
        IpGateway = 0x02
    }
}
