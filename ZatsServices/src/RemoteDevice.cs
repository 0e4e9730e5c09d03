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
        /// The required device's libraries; only the first entry is sent on connect.
        /// </summary>
        public Libraries[] Libraries { get; set; }
    }
}
