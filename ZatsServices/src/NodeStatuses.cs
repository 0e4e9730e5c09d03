namespace Zats.Services
{
    /// <summary>
    /// Done is 0x06 and Failed is 0x07; both are final states.
    /// </summary>
    public enum NodeStatuses
    {
        Unknown = 0,
        LearnReady = 0x01,                // node ready to be added/removed
        NodeFound = 0x02,
        AddingRemovingSlave = 0x03,
        AddingRemovingController = 0x04,
        ProtocolDone = 0x05,
        Done = 0x06,
        Failed = 0x07             // The add/remove failed.
    }
}
