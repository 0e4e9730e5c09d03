namespace Zats.Services
{
    /// <summary>
    /// A profile of the test definitions (ZatsDefinition.Profiles).
    /// </summary>
    [System.Serializable]
    public class Profile
    {
    }

    /// <summary>
    /// The bootloader image of a chip and the key files it is signed and encrypted with.
    /// </summary>
    public class BootloaderPath
    {
        public string Bootloader { get; set; }
        public string EncryptKey { get; set; }
        public string SignKey { get; set; }
    }

    /// <summary>
    /// The inclusion state of a provisioning list entry (Provisioning List command class).
    /// </summary>
    public enum PreKittingState
    {
        Pending = 0x00,
        Passive = 0x02,
        Ignored = 0x03
    }

    /// <summary>
    /// The metadata types of a provisioning list entry (Provisioning List command class).
    /// </summary>
    public enum ProvisioningItemExtensionTypes
    {
        ProductType = 0x00,
        ProductId = 0x01,
        MaxInclusionRequestInterval = 0x02,
        UUID16 = 0x03,
        SupportedProtocols = 0x04,
        Name = 0x32,
        Location = 0x33,
        SmartStartInclusionSetting = 0x34,
        AdvancedJoining = 0x35,
        BootstrappingMode = 0x36,
        NetworkStatus = 0x37
    }

    /// <summary>
    /// The RF regions a test names; RfRegionsExtensions converts them to and from the Z-Wave library's regions.
    /// </summary>
    public enum RfRegions
    {
        UNKNOWN,
        EU,
        US,
        US_LR,
        US_LR_BACKUP,
        US_LR_END_DEVICE,
        ANZ,
        HK,
        MY,
        IN,
        IL,
        RU,
        CN,
        JP,
        KR,
        NORMAL_TX_POWER_MODE,
        REDUCE_TX_POWER_MODE,
        EXTREME_TX_POWER_MODE,
        PREFERRED_SAW_TX_POWER_MODE
    }

    /// <summary>
    /// A packet a Z/IP gateway answered with.
    /// </summary>
    public class ReciveDataPacket
    {
    }
}

namespace Zats.Services.Configuration
{
    /// <summary>
    /// The configuration a device is set up with.
    /// </summary>
    public class ConfigurationItem
    {
    }
}

namespace Zats.Services.Constants
{
    /// <summary>
    /// The commands of a chip's programming interface (the byte after 0xEF 0x00).
    /// </summary>
    public enum ProgrammerCommandTypes : byte
    {
        GetSoftwareVersion = 0x01,
        ProgEnable = 0x02,
        ProgDisable = 0x03,
        ReadSignatureByte = 0x04,
        ToggleEeprom = 0x05,
        StoreHomeId = 0x06
    }
}
