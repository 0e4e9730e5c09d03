// Stand-in for the maker's Z-Wave library: the state an operation on a Z-Wave module ends in.
namespace ZWave
{
    public enum ActionStates
    {
        None,
        Running,
        Completed,
        Failed,
        Expired,
        Cancelled
    }
}
