// Stand-in for the maker's Z-Wave library: which module chips a serial port search accepts.
namespace ZWave.Enums
{
    public enum ChipTypes
    {
        AllChips
    }
}
