/*
 * Holds, per command class, the settings and simulated state a test device works from, as plain
 * mutable property bags deriving from CommandClassSupportData. None of these classes has behaviour
 * of its own: values are set and read directly by whatever uses them. List and array properties
 * are created with the instance, either empty or with a fixed starting length, so a reader can
 * iterate or index them without a null check unless a caller assigns null. Enum properties start
 * at their zero value, except where an initializer says otherwise.
 */
using System.Collections.Generic;

namespace Zats.Services
{
    /// <summary>
    /// Anti-Theft Command Class data.
    /// </summary>
    public class AntiTheftSupportData : CommandClassSupportData
    {
        public bool IsRestricted { get; set; }
        public AntiTheftStateNames State { get; set; }
        public ushort ManufacturerId { get; set; }
        public ushort LockingEntityId { get; set; }
        /// <summary>
        /// Both byte lists start empty and grow with whatever bytes are added; nothing in this
        /// class limits their length.
        /// </summary>
        public List<byte> AntiTheftHint { get; set; } = new List<byte>();
        public List<byte> MagicCode { get; set; } = new List<byte>();
    }

    /// <summary>
    /// Battery Command Class data.
    /// </summary>
    public class BatterySupportData : CommandClassSupportData
    {
        public byte BatteryLevel { get; set; }
        public byte MaximumCapacity { get; set; }
    }

    /// <summary>
    /// Binary Switch Command Class data.
    /// </summary>
    public class BinarySwitchSupportData : CommandClassSupportData
    {
        public byte CurrentState { get; set; }
        public byte TargetState { get; set; }
        public byte Duration { get; set; }
    }

    /// <summary>
    /// Door Lock Command Class data.
    /// </summary>
    public class DoorLockSupportData : CommandClassSupportData
    {
        public byte SimulatedDuration { get; set; }
        public byte InitialDoorCondition { get; set; }
        public DoorLockModes InitialDoorLockMode { get; set; }
        /// <summary>
        /// Both supported lists start empty, so a new instance lists no operation types or door
        /// lock modes until some are added.
        /// </summary>
        public List<DoorLockOperationTypes> SupportedOperationTypesList { get; set; } = new List<DoorLockOperationTypes>();
        public List<DoorLockModes> SupportedDoorLockModes { get; set; } = new List<DoorLockModes>();
        public byte SupportedOutsideHandleModesBitMask { get; set; }
        public byte SupportedInsideHandleModesBitMask { get; set; }
        public byte SupportedDoorComponents { get; set; }
        public bool AutoRelockSupport { get; set; }
        public bool AutoRelockReportRemainingTime { get; set; }
        public bool HoldAndReleaseSupport { get; set; }
        public bool TwistAssistSupport { get; set; }
        public bool BlockToBlockSupport { get; set; }
        /// <summary>
        /// Unlike the other enum properties here, which start at their zero value, the operation
        /// type starts as ConstantOperation.
        /// </summary>
        public DoorLockOperationTypes OperationType { get; set; } = DoorLockOperationTypes.ConstantOperation;
        /// <summary>
        /// Minutes and seconds are held as two separate bytes, each 0–255 by its type, with no
        /// combined range checked here.
        /// </summary>
        public byte LockTimeOutMinutes { get; set; }
        public byte LockTimeOutSeconds { get; set; }
        public DoorLockModes TargetDoorLockMode { get; set; }
        public DoorLockModes CurrentDoorLockMode { get; set; }
        public byte DoorConditionDoor { get; set; }
        public byte DoorConditionBolt { get; set; }
        public byte DoorConditionLatch { get; set; }
    }

    /// <summary>
    /// Entry Control Command Class data.
    /// </summary>
    public class EntryControlSupportData : CommandClassSupportData
    {
        public byte KeyCacheSize { get; set; }
        public byte KeyCacheTimeout { get; set; }
        /// <summary>
        /// Starts as an empty array, not null, so an instance with no keys set still reports a
        /// length of 0.
        /// </summary>
        public byte[] SupportedKeysList { get; set; } = new byte[0];
        public List<EntryControlDataTypeNames> SupportedDataTypesList { get; set; } = new List<EntryControlDataTypeNames>();
        public List<EntryControlEventTypeNames> SupportedEventTypesList { get; set; } = new List<EntryControlEventTypeNames>();
    }

    /// <summary>
    /// IR Repeater Command Class data.
    /// </summary>
    public class IrRepeaterSupportData : CommandClassSupportData
    {
        public byte NumberOfIrCodeIdentifiersForLearning { get; set; }
        /// <summary>
        /// Empty by default, like SupportedKeysList above.
        /// </summary>
        public byte[] LearntIrCodes { get; set; } = new byte[0];
        public ushort Period { get; set; }
    }

    /// <summary>
    /// Manufacturer Specific Command Class data.
    /// </summary>
    public class ManufacturerSpecificSupportData : CommandClassSupportData
    {
        /// <summary>
        /// Starts as two bytes, while SerialNumber starts with none; a caller that assigns a new
        /// array is not held to those lengths by this class.
        /// </summary>
        public byte[] ManufacturerId { get; set; } = new byte[2];
        public DeviceIdDataFormatNames DeviceIdDataFormat1 { get; set; }
        public byte[] SerialNumber { get; set; } = new byte[0];
        public DeviceIdDataFormatNames DeviceIdDataFormat2 { get; set; }
    }

    /// <summary>
    /// Multi Channel Command Class data.
    /// </summary>
    public class MultiChannelSupportData : CommandClassSupportData
    {
    }

    /// <summary>
    /// Multilevel Switch Command Class data.
    /// </summary>
    public class MultilevelSwitchSupportData : CommandClassSupportData
    {
        public byte FactoryDefaultSetDuration { get; set; }
        public byte FactoryDefaultLevelDuration { get; set; }
        public byte CurrentValuePrimary { get; set; }
        public byte TargetValuePrimary { get; set; }
        public byte Duration { get; set; }
    }

    /// <summary>
    /// Powerlevel Command Class data.
    /// </summary>
    public class PowerlevelSupportData : CommandClassSupportData
    {
        public byte CurrentPowerlevel { get; set; }
        public byte Timeout { get; set; }
        public byte TestPowerlevel { get; set; }
        /// <summary>
        /// Node ids here and in WakeUpDestinationNodeId are ushort, the same width as Node.Id.
        /// </summary>
        public ushort TestNodeId { get; set; }
        public ushort TestFramesToSend { get; set; }
        public ushort TestFramesAcked { get; set; }
        public PowerlevelTestNodeStatusNames SimulatedTestResult { get; set; }
    }

    /// <summary>
    /// Thermostat Fan Mode Command Class data.
    /// </summary>
    public class ThermostatFanModeSupportData : CommandClassSupportData
    {
        public ThermostatFanModes CurrentFanMode { get; set; }
        public List<ThermostatFanModes> FanModesSupportedList { get; set; } = new List<ThermostatFanModes>();
    }

    /// <summary>
    /// Thermostat Fan State Command Class data.
    /// </summary>
    public class ThermostatFanStateSupportData : CommandClassSupportData
    {
        public ThermostatFanStateNames CurrentFanState { get; set; }
    }

    /// <summary>
    /// Thermostat Mode Command Class data.
    /// </summary>
    public class ThermostatModeSupportData : CommandClassSupportData
    {
        public ThermostatModes CurrentMode { get; set; }
        public List<ThermostatModes> ModesSupportedList { get; set; } = new List<ThermostatModes>();
        public List<byte> ManufacturerData { get; set; } = new List<byte>();
    }

    /// <summary>
    /// Thermostat Setback Command Class data.
    /// </summary>
    public class ThermostatSetbackSupportData : CommandClassSupportData
    {
        public SetbackTypeNames SetbackType { get; set; }
        /// <summary>
        /// Signed, unlike the byte fields around it, so it holds values from -128 to 127.
        /// </summary>
        public sbyte SetbackState { get; set; }
    }

    /// <summary>
    /// Version Command Class data.
    /// </summary>
    public class VersionSupportData : CommandClassSupportData
    {
        public byte CapVersion { get; set; }
        /// <summary>
        /// Entries are TargetFirmwareVersion items, which implement INestedItem and carry their own
        /// NestedId.
        /// </summary>
        [NestedControl(1)]
        public List<TargetFirmwareVersion> FirmwareVersions { get; set; } = new List<TargetFirmwareVersion>();
        /// <summary>
        /// Three bytes by default.
        /// </summary>
        public byte[] SDKVersion { get; set; } = new byte[3];
    }

    /// <summary>
    /// Wake Up Command Class data.
    /// </summary>
    public class WakeUpSupportData : CommandClassSupportData
    {
        public bool TriggerWakeUpNotification { get; set; }
        public bool SimulateWakeUp { get; set; }
        public ushort WakeUpDestinationNodeId { get; set; }
        /// <summary>
        /// Both intervals are int; this class places no range or unit on them.
        /// </summary>
        public int WakeUpInterval { get; set; }
        public int DefaultWakeUpInterval { get; set; }
    }
}
