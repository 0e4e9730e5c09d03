/*
 * Declares the application-level contract for configuring and driving devices that are identified
 * by an Alias, plus the Heating scale enum used alongside it. Nearly every method takes an Alias
 * first to pick the target device. Results come back in one of three forms: BasicToken values,
 * lists of BasicToken.ResponseData, or TasksAccessPoint objects. The groups of members cover
 * adding command-class responses, setting security and transport options, S0/S2 encryption
 * helpers, file lookup, and reading and writing profile keys. Many operations are overload
 * families whose longer forms add explicit options.
 */
using System.Collections.Generic;
using ZWave;
using ZWave.BasicApplication;
using ZWave.BasicApplication.Devices;
using ZWave.Devices;
using ZWave.Enums;
using static COMMAND_CLASS_BASIC_V2;
using static COMMAND_CLASS_SECURITY;
using Zats.Services.Configuration;

namespace Zats.Services {
    /// <summary>
    /// The enum is byte-backed and its single member ScalekWh has value 0. Its display text sits in
    /// a DescriptionAttribute, which can be read through System.ComponentModel or reflection.
    /// </summary>
    public enum HeatingScaleNames : byte {
        [System.ComponentModel.Description("0 kWh")] ScalekWh,
    }

    public interface IApplicationService
    {
        /// <summary>
        /// The fully qualified type and the unqualified Profile at GetProfile name the same type.
        /// C# looks up names in the enclosing Zats.Services namespace before it looks at imported
        /// namespaces.
        /// </summary>
        Zats.Services.Profile CurrentProfile { get; set; }

        BasicToken.Void AddBasic(Alias deviceNumber);

        BasicToken.Void AddBasicEx(Alias deviceNumber);

        /// <summary>
        /// Differs from the one-argument AddBasicEx only by an explicit SecuritySchemes value.
        /// </summary>
        BasicToken.Void AddBasicEx(Alias deviceNumber, SecuritySchemes scheme);

        void AddCrc16(Alias deviceNumber);

        void AddMultiChannel(Alias deviceNumber);

        void AddManufacturerSpecific(Alias deviceNumber, ushort manufacturerId, ushort productId, ushort productTypeId);

        /// <summary>
        /// Extends AddManufacturerSpecific with a device id type byte, a data format byte and the
        /// raw device id bytes.
        /// </summary>
        void AddManufacturerSpecific_V2(Alias deviceNumber, ushort manufacturerId, ushort productId, ushort productTypeId, byte deviceIdType, byte deviceIdDataFormat, byte[] deviceId);

        BasicToken.Void AddMultiChannelSupport(Alias deviceNumber);

        List<BasicToken.ResponseData> AddSupportCc(Alias deviceNumber, byte CcId);

        BasicToken.Void AddResponse(Alias deviceNumber, byte[] cmd, byte[] expectedCmd);

        /// <summary>
        /// Same as the three-argument AddResponse plus TransmitOptions for the reply. Both
        /// overloads take the command and the expected command as byte arrays.
        /// </summary>
        BasicToken.Void AddResponse(Alias deviceNumber, byte[] cmd, TransmitOptions txOptions, byte[] expectedCmd);

        Device GetDevice(Alias deviceNumber);

        /// <summary>
        /// The optional configuration defaults to null, so callers that have no ConfigurationItem
        /// can omit it. Command-class support comes in through the list, and the boolean switches
        /// choose the extra encapsulation layers.
        /// </summary>
        List<BasicToken.ResponseData> SetupRootDevice(Alias deviceNumber, DeviceOptions deviceOptions, byte genericDeviceClass, byte specificDeviceClass, bool multiChannel, bool supervision, bool crc16, SecurityVersions securityVersions, bool transportService, List<CommandClassSupport> commandClassSupportList, ConfigurationItem configuration = null);

        /// <summary>
        /// Unlike SetupRootDevice, an endpoint takes an endPointId and has no multiChannel, crc16
        /// or transportService switches.
        /// </summary>
        List<BasicToken.ResponseData> SetupEndPoint(Alias deviceNumber, byte endPointId, byte genericDeviceClass, byte specificDeviceClass, bool supervision, SecurityVersions securityVersions, List<CommandClassSupport> commandClassSupportList);

        /// <summary>
        /// overwriteConfig defaults to false when left out.
        /// </summary>
        TasksAccessPoint SetupControllerDeviceConfigured(Alias deviceNumber, bool multiChannel, bool supervision, bool crc16, SecurityVersions securityVersions, bool transportService, bool overwriteConfig = false);

        TasksAccessPoint SetupControllerDeviceConfigured(Alias deviceNumber);

        TasksAccessPoint SetupControllerDeviceConfiguredAndWaitForDut(Alias deviceNumber, Node dutNodeId, RoleTypes roleType);

        /// <summary>
        /// initS2SequenceNumber is a nullable byte, so callers can pass null and supply no starting
        /// value.
        /// </summary>
        TasksAccessPoint SetupControllerDeviceConfiguredAndWaitForDut(Alias deviceNumber, Node dutNodeId, RoleTypes roleType, byte? initS2SequenceNumber);

        /// <summary>
        /// Callbacks are grouped under one command-class byte, with the dictionary keyed by a byte
        /// within that class.
        /// </summary>
        void AddCommandCallbacks(byte commandClass, Dictionary<byte, CommandCallback> callbacks);

        /// <summary>
        /// Takes only the command-class byte, so removal covers every callback registered for that
        /// class at once.
        /// </summary>
        void RemoveCommandCallbacks(byte commandClass);

        BasicToken.Void AddResponseEx(Alias deviceNumber, byte[] cmd, byte[] expectedCmd);

        void AddResponseEx(Alias deviceNumber, byte[] cmd, TransmitOptions txOptions, byte[] expectedCmd);

        /// <summary>
        /// NumBytesToCompare is an int given next to expectedCmd. It is the only AddResponseEx
        /// overload with a count argument.
        /// </summary>
        void AddResponseEx(Alias deviceNumber, byte[] cmd, byte[] expectedCmd, int NumBytesToCompare);

        /// <summary>
        /// supportedCC is a params array, so callers can list bytes individually or pass none,
        /// which gives an empty array. A call with only an Alias and a SecurityVersions binds to
        /// the non-params overload instead, because C# prefers normal form over expanded form.
        /// </summary>
        void AddSecurity(Alias deviceNumber, SecurityVersions securityVersions, params byte[] supportedCC);

        void AddSecurity(Alias deviceNumber);

        void AddSecurity(Alias deviceNumber, SecurityVersions securityVersions);

        void AddSecurity(Alias deviceNumber, SecurityVersions securityVersions, LibTypes CommandClasses);

        void AddSecurity(Alias deviceNumber, params byte[] supportedCC);

        void AddSecurity(Alias deviceNumber, bool checkIfSupportSecurityClass, params byte[] supportedCC);

        /// <summary>
        /// Adds a SecurityVersions argument to the flag-and-bytes form of AddSecurity.
        /// </summary>
        void AddOrModifySecurity(Alias deviceNumber, SecurityVersions securityVersions, bool checkIfSupportSecurityClass, params byte[] supportedCC);

        ApplicationToken.Supervision AddSupervision(Alias deviceNumber);

        void AddTransportService(Alias deviceNumber, int maxFrameSize);

        /// <summary>
        /// This overload returns an int, while the overload that takes maxFrameSize returns
        /// nothing.
        /// </summary>
        int AddTransportService(Alias deviceNumber);

        void ClearSecurityDelays(Alias deviceNumber);

        void ClearSecurityTestOverrides(Alias deviceNumber);

        byte[] DecryptS0(byte[] receiverNonce, byte[] senderNonce, byte[] securityKey, byte[] message);

        byte[] EncryptS0(byte[] receiverNonce, byte[] senderNonce, byte[] securityKey, byte[] message);

        /// <summary>
        /// The generation count comes back through the out parameter currentGenerationCount.
        /// EncryptS2 takes a generation count but returns no updated one.
        /// </summary>
        byte[] DecryptS2(Alias deviceNumber, byte senderId, byte receiverId, byte[] homeId, byte sequenceNumber, byte[] receiverNonce, byte[] senderNonce, byte[] securityKey, int generationCount, bool isRealKey, byte[] fullMessageS2, out int currentGenerationCount);

        byte[] EncryptS2(Alias deviceNumber, byte senderId, byte receiverId, byte[] homeId, byte sequenceNumber, byte[] receiverNonce, byte[] senderNonce, byte[] securityKey, byte[] textToEncrypt, int generationCount, bool isRealKey);

        byte[] DecryptS0MessageEncapsulation(SECURITY_MESSAGE_ENCAPSULATION frame, byte[] nonceBytes, byte[] networkKey);

        SECURITY_MESSAGE_ENCAPSULATION EncryptS0MessageEncapsulation(byte property, byte[] command, Node senderNodeId, Node receiverNodeId, byte[] senderNonce, byte[] recevierNonce, byte[] networkKey);

        SECURITY_MESSAGE_ENCAPSULATION_NONCE_GET EncryptS0MessageEncapsulationNonceGet(byte property, byte[] command, Node senderNodeId, Node receiverNodeId, byte[] senderNonce, byte[] recevierNonce, byte[] networkKey);

        /// <summary>
        /// The Obsolete attribute makes every caller compile with a warning. The overload below
        /// takes frequency as an explicit string.
        /// </summary>
        [System.Obsolete("Marked to be removed. Use method with explicit 'freqency' argument (example value: Context.Frequency)")]
        string GetFile(LibTypes library, ChipSeries chipSeries, DevKits devKit, params string[] regexFilters);

        string GetFile(LibTypes library, ChipSeries chipSeries, string frequency, DevKits devKit, params string[] regexFilters);

        string GetFile(Alias deviceNumber, string ending, DevKits devKit, params string[] regexFilters);

        string GetFile(Alias deviceNumber, DevKits devKit, params string[] regexFilters);

        /// <summary>
        /// EnableNetworkKey has a second overload that takes one scheme and an on/off flag, while
        /// this one takes a sequence of schemes.
        /// </summary>
        void EnableNetworkKey(Alias secondary, System.Collections.Generic.IEnumerable<SecuritySchemes> requestSchemes);

        byte[] GetSecurityNetworkKey(Alias deviceNumber);

        /// <summary>
        /// Returns the same BasicResult.Test type as StopTrafficTest for the same device and node
        /// pair.
        /// </summary>
        BasicResult.Test GetTrafficTestResult(Alias deviceNumber, Node node);

        byte[] GetSupportedCommandClasses(Alias deviceNumber);

        void RemoveSecurity(Alias deviceNumber);

        void ResetSecurity(Alias deviceNumber);

        void ResumeSecurity(Alias deviceNumber);

        void ResumeTransportService(Alias deviceNumber, int maxFragmentSize);

        /// <summary>
        /// Only TransportServiceTestSettings among these service properties has a setter. The
        /// others are get-only.
        /// </summary>
        ISecurityTestSettings SecurityTestSettings { get; }
        IProvisioningService Provisioning { get; }

        IAssociations Associations { get; }

        ISecurityS2 SecurityS2 { get; }

        IFirmwareUpdateMD FirmwareUpdateMD { get; }

        Parameters Parameters { get; }

        void SetSecurityDelay(Alias deviceNumber, SecurityS0Delays delay, int timeoutMs);

        void SetSecurityForNode(Alias deviceNumber, Alias nodeNumber, bool isEnable);

        void SetSecurityTestFragmentedPartDisabled(Alias deviceNumber, bool isFirstPartDisabled, bool isSecondPartDisabled);

        void SetSecurityTestMAC(Alias deviceNumber, byte[] code);

        void SetSecurityTestNetworkKey(Alias deviceNumber, byte[] networkKey);

        void SetSecurityTestNetworkKeyTemp(Alias deviceNumber);

        void SetSecurityTestPropertyByte(Alias deviceNumber, byte value);

        void SetSecurityTestPropertyByteSecondFrame(Alias deviceNumber, byte value);

        void SetSecurityTestReceiverNonce(Alias deviceNumber, byte[] nonceData);

        /// <summary>
        /// The nonce id is nullable, so null is a valid argument.
        /// </summary>
        void SetSecurityTestReceiverNonceId(Alias deviceNumber, byte? nonceId);

        void SetSecurityTestScheme(Alias deviceNumber, byte scheme);

        void SetSecurityTestSchemeInGet(Alias deviceNumber, byte scheme);

        void SetSecurityTestSchemeInInherit(Alias deviceNumber, byte scheme);

        void SetSecurityTestSchemeInReport(Alias deviceNumber, byte scheme);

        void SetSecurityTestSchemeInReportEncrypted(Alias deviceNumber, byte scheme);

        void SetSecurityTestSenderNonce(Alias deviceNumber, byte[] nonceData);

        void SetSecurityVersionForNode(Alias deviceNumber, Alias nodeNumber, SecurityVersions securityVersion);

        void StartTrafficFromSlaveToNodeIdTest(Alias deviceNumber, Node node, byte[] cmd, byte[] expectedCmd, int intervalMs, int timeoutMs, SecuritySchemes securityScheme);

        void StartTrafficToNodeIdTest(Alias deviceNumber, Node node, byte[] cmd, byte[] expectedCmd, int intervalMs, int timeoutMs, bool isSetSpanFree);

        void StartTrafficToNodeIdTest(Alias deviceNumber, Node node, byte[] cmd, byte[] expectedCmd, int intervalMs, int timeoutMs);

        /// <summary>
        /// The shortest StartTrafficToNodeIdTest form, with no expected command and no timeout
        /// arguments.
        /// </summary>
        void StartTrafficToNodeIdTest(Alias deviceNumber, Node node, byte[] cmd, int intervalMs);

        BasicResult.Test StopTrafficTest(Alias deviceNumber, Node node);

        void SuspendSecurity(Alias deviceNumber);

        void SuspendTransportService(Alias deviceNumber);

        ITransportServiceTestSettings TransportServiceTestSettings { get; set; }

        void EnableNetworkKey(Alias deviceNumber, SecuritySchemes securityScheme, bool isEnable);

        void EnableCSA(Alias deviceNumber, bool isEnable);

        void SaveNetworkKeysToFile(Alias deviceNumber, string networkKeysFilePath);

        BasicToken.Void[] SetApplicationCmd(Alias deviceNumber, bool IsS0, bool IsS2s, LibTypes Library);

        /// <summary>
        /// These overloads differ by argument type: a byte[] wakeUpInterval, a single byte
        /// zwavePlusVersion, or both together.
        /// </summary>
        BasicToken.Void[] SetApplicationCmd(Alias deviceNumber, bool IsS0, bool IsS2, LibTypes Library, byte[] wakeUpInterval);

        BasicToken.Void[] SetApplicationCmd(Alias deviceNumber, bool IsS0, bool IsS2, LibTypes Library, byte zwavePlusVersion);

        BasicToken.Void[] SetApplicationCmd(Alias deviceNumber, bool IsS0, bool IsS2, LibTypes Library, byte[] wakeUpInterval, byte zwavePlusVersion);

        BasicToken.Void[] SetApplicationResponse(Alias deviceNumber, LibTypes Library, byte[] FullCmd);

        BasicToken.Void[] SetApplicationResponse(Alias deviceNumber, LibTypes Library, byte[] FullCmd, byte[] wakeUpInterval, byte zwavePlusVersion);

        BasicToken.Void[] SetApplicationCmdWithExtraClasses(Alias deviceNumber, bool IsS0, bool IsS2, LibTypes Library, byte[] extraClasses);

        /// <summary>
        /// Takes the same arguments as the four-argument SetApplicationCmd but returns no tokens.
        /// </summary>
        void SetApplicationCmdNoResponse(Alias deviceNumber, bool IsS0, bool IsS2s, LibTypes Library);

        /// <summary>
        /// Keys arrive here as strings, while GetProfileNetworkKey and GetProfileNetworkKeys return
        /// them as byte arrays.
        /// </summary>
        void SetProfileSecurityKeys(string S2Access, string S2Auth, string S2UnAuth, string S0Key, string tempNetKey);

        byte[] GetProfileDsk();

        byte[] GetProfileNetworkKey(SecuritySchemes securityScheme);

        /// <summary>
        /// Returns every scheme's key in one dictionary, where GetProfileNetworkKey returns one key
        /// per call.
        /// </summary>
        Dictionary<SecuritySchemes, byte[]> GetProfileNetworkKeys();

        Profile GetProfile();

        void SetRoleType(Alias deviceNumber, RoleTypes roleType);

        /// <summary>
        /// Overloads AddMultiChannelSupport with an explicit list of endpoint command-class bytes.
        /// </summary>
        BasicToken.Void AddMultiChannelSupport(Alias deviceNumber, byte[] EndPointCcs);

        void SaveSecuritySettingsToFile(Alias deviceNumber, string settingsFilePath);

        /// <summary>
        /// Takes a file path like SaveSecuritySettingsToFile and targets the same kind of Alias.
        /// </summary>
        void OpenSecuritySettingsFromFile(Alias deviceNumber, string securitySettingsFilePath);

        IZWaveClassesConverter ZWaveClasses { get; }

        void ModifyHomeId(Alias deviceNumber, byte[] homeId);

        void AddAssociationSupport(Alias deviceNumber);

        BasicToken.Void AddBasicSupport(Alias deviceNumber);
    }
}
