/*
 * Exposes the backend's JSON-RPC methods to the frontend and routes each one to the EmulatorUtils
 * singleton. Quick operations return their result directly. Device detection, emulated device
 * configuration and learn mode instead start a background Task and return at once; the outcome is
 * pushed to the frontend later through BackendServicesProxy. Those jobs watch the cancellation
 * token of the RpcTask that RpcTaskList gives for the method. The detection and configuration jobs
 * raise the shared static Abort flag when they see cancellation, and the matching abort methods
 * poll that flag and then clear it.
 */
using AustinHarris.JsonRpc;
using JsonRPC.Backend.Proxies;
using JsonRPC.Shared.Classes;
using JsonRPC.Shared.Connections;
using JsonRPC.Shared.Models.EmulatedDevice;
using JsonRPC.Shared.Models.Task;
using JsonRPC.Shared.Utils;
using System.Collections.Generic;
using System.Reflection;
using Zats.Services;
using ZWave;
using ZWave.Enums;
using ZWave.Layers.World;

namespace JsonRPC.Backend.Services;

public class BackendServices : JsonRpcService
{
    /// <summary>
    /// One flag shared by every request and device. Detection or configuration work sets it once it
    /// sees cancellation, and WaitForAbortDone clears it.
    /// </summary>
    private static bool Abort;

    [JsonRpcMethod("serialDeviceListGet")]
    public void SerialDeviceListGet()
    {
        // Reads the name from this method's own JsonRpcMethod attribute, so the log text and the
        // RpcTaskList lookup use the same name the frontend calls, here 'serialDeviceListGet'.
        string? rpcMethod = MethodInfo.GetCurrentMethod().GetCustomAttribute<JsonRpcMethodAttribute>().JsonMethodName;
        RpcTask rpcTask = RpcTaskList.Instance.GetActiveRpcTaskByMethod(rpcMethod);
        ConsoleLogger.Instance.Debug($"Received request '{rpcMethod}'");
        // Not awaited: the RPC returns as soon as the job starts, and the device list reaches the
        // frontend later as a serialDeviceListReport request.
        SerialDeviceListGetResponse(rpcTask);
    }

    private static async Task SerialDeviceListGetResponse(Shared.Models.Task.RpcTask task)
    {
        CancellationToken cancelToken = task.CancelSource.Token;
        await Task.Run(() =>
        {
            List<SerialDevice> serialDevices = EmulatorTest.Utils.SerialDeviceDetector.Instance.Detect(false, true, false, ChipTypes.AllChips, cancelToken, true);
            // On cancellation the flag is raised so a waiting serialDeviceListAbort can return.
            // The report below is still sent with whatever list the detector returned.
            if (cancelToken.IsCancellationRequested)
            {
                Abort = true;
            }
            BackendServicesProxy services = new BackendServicesProxy(WSClients.Client());
            services.SerialDeviceListReport(serialDevices);
        });
    }

    [JsonRpcMethod("serialDeviceListAbort")]
    public void SerialDeviceListAbort()
    {
        string? rpcMethod = MethodInfo.GetCurrentMethod().GetCustomAttribute<JsonRpcMethodAttribute>().JsonMethodName;

        ConsoleLogger.Instance.Debug($"Received request '{rpcMethod}'");
        WaitForAbortDone();
    }

    [JsonRpcMethod("serialDeviceDisconnect")]
    public CommunicationStatuses SerialDeviceDisconnect(string serialDevice)
    {
        string? rpcMethod = MethodInfo.GetCurrentMethod().GetCustomAttribute<JsonRpcMethodAttribute>().JsonMethodName;

        ConsoleLogger.Instance.Debug($"Received request '{rpcMethod}'");
        // Synchronous: the CommunicationStatuses value from EmulatorUtils is returned as the RPC
        // result.
        return EmulatorBase.Utils.EmulatorUtils.Instance.Disconnect(serialDevice);
    }

    [JsonRpcMethod("emulatedDeviceConfigure")]
    public void EmulatedDeviceConfigure(string serialDevice, string rfRegion, EmulatedDeviceConfig deviceConfig)
    {
        string? rpcMethod = MethodInfo.GetCurrentMethod().GetCustomAttribute<JsonRpcMethodAttribute>().JsonMethodName;
        // Looked up with the serial device as well as the method name, unlike the detection
        // lookup.
        RpcTask rpcTask = RpcTaskList.Instance.GetActiveRpcTaskByMethod(rpcMethod, serialDevice);
        ConsoleLogger.Instance.Debug($"Received request '{rpcMethod}'");
        // Returns without awaiting. The frontend learns the outcome from
        // emulatedDeviceConfigureDone, or gets no notice if the job is cancelled.
        EmulatedDeviceConfigureResponse(rpcTask, deviceConfig, serialDevice, rfRegion);
    }

    private static async Task EmulatedDeviceConfigureResponse(Shared.Models.Task.RpcTask task, EmulatedDeviceConfig deviceConfig, string serialDevice, string rfRegion)
    {
        CancellationToken token = task.CancelSource.Token;
        await Task.Run(() =>
        {
            // Connect runs first. If it does not report Done, its status is sent back unchanged,
            // and region and configuration are skipped.
            CommunicationStatuses result = EmulatorBase.Utils.EmulatorUtils.Instance.Connect(serialDevice);
            // Cancellation is checked after connecting and again after configuring. In both cases
            // the device is disconnected, Abort is raised and no Done notice is sent.
            if (token.IsCancellationRequested)
            {
                EmulatorBase.Utils.EmulatorUtils.Instance.Disconnect(serialDevice);
                Abort = true;
                return;
            }
            if (result == CommunicationStatuses.Done)
            {
                EmulatorBase.Utils.EmulatorUtils.Instance.SetRfRegion(serialDevice, rfRegion);
                // The region is set before configuration. The configuration's boolean becomes Done
                // (true) or Failed (false).
                result = EmulatorBase.Utils.EmulatorUtils.Instance.ConfigureEmulatedDevice(serialDevice, deviceConfig) ? CommunicationStatuses.Done : CommunicationStatuses.Failed;
            }
            if (token.IsCancellationRequested)
            {
                EmulatorBase.Utils.EmulatorUtils.Instance.Disconnect(serialDevice);
                Abort = true;
                return;
            }
            BackendServicesProxy services = new BackendServicesProxy(WSClients.Client());
            services.EmulatedDeviceConfigureDone(result, serialDevice);
        });
    }

    [JsonRpcMethod("emulatedDeviceConfigureAbort")]
    public void EmulatedDeviceConfigureAbort(string serialDevice)
    {
        string? rpcMethod = MethodInfo.GetCurrentMethod().GetCustomAttribute<JsonRpcMethodAttribute>().JsonMethodName;

        ConsoleLogger.Instance.Debug($"Received request '{rpcMethod}'");
        // Shares WaitForAbortDone with serialDeviceListAbort, so it returns on whichever job
        // raised Abort.
        WaitForAbortDone();
    }

    private void WaitForAbortDone()
    {
        // Polls every 100 ms for at most 100 rounds, about ten seconds. The post-decrement lets
        // the checks with counts 100 down to 1 pass, and then 0 > 0 fails. If Abort is already
        // set, the wait returns at once.
        int timeout = 100;
        while (!Abort && timeout-- > 0)
        {
            Thread.Sleep(100);
        }
        // Cleared on both outcomes, flag seen or timeout, so the next abort starts from false.
        Abort = false;
    }

    [JsonRpcMethod("emulatedDeviceUpdate")]
    public void EmulatedDeviceUpdate(string serialDevice, byte commandClassId, Dictionary<byte, CommandClassSupportData> updatedSupportData)
    {
        string? rpcMethod = MethodInfo.GetCurrentMethod().GetCustomAttribute<JsonRpcMethodAttribute>().JsonMethodName;
        RpcTask task = RpcTaskList.Instance.GetActiveRpcTaskByMethod(rpcMethod, serialDevice);
        ConsoleLogger.Instance.Debug($"Received request '{rpcMethod}'");
        // Applies the frontend's support data changes synchronously and returns nothing.
        EmulatorBase.Utils.EmulatorUtils.Instance.EmulatedDeviceUpdate(serialDevice, commandClassId, updatedSupportData);
    }

    [JsonRpcMethod("deviceResetLocally")]
    public ActionStates DeviceResetLocally(string serialDevice)
    {
        string? rpcMethod = MethodInfo.GetCurrentMethod().GetCustomAttribute<JsonRpcMethodAttribute>().JsonMethodName;

        ConsoleLogger.Instance.Debug($"Received request '{rpcMethod}'");
        return EmulatorBase.Utils.EmulatorUtils.Instance.DeviceResetLocally(serialDevice);
    }

    [JsonRpcMethod("learnModeStart")]
    public string? LearnModeStart(string serialDevice)
    {
        string? rpcMethod = MethodInfo.GetCurrentMethod().GetCustomAttribute<JsonRpcMethodAttribute>().JsonMethodName;
        RpcTask? rpcTask = RpcTaskList.Instance.GetActiveRpcTaskByMethod(rpcMethod, serialDevice);
        ConsoleLogger.Instance.Debug($"Received request '{rpcMethod}'");
        // The DSK string is the RPC's return value; null means learn mode is not started and the
        // caller gets null.
        string? result = EmulatorBase.Utils.EmulatorUtils.Instance.GetDsk(serialDevice);
        if (result != null)
        {
            // Started without awaiting, so this RPC returns the DSK without waiting for learn mode
            // to finish.
            LearnModeStartResponse(rpcTask, serialDevice);
        }
        return result;
    }

    private static async Task LearnModeStartResponse(Shared.Models.Task.RpcTask task, string serialDevice)
    {
        CancellationToken token = task.CancelSource.Token;
        await Task.Run(() =>
        {
            ActionStates result = EmulatorBase.Utils.EmulatorUtils.Instance.LearnModeStart(serialDevice);
            // A cancelled learn mode sends no learnModeDone and, unlike the other jobs, leaves
            // Abort untouched.
            if (!token.IsCancellationRequested)
            {
                BackendServicesProxy services = new BackendServicesProxy(WSClients.Client());
                services.LearnModeDone(result, serialDevice);
            }
        });
    }

    [JsonRpcMethod("learnModeAbort")]
    public void LearnModeAbort(string serialDevice)
    {
        string? rpcMethod = MethodInfo.GetCurrentMethod().GetCustomAttribute<JsonRpcMethodAttribute>().JsonMethodName;
        ConsoleLogger.Instance.Debug($"Received request '{rpcMethod}'");
        // Calls into EmulatorUtils directly instead of waiting on Abort, as the other abort
        // methods do.
        EmulatorBase.Utils.EmulatorUtils.Instance.LearnModeAbort(serialDevice);
    }

    [JsonRpcMethod("sendNodeInfo")]
    public TransmitStatuses SendNodeInfo(string serialDevice)
    {
        string? rpcMethod = MethodInfo.GetCurrentMethod().GetCustomAttribute<JsonRpcMethodAttribute>().JsonMethodName;
        ConsoleLogger.Instance.Debug($"Received request '{rpcMethod}'");
        // Synchronous pass-through: the EmulatorUtils result is the RPC result, as in
        // getNetworkIds below.
        return EmulatorBase.Utils.EmulatorUtils.Instance.SendNodeInfo(serialDevice);
    }

    [JsonRpcMethod("getNetworkIds")]
    public NetworkIds GetNetworkIds(string serialDevice)
    {
        string? rpcMethod = MethodInfo.GetCurrentMethod().GetCustomAttribute<JsonRpcMethodAttribute>().JsonMethodName;
        ConsoleLogger.Instance.Debug($"Received request '{rpcMethod}'");
        return EmulatorBase.Utils.EmulatorUtils.Instance.GetNetworkIds(serialDevice);
    }

    [JsonRpcMethod("setBackendOptions")]
    public void SetBackendOptions(BackendOptions backendOption)
    {
        string? rpcMethod = MethodInfo.GetCurrentMethod().GetCustomAttribute<JsonRpcMethodAttribute>().JsonMethodName;
        RpcTask? rpcTask = RpcTaskList.Instance.GetActiveRpcTaskByMethod(rpcMethod);
        ConsoleLogger.Instance.Debug($"Received request '{rpcMethod}'");
        EmulatorBase.Utils.EmulatorUtils.Instance.SetBackendOptions(backendOption);
    }

    [JsonRpcMethod("shutdownBackend")]
    public void ShutdownBackend()
    {
        string? rpcMethod = MethodInfo.GetCurrentMethod().GetCustomAttribute<JsonRpcMethodAttribute>().JsonMethodName;
        RpcTask? rpcTask = RpcTaskList.Instance.GetActiveRpcTaskByMethod(rpcMethod);
        ConsoleLogger.Instance.Debug($"Received request '{rpcMethod}'");
        EmulatorBase.Utils.EmulatorUtils.Instance.Shutdown();
    }
}
