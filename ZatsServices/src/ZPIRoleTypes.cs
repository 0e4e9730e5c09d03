namespace Zats.Services
{
    /// <summary>
    /// Role types of the Z-Wave Plus Info Report (byte values on the wire).
    /// </summary>
    public enum ZPIRoleTypes : byte
    {
        CentralStaticController = 0x00,
        SlaveAlwaysOn = 0x05
    }

    /// <summary>
    /// Node types of the Z-Wave Plus Info Report (byte values on the wire).
    /// </summary>
    public enum ZPINodeTypes : byte
    {
        Node = 0x00
    }
}
