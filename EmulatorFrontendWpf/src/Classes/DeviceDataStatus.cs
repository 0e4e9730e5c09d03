using Zats.Services;

namespace EmulatorFrontendWpf.Classes
{
    /// <summary>
    /// Per-device wait flags. FrontendCallbacks clears each one when the matching backend callback
    /// arrives.
    /// </summary>
    public class DeviceDataStatus
    {
        /// <summary>
        /// Flag set to indicate a start learn mode request, until ActionStateResult received.
        /// </summary>
        public bool LearnModeWaiting { get; set; } = false;

        /// <summary>
        /// Flag set to indicate a emulated device configure request, until ConfigureDoneResult received.
        /// </summary>
        public bool EmulatedDeviceConfigureWaiting { get; set; } = false;
    }
}
