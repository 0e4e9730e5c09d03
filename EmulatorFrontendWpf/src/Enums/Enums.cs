namespace EmulatorFrontendWpf.Enums
{
    /// <summary>
    /// Where a device template comes from: shipped with the program or saved by the user.
    /// </summary>
    public enum DeviceTemplateType
    {
        Default,
        User
    }

    /// <summary>
    /// The Z-Wave security generations a device model supports.
    /// </summary>
    public enum SecurityVersions
    {
        None,
        S0,
        S2
    }

    /// <summary>
    /// Command class ids the device model treats apart.
    /// </summary>
    public enum ClassId : byte
    {
        Association = 0x85
    }
}
