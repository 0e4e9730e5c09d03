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
        ZW050x = 0x05
    }
}
