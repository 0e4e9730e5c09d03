using System.Collections.Generic;
using AustinHarris.JsonRpc;
using JsonRPC.Shared.Classes;
using JsonRPC.Shared.Clients;
using JsonRPC.Shared.Models.EmulatedDevice;
using JsonRPC.Shared.Models.Task;
using JsonRPC.Shared.Utils;
using Zats.Services;
using ZWave;
using ZWave.Enums;

namespace JsonRPC.Frontend.Proxies;

/// <summary>
/// Client-side wrappers for the calls the front end makes to the backend. Anonymous object property
/// names are the backend handlers' parameter names. A call that returns a result also returns its
/// task, which is never null: a failed call's task is in state Error.
/// </summary>
public class FrontendServicesProxy
{
    private readonly JsonRpcClient _client;

    public FrontendServicesProxy(JsonRpcClient client)
    {
        _client = client;
    }

    public void SerialDeviceListGet() => Send<object>("serialDeviceListGet", null);

    public void SerialDeviceListAbort() => Send<object>("serialDeviceListAbort", null);

    public (RpcTask, CommunicationStatuses) SerialDeviceDisconnect(string serialDevice) =>
        Send<CommunicationStatuses>("serialDeviceDisconnect", new { serialDevice });

    public void EmulatedDeviceConfigure(string serialDevice, string rfRegion, EmulatedDeviceConfig deviceConfig) =>
        Send<object>("emulatedDeviceConfigure", new { serialDevice, rfRegion, deviceConfig });

    public void EmulatedDeviceConfigureAbort(string serialDevice) => Send<object>("emulatedDeviceConfigureAbort", new { serialDevice });

    public void EmulatedDeviceUpdate(string serialDevice, byte commandClassId, Dictionary<byte, CommandClassSupportData> updatedSupportData) =>
        Send<object>("emulatedDeviceUpdate", new { serialDevice, commandClassId, updatedSupportData });

    public (RpcTask, ActionStates) DeviceResetLocally(string serialDevice) => Send<ActionStates>("deviceResetLocally", new { serialDevice });

    /// <summary>
    /// The DSK, or null when learn mode did not start.
    /// </summary>
    public (RpcTask, string) LearnModeStart(string serialDevice) => Send<string>("learnModeStart", new { serialDevice });

    public void LearnModeAbort(string serialDevice) => Send<object>("learnModeAbort", new { serialDevice });

    public (RpcTask, TransmitStatuses) SendNodeInfo(string serialDevice) => Send<TransmitStatuses>("sendNodeInfo", new { serialDevice });

    public (RpcTask, NetworkIds) GetNetworkIds(string serialDevice) => Send<NetworkIds>("getNetworkIds", new { serialDevice });

    public void SetBackendOptions(BackendOptions backendOption) => Send<object>("setBackendOptions", new { backendOption });

    public void ShutdownBackend() => Send<object>("shutdownBackend", null);

    private (RpcTask, T) Send<T>(string method, object parameters)
    {
        JsonRequest request = _client.CreateRequest(method, parameters);
        T result = _client.SendRequest<T>(request);
        return (RpcTaskList.Instance.GetRpcTaskByMessageId((int)request.Id), result);
    }
}
