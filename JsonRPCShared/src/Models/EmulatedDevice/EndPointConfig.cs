using System.Collections.Generic;

namespace JsonRPC.Shared.Models.EmulatedDevice
{
    /// <summary>
    /// One end point (0 is the root device): its device classes and the command classes it supports.
    /// </summary>
    public class EndPointConfig
    {
        public EndPointConfig()
        {
        }

        /// <summary>
        /// The list is stored as given, not copied; passing null replaces the empty default.
        /// </summary>
        public EndPointConfig(byte endPointId, byte genericDeviceClass, byte specificDeviceClass, byte zWavePlusVersion, bool dynamic, bool supervisionSupport, List<CommandClassConfig> commandClassConfigs)
        {
            EndPointId = endPointId;
            GenericDeviceClass = genericDeviceClass;
            SpecificDeviceClass = specificDeviceClass;
            ZWavePlusVersion = zWavePlusVersion;
            Dynamic = dynamic;
            SupervisionSupport = supervisionSupport;
            CommandClassConfigs = commandClassConfigs;
        }

        public byte EndPointId { get; set; }
        public byte GenericDeviceClass { get; set; }
        public byte SpecificDeviceClass { get; set; }
        public byte ZWavePlusVersion { get; set; }
        public bool Dynamic { get; set; }
        public bool SupervisionSupport { get; set; }
        /// <summary>
        /// Starts empty, so a config built without arguments has no command classes instead of
        /// null.
        /// </summary>
        public List<CommandClassConfig> CommandClassConfigs { get; set; } = new List<CommandClassConfig>();
    }
}
