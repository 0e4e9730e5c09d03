namespace Zats.Services
{
    /// <summary>
    /// Ids of the command classes the emulator supports.
    /// </summary>
    public enum CommandClassId : byte
    {
        /// <summary>
        /// The underlying type is byte, as a command class id is one byte on the wire.
        /// </summary>
        Basic = 0x20,
        BinarySwitch = 0x25,
        MultilevelSwitch = 0x26,
        MultilevelSensor = 0x31,
        Meter = 0x32,
        ColorSwitch = 0x33,
        ThermostatMode = 0x40,
        ThermostatOperatingState = 0x42,
        ThermostatSetpoint = 0x43,
        ThermostatFanMode = 0x44,
        ThermostatFanState = 0x45,
        ThermostatSetback = 0x47,
        AssociationGroupInfo = 0x59,
        /// <summary>
        /// Same value as AssociationGroupInfo; for 0x59, ToString and Enum.GetName may give either
        /// name.
        /// </summary>
        AssociationGrpInfo = AssociationGroupInfo,
        DeviceResetLocally = 0x5A,
        CentralScene = 0x5B,
        ZWavePlusInfo = 0x5E,
        MultiChannel = 0x60,
        DoorLock = 0x62,
        UserCode = 0x63,
        BarrierOperator = 0x66,
        WindowCovering = 0x6A,
        EntryControl = 0x6F,
        Configuration = 0x70,
        Notification = 0x71,
        ManufacturerSpecific = 0x72,
        Powerlevel = 0x73,
        SoundSwitch = 0x79,
        FirmwareUpdateMd = 0x7A,
        WakeUp = 0x84,
        Association = 0x85,
        Version = 0x86,
        Indicator = 0x87,
        MultiChannelAssociation = 0x8E,
        SimpleAvControl = 0x94,
        IrRepeater = 0xA0,
        /// <summary>
        /// Declared out of numeric order; only the values count, and they stay unique apart from
        /// the alias.
        /// </summary>
        AntiTheft = 0x5D,
        Battery = 0x80
    }
}
