/*
 * Reads a host's JSON device reply, mapping the camelCase fields connectedDevicesCount and
 * supportedLibraries.
 */
using System.Runtime.Serialization;

namespace Zats.Services
{
    [DataContract]
    public class InitResponseData
    {
        [DataMember(Name = "connectedDevicesCount")]
        public int ConnectedDevicesCount { get; set; }

        [DataMember(Name = "supportedLibraries")]
        public string[] SupportedLibraries { get; set; }
    }
}
