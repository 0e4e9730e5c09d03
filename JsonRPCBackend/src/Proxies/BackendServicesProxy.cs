/*
 * Sends backend-to-frontend JSON-RPC requests over a client handed in at construction. Each method
 * names the frontend method, packs its arguments into one anonymous object and sends it. It logs
 * at Debug before the send and at Verbose after it. Callers in the backend build a fresh proxy
 * around WSClients.Client() for every call rather than keeping one.
 */
using AustinHarris.JsonRpc;
using JsonRPC.Backend.Utils;
using JsonRPC.Shared.Classes;
using JsonRPC.Shared.Clients;
using JsonRPC.Shared.Static;
using JsonRPC.Shared.Utils;
using System.Collections.Generic;
using Zats.Services;
using ZWave;
using ZWave.Enums;
using static JsonRPC.Shared.Models.Log.Config;
using LogLevel = JsonRPC.Shared.Models.Log.Config.LogLevel;

namespace JsonRPC.Backend.Proxies;

public class BackendServicesProxy
{
    /// <summary>
    /// Used for every request; this class never replaces or disposes it.
    /// </summary>
    private readonly JsonRpcClient _client;

    public BackendServicesProxy(Shared.Clients.JsonRpcClient client)
    {
        _client = client;
    }

    public void SerialDeviceListReport(List<SerialDevice> serialDevices)
    {
        string method = "serialDeviceListReport";
        ConsoleLogger.Instance.Debug($"SerialDeviceListReport");
        // All arguments go in one anonymous object, and the property names chosen here are the
        // parameter names CreateRequest receives.
        JsonRequest request = _client.CreateRequest(method, new { SerialDevices = serialDevices });
        // Uses the non-generic SendRequest, unlike DialogServicesProxy, which names a result type.
        _client.SendRequest(request);
        ConsoleLogger.Instance.Verbose($"...done");
    }

    public void EmulatedDeviceConfigureDone(CommunicationStatuses result, string serialDevice)
    {
        string method = "emulatedDeviceConfigureDone";
        ConsoleLogger.Instance.Debug("EmulatedDeviceConfigureDone");
        JsonRequest request = _client.CreateRequest(method, new { Result = result, SerialDevice = serialDevice });
        _client.SendRequest(request);
        ConsoleLogger.Instance.Verbose($"...done");
    }

    public void DeviceDataUpdate(string serialDevice, byte endPointId, CommandClassSupportData commandClassSupportData)
    {
        string method = "deviceDataUpdate";
        ConsoleLogger.Instance.Debug($"DeviceDataUpdate");
        // Endpoint id and support data are forwarded as given; BackendCallbacks takes them from
        // the CommandClassSupport instance that changed.
        JsonRequest request = _client.CreateRequest(method, new { SerialDevice = serialDevice, EndPointId = endPointId, CommandClassSupportData = commandClassSupportData });
        _client.SendRequest(request);
        ConsoleLogger.Instance.Verbose($"...done");
    }

    public void LearnModeDone(ActionStates learnModeResult, string serialDevice)
    {
        string method = "learnModeDone";
        ConsoleLogger.Instance.Debug($"LearnModeDone");
        JsonRequest request = _client.CreateRequest(method, new { LearnModeResult = learnModeResult, SerialDevice = serialDevice });
        _client.SendRequest(request);
        ConsoleLogger.Instance.Verbose($"...done");
    }
    public void SendLogToFrontend(LogLevel level, string output)
    {
        string method = "sendLogToFrontend";
        ConsoleLogger.Instance.Debug($"SendLogToFrontend");
        // Reached through LogSender when the emulator layer forwards a log line to the frontend.
        JsonRequest request = _client.CreateRequest(method, new { LogLevel = level, Output = output });
        _client.SendRequest(request);
        ConsoleLogger.Instance.Verbose($"...done");
    }
}
