using ZWave.Enums;

namespace Zats.Services
{
    public class RemoteDevice
    {
        /// <summary>
        /// Host that will receive calls for this device.
        /// </summary>
        public string HostAddress { get; set; }

        public int DeviceId { get; set; }

        /// <summary>
        /// Holds the host's full supported list, not the device's own list; only the first entry is
        /// sent on connect.
        /// </summary>
        public Libraries[] Libraries { get; set; }
    }
}
