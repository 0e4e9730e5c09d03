namespace JsonRPC.Shared.Models.EmulatedDevice
{
    /// <summary>
    /// A command class of an end point; DataKey names its entry in EmulatedDeviceConfig.CommandClassSupportData.
    /// </summary>
    public class CommandClassConfig
    {
        public byte CommandClassId { get; set; }
        public byte Version { get; set; }
        public bool Secure { get; set; }
        public string? DataKey { get; set; }
    }
}
