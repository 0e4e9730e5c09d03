/*
 * IProgressManager given to RpcTaskList; both abort hooks return without doing anything.
 */
using JsonRPC.Shared.Interfaces;
using JsonRPC.Shared.Utils;

namespace JsonRPC.Backend.Utils;

public class ProgressManager : IProgressManager
{
    public void DeviceAbort(string serialDevice)
    {
    }

    public void GlobalAbort()
    {
    }
}
