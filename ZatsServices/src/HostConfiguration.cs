/*
 * Holds one appliance host's address, its remaining device capacity and its parsed libraries.
 */
using ZWave.Enums;

namespace Zats.Services
{
    public class HostConfiguration
    {
        public string HostAddress { get; set; }
        public int ConnectedDevicesCount { get; set; }
        public Libraries[] SupportedLibraries { get; set; }
    }
}
