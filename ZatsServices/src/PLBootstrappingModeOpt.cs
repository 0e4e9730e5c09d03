/*
 * Names the two bootstrapping mode options as int values, Security2 as 0 and SmartStart as 1, so
 * an unset field of this type defaults to Security2.
 */
namespace Zats.Services
{
    public enum PLBootstrappingModeOpt : int
    {
        Security2 = 0x00,
        SmartStart = 0x01,
    }
}
