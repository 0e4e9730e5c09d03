/*
 * Forwards firmware update meta data support requests to a DeviceManager and returns an empty
 * BasicResult.Void for each call, whatever the manager did.
 */
using System;
using ZWave;
using ZWave.Enums;

namespace Zats.Services
{
    public class FirmwareUpdateMD : IFirmwareUpdateMD
    {
        private DeviceManager DeviceManager { get; set; }

        public ZWave.Enums.TransmitOptions TX_OPTIONS = ZWave.Enums.TransmitOptions.Ack | ZWave.Enums.TransmitOptions.AutoRoute | ZWave.Enums.TransmitOptions.Explore;

        public FirmwareUpdateMD(DeviceManager deviceManager)
        {
            this.DeviceManager = deviceManager;
        }

        /// <summary>
        /// Disabling cancels the given token on the controller's device; the result does not report
        /// whether that cancel succeeded.
        /// </summary>
        public BasicResult.Void DisableSupport(Alias controllerNumber, ActionToken token)
        {
            this.DeviceManager.GetDevice(controllerNumber).Cancel(token);

            return new BasicResult.Void();
        }

        public BasicResult.Void EnableSupport(params Alias[] controlles)
        {
            this.DeviceManager.EnableFirmwareUpdateMD(controlles);

            return new BasicResult.Void();
        }
        /// <summary>
        /// Passing a version sends the call to a different DeviceManager method than the overload
        /// without one.
        /// </summary>
        public BasicResult.Void EnableSupport(byte version, params Alias[] controlles)
        {
            this.DeviceManager.EnableFirmwareUpdateSupport(controlles, version);

            return new BasicResult.Void();
        }
    }
}
