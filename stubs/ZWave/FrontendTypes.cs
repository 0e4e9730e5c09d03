// Stand-in for the maker's Z-Wave library: the command class ids only the front end names.

namespace ZWave.CommandClasses
{
    public enum ZWaveCmdClassIDs : byte
    {
        ASSOCIATION_GROUP_INFO = 0x59,
        MULTI_CHANNEL_ASSOCIATION = 0x8E
    }
}
