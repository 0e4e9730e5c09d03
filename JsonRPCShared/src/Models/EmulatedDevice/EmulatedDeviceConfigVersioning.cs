using System;

namespace JsonRPC.Shared.Models.EmulatedDevice
{
    /// <summary>
    /// The head of a device template file, read first to decide whether the file must be updated.
    /// </summary>
    public class EmulatedDeviceConfigVersioning
    {
        public string ObjectType { get; set; } = "EmulatedDeviceConfig";
        public Version ObjectTypeVersion { get; set; } = new Version(0, 0, 0, 0);
    }
}
