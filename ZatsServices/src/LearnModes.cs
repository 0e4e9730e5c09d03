/*
 * Numbers learn modes 0 to 4, with NetworkMask alone at 0x80.
 */
namespace Zats.Services
{
    public enum LearnModes
    {
        LearnModeDisable = 0,
        LearnModeClassic,
        LearnModeNWI,
        LearnModeNWE,
        LearnModeSmartStart,
        LearnModeNetworkMask = 0x80
    }
}
