using System;
using System.Collections.Generic;
using JsonRPC.Shared.Enums;
using Newtonsoft.Json;

namespace JsonRPC.Shared.Models.EmulatedDevice
{
    /// <summary>
    /// One emulated device: its end points with their command classes, and the support data the
    /// command classes point to by DataKey. Sent to the backend and saved as a template file.
    /// </summary>
    public class EmulatedDeviceConfig : EmulatedDeviceConfigVersioning
    {
        public static Version CurrentObjectTypeVersion = new Version(1, 0, 0, 0);

        public EmulatedDeviceConfig()
        {
            ObjectTypeVersion = CurrentObjectTypeVersion;
        }

        /// <summary>
        /// Each value carries its concrete type ("$type"), so it comes back as the subclass it was.
        /// </summary>
        [JsonProperty(ItemTypeNameHandling = TypeNameHandling.Auto)]
        public IDictionary<string, Zats.Services.CommandClassSupportData> CommandClassSupportData { get; set; } = new Dictionary<string, Zats.Services.CommandClassSupportData>();
        public List<EndPointConfig> EndPoints { get; set; } = new List<EndPointConfig>();
        public bool MultiChannelSupport { get; set; }
        public bool Crc16Support { get; set; }
        public bool TransportServiceSupport { get; set; }
        public List<ZWave.Enums.SecuritySchemes> SecuritySchemes { get; set; } = new List<ZWave.Enums.SecuritySchemes>();
        public EmulatorRoleTypes RoleType { get; set; }
    }
}
