/*
 * Receives the JSON-RPC calls the backend makes to the front end. Device reports are forwarded
 * unchanged to the IFrontendCallbacks given at construction; log lines, dialog lines and answer
 * strings are written to ConsoleLogger and never reach the callbacks.
 */
using System.Collections.Generic;
using AustinHarris.JsonRpc;
using JsonRPC.Frontend.Interfaces;
using JsonRPC.Shared.Classes;
using JsonRPC.Shared.Models.Dialog;
using JsonRPC.Shared.Utils;
using Zats.Services;
using ZWave;
using ZWave.Enums;

namespace JsonRPC.Frontend.Services;

/// <summary>
/// The front end's handlers for the calls the backend makes; the device reports go to the callbacks,
/// log and dialog lines to the front end's log.
/// </summary>
public class FrontendServices : JsonRpcService
{
    private readonly IFrontendCallbacks _callbacks;

    public FrontendServices(IFrontendCallbacks callbacks)
    {
        _callbacks = callbacks;
    }

    /// <summary>
    /// Each attribute string is the method name the backend calls on the wire, and the parameter
    /// names must match the names the backend sends.
    /// </summary>
    [JsonRpcMethod("serialDeviceListReport")]
    public void SerialDeviceListReport(List<SerialDevice> serialDevices) => _callbacks.SetSerialDevices(serialDevices);

    [JsonRpcMethod("emulatedDeviceConfigureDone")]
    public void EmulatedDeviceConfigureDone(CommunicationStatuses result, string serialDevice) => _callbacks.EmulatedDeviceConfigureDone(result, serialDevice);

    [JsonRpcMethod("deviceDataUpdate")]
    public void DeviceDataUpdate(string serialDevice, byte endPointId, CommandClassSupportData commandClassSupportData) =>
        _callbacks.DeviceDataUpdate(serialDevice, endPointId, commandClassSupportData);

    [JsonRpcMethod("learnModeDone")]
    public void LearnModeDone(ActionStates learnModeResult, string serialDevice) => _callbacks.LearnModeDone(learnModeResult, serialDevice);

    /// <summary>
    /// Uses the log level the backend chose, unlike the dialog handlers below, which use fixed
    /// levels.
    /// </summary>
    [JsonRpcMethod("sendLogToFrontend")]
    public void SendLogToFrontend(Shared.Models.Log.Config.LogLevel logLevel, string output) => ConsoleLogger.Instance.WriteLog(logLevel, output);

    [JsonRpcMethod("receiveDialogLine")]
    public void ReceiveDialogLine(Line line) => ConsoleLogger.Instance.Output($"{line}");

    /// <summary>
    /// Writes only a debug line; nothing else is done when the dialog ends.
    /// </summary>
    [JsonRpcMethod("receiveDialogCompleted")]
    public void ReceiveDialogCompleted() => ConsoleLogger.Instance.Debug("Received last dialog line!");

    [JsonRpcMethod("receiveUltimateAnswer")]
    public void ReceiveUltimateAnswer(string answer) => ConsoleLogger.Instance.Output(answer);
}
