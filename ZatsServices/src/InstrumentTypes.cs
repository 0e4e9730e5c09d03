/*
 * Lists instrument kinds; Unknown is 0, the default value.
 */
namespace Zats.Services
{
    public enum InstrumentTypes
    {
        Unknown,
        Wstk,
        AttenuatorRudat,
        PsuE364x,
        Dmm7510
    }
}
