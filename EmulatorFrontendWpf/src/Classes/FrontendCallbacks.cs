/*
 * Receives callbacks from the JSON-RPC frontend and routes them into the singleton
 * EmulatorFrontendManager. Serial device lists go to the manager directly. Per-device results are
 * matched by serial device name to an open DeviceDataModel, and are dropped when no model is open
 * for that device. The completion callbacks clear the matching waiting flag only after the result
 * has been stored, so a reader that sees the flag cleared also finds the result.
 */
using EmulatorFrontendWpf.Manager;
using JsonRPC.Frontend.Interfaces;
using JsonRPC.Shared.Classes;
using System.Collections.Generic;
using Zats.Services;
using ZWave.Enums;

namespace EmulatorFrontendWpf.Classes
{
    public class FrontendCallbacks : IFrontendCallbacks
    {
        public void SetSerialDevices(List<SerialDevice> serialDevices)
        {
            // Each SerialDevice is wrapped in a SerialDeviceEx before it is handed over, and the
            // waiting flag is cleared only after that.
            EmulatorFrontendManager.Instance.UpdateSerialDevices(serialDevices.ConvertAll(i => new Models.SerialDeviceEx(i)));

            EmulatorFrontendManager.Instance.Status.SerialDevicesReportWaiting = false;
        }

        public void EmulatedDeviceConfigureDone(CommunicationStatuses result, string serialDevice)
        {
            Models.DeviceDataModel deviceDataModel = EmulatorFrontendManager.Instance.GetOpenDeviceDataModel(serialDevice);
            if (deviceDataModel != null)
            {
                // Connecting is cleared for every result, but Connected is set only on Done. For
                // any other status, Connected keeps its previous value.
                deviceDataModel.Connecting = false;
                if (result == CommunicationStatuses.Done)
                {
                    deviceDataModel.Connected = true;
                }
                deviceDataModel.Manager.EmulatedDeviceConfigureResult = result;
                deviceDataModel.Manager.Status.EmulatedDeviceConfigureWaiting = false;
            }
        }

        public void LearnModeDone(ZWave.ActionStates learnModeResult, string serialDevice)
        {
            Models.DeviceDataModel deviceDataModel = EmulatorFrontendManager.Instance.GetOpenDeviceDataModel(serialDevice);
            if (deviceDataModel != null)
            {
                deviceDataModel.Manager.LearnModeResult = learnModeResult;
                deviceDataModel.Manager.Status.LearnModeWaiting = false;
            }
        }

        public void DeviceDataUpdate(string serialDevice, byte endPointId, CommandClassSupportData commandClassSupportData)
        {
            Models.DeviceDataModel deviceDataModel = EmulatorFrontendManager.Instance.GetOpenDeviceDataModel(serialDevice);
            if (deviceDataModel != null)
            {
                deviceDataModel.UpdateCommandClassData(endPointId, commandClassSupportData);
            }
        }
    }
}
