/*
 * Implemented by the front end and passed to FrontendServices, whose handlers hand each backend
 * report to one of these methods unchanged, with the serial device string naming the device.
 */
using System.Collections.Generic;
using JsonRPC.Shared.Classes;
using Zats.Services;
using ZWave.Enums;

namespace JsonRPC.Frontend.Interfaces
{
    /// <summary>
    /// What the front end does with the backend's reports.
    /// </summary>
    public interface IFrontendCallbacks
    {
        void SetSerialDevices(List<SerialDevice> serialDevices);
        void EmulatedDeviceConfigureDone(CommunicationStatuses result, string serialDevice);
        void LearnModeDone(ZWave.ActionStates learnModeResult, string serialDevice);
        void DeviceDataUpdate(string serialDevice, byte endPointId, CommandClassSupportData commandClassSupportData);
    }
}
