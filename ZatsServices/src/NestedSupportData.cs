/*
 * Holds the configuration data of several command-class handlers, each a CommandClassSupportData
 * subclass whose main list is marked NestedControl(1) so the front end edits its items with a
 * nested editor. Every list item implements INestedItem: some keep NestedId as a stored counter,
 * while others map it onto their own key (an enum or number), so writing NestedId rewrites that
 * key. The add and update helpers keep each list to one entry per key, and the Clone methods give
 * shallow copies for editing. The enums carry the protocol byte values, several of them with
 * aliases that share one value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Zats.Services.CommandClassesImpl;
using ZatsServices_netcore.CommandClassesImpl.Definitions.Interfaces;

namespace Zats.Services
{
    /// <summary>
    /// Barrier Operator Command Class data.
    /// </summary>
    public class BarrierOperatorSupportData : CommandClassSupportData
    {
        /// <summary>
        /// Each supported subsystem is one nested item, keyed by its subsystem type.
        /// </summary>
        [NestedControl(1)]
        public List<BarrierOperatorSubsystem> SupportedSubsystemTypes { get; set; } = new List<BarrierOperatorSubsystem>();
        public BarrierOperatorStateNames CurrentState { get; set; }
        public BarrierOperatorStateNames TargetState { get; set; }
        public int TransitionTimeSec { get; set; }
    }

    public class BarrierOperatorSubsystem : INestedItem
    {
        public BarrierOperatorSubsystemTypes SubsystemType { get; set; }
        public BarrierOperatorSubsystemStateNames SubsystemState { get; set; }
        /// <summary>
        /// NestedId is the numeric subsystem type, so the editor's id and the key cannot drift
        /// apart; assigning NestedId casts the number back and replaces SubsystemType.
        /// </summary>
        [JsonIgnore]
        public int NestedId { get { return (int)SubsystemType; } set { SubsystemType = (BarrierOperatorSubsystemTypes)value; } }

        public BarrierOperatorSubsystem()
        {
        }

        public BarrierOperatorSubsystem(BarrierOperatorSubsystemTypes subsystemType, BarrierOperatorSubsystemStateNames subsystemState)
        {
            SubsystemType = subsystemType;
            SubsystemState = subsystemState;
        }

        /// <summary>
        /// This is a shallow MemberwiseClone, but both fields are enum values, so edits to the copy
        /// never reach the original.
        /// </summary>
        public BarrierOperatorSubsystem Clone()
        {
            return (BarrierOperatorSubsystem)MemberwiseClone();
        }

        /// <summary>
        /// Enum.GetValues yields one entry per member name, so Distinct drops the repeats that
        /// aliased members would add, and Reserved is left out of the offered types.
        /// </summary>
        public static List<BarrierOperatorSubsystemTypes> GetAllSupportedTypes()
        {
            return Enum.GetValues<BarrierOperatorSubsystemTypes>().Where(x => x != BarrierOperatorSubsystemTypes.Reserved).Distinct().ToList();
        }
    }

    /// <summary>
    /// Central Scene Command Class data.
    /// </summary>
    public class CentralSceneSupportData : CommandClassSupportData
    {
        /// <summary>
        /// Scenes are keyed by SceneNumber, but their NestedId is a separate stored counter.
        /// </summary>
        [NestedControl(1)]
        public List<SceneData> Scenes { get; set; } = new List<SceneData>();
        public bool SlowRefreshIsSupported { get; set; }
        public bool SlowRefreshIsActive { get; set; }

        /// <summary>
        /// Adds the scene, or replaces the key attributes of a scene with that number.
        /// </summary>
        public void AddScene(byte sceneNumber, List<SceneKeyAttribute> supportedKeyAttributes)
        {
            // Removing first keeps one entry per scene number. NestedId is then the list count
            // after that removal plus one; for example, two other scenes already present give the
            // new scene NestedId 3.
            Scenes.RemoveAll(x => x.SceneNumber == sceneNumber);
            Scenes.Add(new SceneData { NestedId = Scenes.Count + 1, SceneNumber = sceneNumber, SupportedKeyAttributes = supportedKeyAttributes });
        }
    }

    public class SceneData : INestedItem
    {
        /// <summary>
        /// This counter is set by AddScene and is not derived from SceneNumber.
        /// </summary>
        public int NestedId { get; set; }
        public byte SceneNumber { get; set; }
        public List<SceneKeyAttribute> SupportedKeyAttributes { get; set; } = new List<SceneKeyAttribute>();
    }

    /// <summary>
    /// These are the byte codes of the key attributes a scene can report, listed per scene in
    /// SupportedKeyAttributes.
    /// </summary>
    public enum SceneKeyAttribute : byte
    {
        KeyPressed1Time = 0x00,
        KeyReleased = 0x01,
        KeyHeldDown = 0x02,
        KeyPressed2Times = 0x03,
        KeyPressed3Times = 0x04,
        KeyPressed4Times = 0x05
    }

    /// <summary>
    /// Color Switch Command Class data.
    /// </summary>
    public class ColorSwitchSupportData : CommandClassSupportData
    {
        [NestedControl(1)]
        public List<ColorComponent> SupportedColorComponents { get; set; } = new List<ColorComponent>();
        public byte FactoryDefaultSetDuration { get; set; }
        public byte FactoryDefaultLevelDuration { get; set; }
    }

    public class ColorComponent : INestedItem
    {
        public ColorComponentIds ColorId { get; set; }
        /// <summary>
        /// The current and target values are plain bytes, which the front end shows as decimal text
        /// boxes from class version 1.
        /// </summary>
        [CustomDataParameter(1, "Current value", UiControl.TextBox, InputType.Decimal, EditType.Config | EditType.Edit | EditType.View)]
        public byte CurrentValueB { get; set; }
        [CustomDataParameter(1, "Target value", UiControl.TextBox, InputType.Decimal, EditType.Config | EditType.Edit | EditType.View)]
        public byte TargetValueB { get; set; }
        [CustomDataParameter(1, "Duration (s)", UiControl.TextBox, InputType.Decimal, EditType.Config | EditType.Edit | EditType.View)]
        public byte DurationTransitionSec { get; set; }
        /// <summary>
        /// NestedId is the numeric color id, so setting it changes which component this entry
        /// describes.
        /// </summary>
        [JsonIgnore]
        public int NestedId { get { return (int)ColorId; } set { ColorId = (ColorComponentIds)value; } }

        public ColorComponent()
        {
        }

        public ColorComponent(ColorComponentIds colorId)
        {
            ColorId = colorId;
        }

        /// <summary>
        /// This is a shallow copy, but every field is a value type, so the clone can be edited
        /// apart from the original.
        /// </summary>
        public ColorComponent Clone()
        {
            return (ColorComponent)MemberwiseClone();
        }

        /// <summary>
        /// Distinct removes the duplicate values that aliased members would add to GetValues; no
        /// member is filtered out.
        /// </summary>
        public static List<ColorComponentIds> GetAllSupportedColorComponentIds()
        {
            return Enum.GetValues<ColorComponentIds>().Distinct().ToList();
        }
    }

    /// <summary>
    /// Configuration Command Class data.
    /// </summary>
    public class ConfigurationSupportData : CommandClassSupportData
    {
        public bool IgnoreBulkCommandsV4 { get; set; }
        /// <summary>
        /// Configuration parameters are nested items keyed by their parameter number.
        /// </summary>
        [NestedControl(1)]
        public List<ConfigurationParam> Params { get; set; } = new List<ConfigurationParam>();
    }

    public class ConfigurationParam : INestedItem
    {
        public uint Number { get; set; }
        /// <summary>
        /// Bytes of the value: 1, 2 or 4.
        /// </summary>
        public byte Size { get; set; }
        public int Value { get; set; }
        public int MinValue { get; set; }
        public int MaxValue { get; set; }
        public int DefaultValue { get; set; }
        public ConfigurationParameterFormatNames Format { get; set; }
        public string Name { get; set; }
        public string Info { get; set; }
        public bool ReadOnly { get; set; }
        /// <summary>
        /// The int/uint casts keep the bit pattern, so a Number above int.MaxValue yields a
        /// negative NestedId that casts back to the same Number.
        /// </summary>
        [JsonIgnore]
        public int NestedId { get { return (int)Number; } set { Number = (uint)value; } }

        public ConfigurationParam()
        {
        }

        /// <summary>
        /// If left out, the format defaults to SignedInt, the name and info to empty strings, and
        /// readOnly to false.
        /// </summary>
        public ConfigurationParam(uint number, byte size, int value, int minValue, int maxValue, int defaultValue,
            ConfigurationParameterFormatNames format = ConfigurationParameterFormatNames.SignedInt, string name = "", string info = "", bool readOnly = false)
        {
            Number = number;
            Size = size;
            Value = value;
            MinValue = minValue;
            MaxValue = maxValue;
            DefaultValue = defaultValue;
            Format = format;
            Name = name;
            Info = info;
            ReadOnly = readOnly;
        }

        /// <summary>
        /// This is a shallow copy; Name and Info are shared, but strings are immutable, so edits to
        /// the copy stay separate.
        /// </summary>
        public ConfigurationParam Clone()
        {
            return (ConfigurationParam)MemberwiseClone();
        }
    }

    /// <summary>
    /// Firmware Update Meta Data Command Class data.
    /// </summary>
    public class FirmwareUpdateMdSupportData : CommandClassSupportData
    {
        public byte MaxFragmentSize { get; set; }
        [NestedControl(1)]
        public List<FirmwareTarget> FirmwareTargets { get; set; } = new List<FirmwareTarget>();
    }

    public class FirmwareTarget : INestedItem
    {
        /// <summary>
        /// This is a stored counter, independent of the Target number.
        /// </summary>
        public int NestedId { get; set; }
        public byte Target { get; set; }
        [CustomDataParameter(1, "Upgradable", UiControl.TextBox, InputType.Boolean, EditType.ReadWrite)]
        public bool Upgradable { get; set; }
        /// <summary>
        /// The firmware id and checksum are byte arrays that the front end edits as hex text.
        /// </summary>
        [CustomDataParameter(1, "Firmware id", UiControl.TextBox, InputType.HexArray, EditType.ReadWrite)]
        public byte[] FirmwareId { get; set; }
        [CustomDataParameter(1, "Checksum", UiControl.TextBox, InputType.HexArray, EditType.ReadWrite)]
        public byte[] Checksum { get; set; }

        public FirmwareTarget()
        {
        }

        public FirmwareTarget(byte target, bool upgradable, byte[] firmwareId, byte[] checksum)
        {
            Target = target;
            Upgradable = upgradable;
            FirmwareId = firmwareId;
            Checksum = checksum;
        }

        /// <summary>
        /// This is a shallow copy: FirmwareId and Checksum refer to the same arrays as the
        /// original. Writing into an array element changes both objects, while assigning a new
        /// array changes only the copy.
        /// </summary>
        public FirmwareTarget Clone()
        {
            return (FirmwareTarget)MemberwiseClone();
        }
    }

    /// <summary>
    /// Meter Command Class data: the simulation settings and a value per scale.
    /// </summary>
    public class MeterSupportData : CommandClassSupportData
    {
        public byte SimulateTime { get; set; }
        public byte SimulateConsuming { get; set; }
        public byte SimulateProducing { get; set; }
        public int SimulationTickLengthSec { get; set; }
        public int SimulationTickLogSec { get; set; }
        public MeterTypeNames MeterType { get; set; }
        public ScaleNames DefaultScale { get; set; }
        public bool MeterResetSupported { get; set; }
        /// <summary>
        /// The default is Import. Because RateTypeNames is a flags enum, Both sets import and
        /// export together.
        /// </summary>
        public RateTypeNames SupportedRateTypes { get; set; } = RateTypeNames.Import;
        /// <summary>
        /// Holds one MeterValue per scale. Each has its own size, precision, current and previous
        /// value and delta time for both the consuming and the producing side.
        /// </summary>
        [NestedControl(1)]
        public List<MeterValue> MeterValues { get; set; } = new List<MeterValue>();

        /// <summary>
        /// The enum of the scales of MeterType (heating has only kWh, as cooling).
        /// </summary>
        public Type GetAvailableScaleNamesEnumType()
        {
            // Heating shares the cooling scale enum. Electric, and any meter type not listed here,
            // falls through to ElectricScaleNames.
            switch (MeterType)
            {
                case MeterTypeNames.Gas:
                    return typeof(GasScaleNames);
                case MeterTypeNames.Water:
                    return typeof(WaterScaleNames);
                case MeterTypeNames.Heating:
                case MeterTypeNames.Cooling:
                    return typeof(CoolingScaleNames);
                default:
                    return typeof(ElectricScaleNames);
            }
        }
    }

    public class MeterValue : INestedItem
    {
        public int NestedId { get; set; }
        public ScaleNames ScaleNumber { get; set; }
        public byte SizeConsuming { get; set; }
        public byte SizeProducing { get; set; }
        public byte PrecisionConsuming { get; set; }
        public byte PrecisionProducing { get; set; }
        public double ValueConsuming { get; set; }
        public double ValueProducing { get; set; }
        public double PreviousValueConsuming { get; set; }
        public double PreviousValueProducing { get; set; }
        public ushort DeltaTimeConsuming { get; set; }
        public ushort DeltaTimeProducing { get; set; }
        /// <summary>
        /// These are aliases of the DeltaTime properties. JsonIgnore keeps them out of the JSON, so
        /// each delta is serialized once, under its DeltaTime name.
        /// </summary>
        [JsonIgnore]
        public ushort DeltaConsuming { get { return DeltaTimeConsuming; } set { DeltaTimeConsuming = value; } }
        [JsonIgnore]
        public ushort DeltaProducing { get { return DeltaTimeProducing; } set { DeltaTimeProducing = value; } }
    }

    /// <summary>
    /// These are bit flags: Both is 0x03, and RateType1 and RateType2 are other names for Import
    /// and Export.
    /// </summary>
    [Flags]
    public enum RateTypeNames : byte
    {
        Unspecified = 0x00,
        Import = 0x01,
        Export = 0x02,
        Both = Import | Export,
        RateType1 = Import,
        RateType2 = Export
    }

    /// <summary>
    /// Meter scale numbers, named by meter type.
    /// </summary>
    public enum ScaleNames : byte
    {
        /// <summary>
        /// Scale numbers restart at 0 for each meter type, so kWh, Electric_kWh and Water_m3 are
        /// the same value 0. Which scale is meant follows from MeterType, not from the name.
        /// </summary>
        kWh = 0x00,
        Electric_kWh = 0x00,
        Electric_kVah = 0x01,
        Electric_W = 0x02,
        Electric_Volt = 0x04,
        Electric_L1_Volt = Electric_Volt,
        Water_m3 = 0x00,
        Water_Pulses = 0x03
    }

    /// <summary>
    /// Each description begins with the scale number, for example "3 Pulse count" for 0x03.
    /// </summary>
    public enum WaterScaleNames : byte
    {
        [System.ComponentModel.Description("0 Cubic meters")] ScaleCubicMeter = 0x00,
        [System.ComponentModel.Description("1 Cubic feet")] ScaleCubicFeet = 0x01,
        [System.ComponentModel.Description("2 US gallons")] ScaleUSGallons = 0x02,
        [System.ComponentModel.Description("3 Pulse count")] ScalePulseCount = 0x03
    }

    /// <summary>
    /// Notification Command Class data.
    /// </summary>
    public class NotificationSupportData : CommandClassSupportData
    {
        public bool V1Alarm { get; set; }
        [NestedControl(1)]
        public List<NotificationTypeData> Notifications { get; set; } = new List<NotificationTypeData>();

        /// <summary>
        /// This replaces any entry of the type with a fresh one, so its event, parameter, sequence
        /// and trigger settings go back to their defaults.
        /// </summary>
        public void AddNotificationType(NotificationTypeNames notificationType, NotificationStatusNames status, List<byte> eventSupportedList)
        {
            Notifications.RemoveAll(x => x.NotificationType == notificationType);
            Notifications.Add(new NotificationTypeData(notificationType, status, eventSupportedList));
        }

        /// <summary>
        /// Sets status and supported events of the notification type (added if not there yet).
        /// </summary>
        public void UpdateNotification(NotificationTypeNames notificationType, NotificationStatusNames status, List<byte> eventSupportedList)
        {
            // Unlike AddNotificationType, an existing entry is changed in place, keeping its
            // EventOrState, EventParameter and sequence settings.
            var notification = Notifications.Find(x => x.NotificationType == notificationType);
            if (notification == null)
            {
                AddNotificationType(notificationType, status, eventSupportedList);
                return;
            }
            notification.Status = status;
            notification.EventSupportedList = eventSupportedList;
        }
    }

    public class NotificationTypeData : INestedItem
    {
        public NotificationTypeNames NotificationType { get; set; }
        public NotificationStatusNames Status { get; set; }
        public List<byte> EventSupportedList { get; set; } = new List<byte>();
        public byte EventOrState { get; set; }
        public byte[] EventParameter { get; set; }
        public bool SequenceNumberSupported { get; set; }
        public byte SequenceNumber { get; set; }
        /// <summary>
        /// Set to send a Notification Report with EventOrState.
        /// </summary>
        [CustomDataParameterEventTrigger]
        public bool TriggerNotificationEvent { get; set; }
        /// <summary>
        /// NestedId is the numeric notification type, so setting it changes the type of this entry.
        /// </summary>
        [JsonIgnore]
        public int NestedId { get { return (int)NotificationType; } set { NotificationType = (NotificationTypeNames)value; } }

        public NotificationTypeData()
        {
        }

        public NotificationTypeData(NotificationTypeNames notificationType, NotificationStatusNames status, List<byte> eventSupportedList)
        {
            NotificationType = notificationType;
            Status = status;
            EventSupportedList = eventSupportedList;
        }

        /// <summary>
        /// The enum of the events of NotificationType (Notification[type]Events).
        /// </summary>
        public Type GetAvailableEventsEnumType()
        {
            // Aliased types give several names for one value. Each such name is tried as the type
            // Zats.Services.Notification{name}Events in the assembly of this class; the first type
            // found is returned, or null if none exists.
            return Enum.GetNames<NotificationTypeNames>().Where(name => Enum.Parse<NotificationTypeNames>(name) == NotificationType)
                .Select(name => GetType().Assembly.GetType("Zats.Services.Notification" + name + "Events"))
                .FirstOrDefault(type => type != null);
        }
    }

    /// <summary>
    /// Simple AV Control Command Class data.
    /// </summary>
    public class SimpleAvControlSupportData : CommandClassSupportData
    {
        [NestedControl(1)]
        public List<SupportedAvCommand> SupportedAvCommands { get; set; } = new List<SupportedAvCommand>();

        public void AddSupportedAvCommand(ushort command)
        {
            // A command already in the list is skipped. Otherwise NestedId is the count plus one,
            // so the third command added gets 3.
            if (!SupportedAvCommands.Any(x => x.Command == command))
            {
                SupportedAvCommands.Add(new SupportedAvCommand(command) { NestedId = SupportedAvCommands.Count + 1 });
            }
        }

        public void AddSupportedAvCommands(List<ushort> commands)
        {
            // Each command goes through AddSupportedAvCommand, so duplicates, whether in the input
            // or already stored, are skipped.
            commands.ForEach(AddSupportedAvCommand);
        }

        public void RemoveSupportedAvCommands(List<ushort> commands)
        {
            SupportedAvCommands.RemoveAll(x => commands.Contains(x.Command));
            // Renumbering after removal keeps NestedIds at 1..n in list order. That is what lets
            // the count-plus-one id in AddSupportedAvCommand always be an unused one.
            for (int i = 0; i < SupportedAvCommands.Count; i++)
            {
                SupportedAvCommands[i].NestedId = i + 1;
            }
        }
    }

    public class SupportedAvCommand : INestedItem
    {
        public int NestedId { get; set; }
        public ushort Command { get; set; }

        public SupportedAvCommand()
        {
        }

        public SupportedAvCommand(ushort command)
        {
            Command = command;
        }
    }

    /// <summary>
    /// Sound Switch Command Class data.
    /// </summary>
    public class SoundSwitchSupportData : CommandClassSupportData
    {
        [NestedControl(1)]
        public List<SoundSwitchTone> Tones { get; set; } = new List<SoundSwitchTone>();
        public byte DefaultToneId { get; set; }
        public byte PlayingTone { get; set; }
        public byte PlayingVolume { get; set; }
    }

    public class SoundSwitchTone : INestedItem
    {
        /// <summary>
        /// The tone id doubles as the item's NestedId.
        /// </summary>
        public byte ToneId { get; set; }
        /// <summary>
        /// Seconds.
        /// </summary>
        [CustomDataParameter(1, "Duration (s)", UiControl.TextBox, InputType.Decimal, EditType.ReadWrite)]
        public ushort Duration { get; set; }
        [CustomDataParameter(1, "Name", UiControl.TextBox, InputType.String, EditType.ReadWrite)]
        public string Name { get; set; }
        /// <summary>
        /// In the default unchecked context the setter's cast keeps only the low byte, so NestedId
        /// 256 sets ToneId 0.
        /// </summary>
        [JsonIgnore]
        public int NestedId { get { return ToneId; } set { ToneId = (byte)value; } }

        public SoundSwitchTone()
        {
        }

        public SoundSwitchTone(byte toneId, ushort duration, string name)
        {
            ToneId = toneId;
            Duration = duration;
            Name = name;
        }
    }

    /// <summary>
    /// Thermostat Operating State Command Class data.
    /// </summary>
    public class ThermostatOperatingStateSupportData : CommandClassSupportData
    {
        public ThermostatOperatingStateNames OperatingState { get; set; }
        [NestedControl(1)]
        public List<OperatingStateLog> OperatingStateLogs { get; set; } = new List<OperatingStateLog>();
    }

    public class OperatingStateLog : INestedItem
    {
        public ThermostatOperatingStateNames OperatingState { get; set; }
        /// <summary>
        /// Today's usage is a whole number of hours held in one byte, shown as a decimal text box.
        /// </summary>
        [CustomDataParameter(1, "Usage today (h)", UiControl.TextBox, InputType.Decimal, EditType.Config | EditType.Edit | EditType.View)]
        public byte UsageTodayHours { get; set; }
        /// <summary>
        /// NestedId is the numeric operating state, so setting it changes which state this log
        /// entry covers.
        /// </summary>
        [JsonIgnore]
        public int NestedId { get { return (int)OperatingState; } set { OperatingState = (ThermostatOperatingStateNames)value; } }

        public static List<ThermostatOperatingStateNames> GetAllSupportedStates()
        {
            // Idle is excluded. There is no Distinct here, so each alias name adds its value
            // again; for example, 0x01 appears once for Heating and once for HeatingIdle.
            return Enum.GetValues<ThermostatOperatingStateNames>().Where(x => x != ThermostatOperatingStateNames.Idle).ToList();
        }
    }

    public enum ThermostatOperatingStateNames : byte
    {
        Idle = 0x00,
        Heating = 0x01,
        Cooling = 0x02,
        FanOnly = 0x03,
        PendingHeat = 0x04,
        PendingCool = 0x05,
        VentEconomizer = 0x06,
        AuxHeating = 0x07,
        SecondStageHeating = 0x08,
        SecondStageCooling = 0x09,
        SecondStageAuxHeat = 0x0A,
        ThirdStageAuxHeat = 0x0B,
        /// <summary>
        /// These alias names map to the same byte codes as the base states; for example,
        /// HeatingIdle is 0x01 and ThirdStageAuxiliaryHeatRunning is 0x0B.
        /// </summary>
        HeatingIdle = Heating,
        CoolingSecondStageRunning = SecondStageCooling,
        VentilatingLowSpeedRunning = FanOnly,
        VentilatingHighSpeedRunning = VentEconomizer,
        SecondStageHeatingIdle = SecondStageHeating,
        SecondStageCoolingIdle = SecondStageCooling,
        SecondStageAuxiliaryHeatRunning = SecondStageAuxHeat,
        ThirdStageAuxiliaryHeatRunning = ThirdStageAuxHeat
    }
}
