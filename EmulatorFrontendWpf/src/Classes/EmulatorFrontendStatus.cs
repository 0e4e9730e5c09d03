using EmulatorFrontendWpf.Manager;
using EmulatorFrontendWpf.Models;
using JsonRPC.Shared.Classes;
using Zats.Services;
using ZWave.Enums;

namespace EmulatorFrontendWpf.Classes
{
    /// <summary>
    /// Application-wide flags, unlike the per-device ones in DeviceDataStatus.
    /// FrontendCallbacks.SetSerialDevices clears SerialDevicesReportWaiting.
    /// </summary>
    public class EmulatorFrontendStatus
    {
        private EmulatorFrontendManager EmulatorFrontendManager => EmulatorFrontendManager.Instance;

        /// <summary>
        /// Flag set while the application is closing.
        /// </summary>
        public bool AppClosing { get; set; } = false;

        /// <summary>
        /// Flag set to indicate a serial devices request, until the serial devices are reported.
        /// </summary>
        public bool SerialDevicesReportWaiting { get; set; } = false;

    }
}
