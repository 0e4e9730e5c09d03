// Stand-in for the maker's Z-Wave library: the outcome of a connection to a Z-Wave module.
namespace ZWave.Enums
{
    public enum CommunicationStatuses
    {
        Done,
        Failed
    }
}
