namespace Zats.Services
{
    /// <summary>
    /// The Z-Wave chip series of a module.
    /// </summary>
    public enum ChipSeries : byte
    {
        Default = 0,
        ZW020x = 0x02,
        ZW030x = 0x03,
        ZW040x = 0x04,
        ZW050x = 0x05,
        ZW070x = 0x07,
        ZW080x = 0x08
    }
}
