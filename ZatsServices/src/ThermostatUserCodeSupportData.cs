/*
 * Declares the byte-backed enums and list item types behind the thermostat, version, user-code and
 * window-covering support data. Two add methods keep setpoints and covering parameters to one
 * entry per key. Item types implement INestedItem: in TargetFirmwareVersion NestedId is a plain
 * stored number, while in ThermostatSetpoint and UserCodeUser it maps onto the item's key. Those
 * mapped properties and the V1 user status view are marked JsonIgnore, so JSON holds only the
 * underlying value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Zats.Services.CommandClassesImpl;
using ZatsServices_netcore.CommandClassesImpl.Definitions.Interfaces;

namespace Zats.Services
{
    public enum ThermostatFanModes : byte
    {
        AutoLow = 0x00,
        AutoHigh = 0x02,
        /// <summary>
        /// Auto shares 0x00 with AutoLow, so the two compare equal and ToString on that value may
        /// give either name.
        /// </summary>
        Auto = AutoLow
    }

    public enum ThermostatFanStateNames : byte
    {
        Off = 0x00,
        LowOn = 0x01
    }

    public enum ThermostatModes : byte
    {
        Off = 0x00,
        Heat = 0x01,
        Auto = 0x03,
        AuxiliaryEmergencyHeat = 0x04,
        AwayHeating = 0x0D,
        ManufacturerSpecific = 0x1F
    }

    public enum SetbackTypeNames : byte
    {
        NoOverride = 0x00,
        TemporaryOverride = 0x01
    }

    public enum PowerlevelTestNodeStatusNames : byte
    {
        Failed = 0x00
    }

    public class TargetFirmwareVersion : INestedItem
    {
        /// <summary>
        /// A plain stored number here, unlike ThermostatSetpoint and UserCodeUser, where NestedId
        /// maps onto another property.
        /// </summary>
        public int NestedId { get; set; }
        [CustomDataParameter(1, "Major", UiControl.TextBox, InputType.Decimal, EditType.ReadWrite)]
        public byte Major { get; set; }
        [CustomDataParameter(1, "Minor", UiControl.TextBox, InputType.Decimal, EditType.ReadWrite)]
        public byte Minor { get; set; }

        /// <summary>
        /// Parameterless so that Json.NET and other callers can create an item first and set Major
        /// and Minor afterwards.
        /// </summary>
        public TargetFirmwareVersion()
        {
        }

        public TargetFirmwareVersion(byte major, byte minor)
        {
            Major = major;
            Minor = minor;
        }
    }

    /// <summary>
    /// Thermostat Setpoint Command Class data.
    /// </summary>
    public class ThermostatSetpointSupportData : CommandClassSupportData
    {
        /// <summary>
        /// Values are sent with the fewest bytes that hold them rather than with their configured size.
        /// </summary>
        public bool DynamicSizeCalculation { get; set; }
        [NestedControl(1)]
        public List<ThermostatSetpoint> Setpoints { get; set; } = new List<ThermostatSetpoint>();

        /// <summary>
        /// Adds the setpoint type, or replaces the one there.
        /// </summary>
        public void AddSetpoint(ThermostatSetpointTypes setpointType, byte precision, byte size, ThermostatSetpointScales scale, ThermostatSetpointScales rangeScale,
            byte minSize, byte maxSize, double minValue, double maxValue, double value)
        {
            // Removing before adding keeps at most one entry per setpoint type, and a replaced
            // entry moves to the end: [Heating, Cooling] becomes [Cooling, Heating] after
            // AddSetpoint(Heating, ...).
            Setpoints.RemoveAll(x => x.SetpointType == setpointType);
            Setpoints.Add(new ThermostatSetpoint
            {
                SetpointType = setpointType, Precision = precision, Size = size, Scale = scale, RangeScale = rangeScale,
                MinSize = minSize, MaxSize = maxSize, MinValue = minValue, MaxValue = maxValue, Value = value
            });
        }
    }

    public class ThermostatSetpoint : INestedItem
    {
        public ThermostatSetpointTypes SetpointType { get; set; }
        [CustomDataParameter(1, "Precision", UiControl.TextBox, InputType.Decimal, EditType.ReadWrite)]
        public byte Precision { get; set; }
        [CustomDataParameter(1, "Size", UiControl.TextBox, InputType.Decimal, EditType.ReadWrite)]
        public byte Size { get; set; }
        public ThermostatSetpointScales Scale { get; set; }
        public ThermostatSetpointScales RangeScale { get; set; }
        public byte MinSize { get; set; }
        public byte MaxSize { get; set; }
        [CustomDataParameter(1, "Minimum", UiControl.TextBox, InputType.Decimal, EditType.ReadWrite)]
        public double MinValue { get; set; }
        [CustomDataParameter(1, "Maximum", UiControl.TextBox, InputType.Decimal, EditType.ReadWrite)]
        public double MaxValue { get; set; }
        [CustomDataParameter(1, "Value", UiControl.TextBox, InputType.Decimal, EditType.Config | EditType.Edit | EditType.View)]
        public double Value { get; set; }
        /// <summary>
        /// Reads and writes SetpointType through its byte value, so NestedId 0x0B means
        /// EnergySaveHeating. JsonIgnore keeps it out of JSON, so the type is stored only once, as
        /// SetpointType.
        /// </summary>
        [JsonIgnore]
        public int NestedId { get { return (int)SetpointType; } set { SetpointType = (ThermostatSetpointTypes)value; } }

        public static List<ThermostatSetpointTypes> GetAllSupportedSetpointTypes()
        {
            // Returns the 13 declared types in ascending value order, from Heating (0x01) to
            // TemperatureRangeMax (0x11); 0x03 to 0x06 are not declared, so they are not in the
            // list.
            return Enum.GetValues<ThermostatSetpointTypes>().ToList();
        }
    }

    public enum ThermostatSetpointTypes : byte
    {
        Heating = 0x01,
        Cooling = 0x02,
        Furnace = 0x07,
        DryAir = 0x08,
        MoistAir = 0x09,
        AutoChangeover = 0x0A,
        EnergySaveHeating = 0x0B,
        EnergySaveCooling = 0x0C,
        AwayHeating = 0x0D,
        AwayCooling = 0x0E,
        FullPower = 0x0F,
        TemperatureRangeMin = 0x10,
        TemperatureRangeMax = 0x11
    }

    public enum ThermostatSetpointScales : byte
    {
        Celcius = 0x00
    }

    /// <summary>
    /// User Code Command Class data.
    /// </summary>
    public class UserCodeSupportData : CommandClassSupportData
    {
        [NestedControl(1)]
        public List<UserCodeUser> Users { get; set; } = new List<UserCodeUser>();
        /// <summary>
        /// AdminCode, SupportedKeysList and both supported lists start empty, and KeypadMode starts
        /// at Normal, its 0x00 value.
        /// </summary>
        public byte[] AdminCode { get; set; } = new byte[0];
        public bool AdminCodeDeactivationSup { get; set; }
        public byte[] SupportedKeysList { get; set; } = new byte[0];
        public List<UserCodeSupportedUserIdStatusV2> SupportedUserIdStatusListV2 { get; set; } = new List<UserCodeSupportedUserIdStatusV2>();
        public List<UserCodeKeypadMode> SupportedKeypadModesList { get; set; } = new List<UserCodeKeypadMode>();
        public UserCodeKeypadMode KeypadMode { get; set; }
    }

    public class UserCodeUser : INestedItem
    {
        public ushort UserId { get; set; }
        public UserCodeUserIdStatusV2 UserIdStatusV2 { get; set; }
        /// <summary>
        /// Reads and writes the same byte as UserIdStatusV2 by plain casting, with no mapping
        /// between the two. V1 ReservedByAdministrator (0x02) is stored as V2 Disabled, and V2
        /// Messaging (0x03) read here gives a value with no V1 name.
        /// </summary>
        [JsonIgnore]
        public UserCodeUserIdStatusV1 UserIdStatusV1 { get { return (UserCodeUserIdStatusV1)UserIdStatusV2; } set { UserIdStatusV2 = (UserCodeUserIdStatusV2)value; } }
        [CustomDataParameter(1, "User code", UiControl.TextBox, InputType.HexArray, EditType.Config | EditType.Edit | EditType.View)]
        public byte[] UserCode { get; set; }
        /// <summary>
        /// The user id is the nested key; setting it casts the int to ushort.
        /// </summary>
        [JsonIgnore]
        public int NestedId { get { return UserId; } set { UserId = (ushort)value; } }

        public UserCodeUser()
        {
        }

        public UserCodeUser(ushort userId, UserCodeUserIdStatusV2 userIdStatus, byte[] userCode)
        {
            UserId = userId;
            UserIdStatusV2 = userIdStatus;
            UserCode = userCode;
        }

        /// <summary>
        /// Casts the V1 status to V2 by byte value before chaining, so the same value rules as
        /// UserIdStatusV1 apply.
        /// </summary>
        public UserCodeUser(ushort userId, UserCodeUserIdStatusV1 userIdStatus, byte[] userCode)
            : this(userId, (UserCodeUserIdStatusV2)userIdStatus, userCode)
        {
        }
    }

    public enum UserCodeUserIdStatusV1 : byte
    {
        /// <summary>
        /// The Description texts give each status a display string, such as Reserved by
        /// administrator for 0x02.
        /// </summary>
        [System.ComponentModel.Description("Available")] Available = 0x00,
        [System.ComponentModel.Description("Occupied")] Occupied = 0x01,
        [System.ComponentModel.Description("Reserved by administrator")] ReservedByAdministrator = 0x02,
        [System.ComponentModel.Description("Status not available")] StatusNotAvailable = 0xFE
    }

    public enum UserCodeUserIdStatusV2 : byte
    {
        [System.ComponentModel.Description("Available")] Available = 0x00,
        [System.ComponentModel.Description("Enabled / Grant Access")] Enabled = 0x01,
        [System.ComponentModel.Description("Disabled")] Disabled = 0x02,
        [System.ComponentModel.Description("Messaging")] Messaging = 0x03,
        [System.ComponentModel.Description("Passage Mode")] PassageMode = 0x04,
        [System.ComponentModel.Description("Status not available")] StatusNotAvailable = 0xFE
    }

    /// <summary>
    /// Same values as UserCodeUserIdStatusV2 up to PassageMode, but without StatusNotAvailable.
    /// </summary>
    public enum UserCodeSupportedUserIdStatusV2 : byte
    {
        Available = 0x00,
        Enabled = 0x01,
        Disabled = 0x02,
        Messaging = 0x03,
        PassageMode = 0x04
    }

    public enum UserCodeKeypadMode : byte
    {
        Normal = 0x00,
        Duress = 0x03
    }

    /// <summary>
    /// Window Covering Command Class data.
    /// </summary>
    public class WindowCoveringSupportData : CommandClassSupportData
    {
        public byte FactoryDefaultSetDuration { get; set; }
        public byte FactoryDefaultLevelDuration { get; set; }
        [NestedControl(1)]
        public List<WindowCoveringParameter> Parameters { get; set; } = new List<WindowCoveringParameter>();

        /// <summary>
        /// Adds the parameter with its current value, or sets the value of the one there.
        /// </summary>
        public void AddParameter(WindowCoveringParameterNames paramId, byte currentValue)
        {
            // Matches by enum value, so alias names reach the same entry:
            // AddParameter(ShutterRotation, 10) after AddParameter(HorizontalSlatsAngle, 5)
            // updates the single 0x17 entry to 10.
            var parameter = Parameters.Find(x => x.ParamId == paramId);
            if (parameter == null)
            {
                parameter = new WindowCoveringParameter { ParamId = paramId };
                Parameters.Add(parameter);
            }
            // Only the current value is set. An existing entry keeps its TargetValueB and
            // DurationTransitionHex, and a new entry leaves them at 0.
            parameter.CurrentValueB = currentValue;
        }
    }

    public class WindowCoveringParameter
    {
        public WindowCoveringParameterNames ParamId { get; set; }
        [CustomDataParameter(1, "Current value", UiControl.TextBox, InputType.Decimal, EditType.Config | EditType.Edit | EditType.View)]
        public byte CurrentValueB { get; set; }
        [CustomDataParameter(1, "Target value", UiControl.TextBox, InputType.Decimal, EditType.Config | EditType.Edit | EditType.View)]
        public byte TargetValueB { get; set; }
        [CustomDataParameter(1, "Duration", UiControl.TextBox, InputType.Hex, EditType.Config | EditType.Edit | EditType.View)]
        public byte DurationTransitionHex { get; set; }
    }

    public enum WindowCoveringParameterNames : byte
    {
        OutboundLeftPosition = 0x01,
        OutboundRightPosition = 0x03,
        InboundLeftPosition = 0x05,
        InboundRightPosition = 0x07,
        InboundLeftRightPosition = 0x09,
        VerticalSlatsAngle = 0x0B,
        OutboundBottomPosition = 0x0D,
        OutboundTopPosition = 0x0F,
        InboundBottomPosition = 0x11,
        InboundTopPosition = 0x13,
        InboundTopBottomPosition = 0x15,
        HorizontalSlatsAngle = 0x17,
        /// <summary>
        /// The names from here on reuse earlier values, so equality compares only the byte and
        /// ToString on a shared value may return either name.
        /// </summary>
        ShutterRotation = HorizontalSlatsAngle,
        VanePositionTilt = VerticalSlatsAngle,
        VanePositionSlat = OutboundBottomPosition,
        OutboundRightTilt90TorusPosition = OutboundRightPosition,
        OutboundBlindLiftPosition = OutboundTopPosition
    }
}
