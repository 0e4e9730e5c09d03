namespace Zats.Services
{
    /// <summary>
    /// The RF regions a Z-Wave module can be set to, by name; the last four are test settings of the transmit power.
    /// </summary>
    public enum RfRegions
    {
        UNKNOWN,
        EU,
        US,
        US_LR,
        US_LR_BACKUP,
        US_LR_END_DEVICE,
        ANZ,
        HK,
        MY,
        IN,
        IL,
        RU,
        CN,
        JP,
        KR,
        NORMAL_TX_POWER_MODE,
        REDUCE_TX_POWER_MODE,
        EXTREME_TX_POWER_MODE,
        PREFERRED_SAW_TX_POWER_MODE
    }
}
