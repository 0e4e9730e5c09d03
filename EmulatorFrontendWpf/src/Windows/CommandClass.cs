namespace EmulatorFrontendWpf.Windows
{
    /// <summary>
    /// Command classes whose selection needs another one (Association, Multi Channel, Anti-Theft).
    /// </summary>
    public enum CommandClass : byte
    {
        AntiTheft = 0x5D,
        MultiChannel = 0x60,
        AntiTheftUnlock = 0x7E,
        Association = 0x85
    }
}
