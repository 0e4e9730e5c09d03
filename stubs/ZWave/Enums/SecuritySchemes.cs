// Stand-in for the maker's Z-Wave library: the security schemes a frame can be sent or received with.
namespace ZWave.Enums
{
    public enum SecuritySchemes : byte
    {
        NONE = 0,
        S0,
        S2_UNAUTHENTICATED,
        S2_AUTHENTICATED,
        S2_ACCESS,
        S2_TEMP
    }
}
