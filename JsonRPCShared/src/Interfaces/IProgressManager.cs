namespace JsonRPC.Shared.Interfaces
{
    /// <summary>
    /// Ends the busy progress of a device (or of the whole program) when a call to the other side fails.
    /// </summary>
    public interface IProgressManager
    {
        void DeviceAbort(string serialDevice);
        void GlobalAbort();
    }
}
