/*
 * Names the one-byte power management event codes for mains, surge, voltage, current, load,
 * battery and DC jack states, 0 to 20 plus 254 for an unknown event. Some values are written in
 * hex and others in decimal, with the same meaning.
 */
using System.ComponentModel;
namespace Zats.Services
{
    public enum NotificationPowerManagementEvents : byte
    {
        [Description("0x00 Idle")]
        StateIdle = 0,
        /// <summary>
        /// 0x01 equals 1; mixing hex and decimal literals in this enum changes no value.
        /// </summary>
        [Description("0x01 Power applied")]
        PowerHasBeenApplied = 0x01,
        [Description("0x02 AC mains disconnected")]
        ACmainsDisconnected = 2,
        [Description("0x03 AC mains reconnected")]
        ACmainsReconnected = 3,
        [Description("0x04 Surge detected")]
        SurgeDetected = 4,
        [Description("0x05 Voltage drop / drift")]
        VoltageDropOrDrift = 5,
        [Description("0x06 Over-current detected")]
        OverCurrentDetected = 6,
        [Description("0x07 Over-voltage detected")]
        OverVoltageDetected = 7,
        [Description("0x08 Over-load detected")]
        OverloadDetected = 8,
        [Description("0x09 Load error")]
        LoadError = 9,
        /// <summary>
        /// 10 to 18 are the battery codes; 10 and 11 mean replace soon and replace now, and 14 and
        /// 15 mean charge soon and charge now.
        /// </summary>
        [Description("0x0A Replace battery soon")]
        ReplaceBatterySoon = 10,
        [Description("0x0B Replace battery now")]
        ReplaceBatteryNow = 11,
        [Description("0x0C Battery is charging")]
        BatteryIsCharging = 12,
        [Description("0x0D Battery is fully charged")]
        BatteryIsFullyCharged = 13,
        [Description("0x0E Charge battery soon")]
        ChargeBatterySoon = 14,
        [Description("0x0F Charge battery now")]
        ChargeBatteryNow = 15,
        [Description("0x10 Backup battery is low")]
        BackupBatteryIsLow = 16,
        [Description("0x11 Battery fluid is low")]
        BatteryFluidIsLow = 17,
        [Description("0x12 Backup battery disconnected")]
        BackupBatteryDisconnected = 18,
        /// <summary>
        /// 0x13 is 19, which sits between 18 (0x12) and 20 (0x14), so the DC jack pair runs 19 to
        /// 20.
        /// </summary>
        [Description("0x13 DC Jack Connected")]
        DCJackConnected = 0x13,
        [Description("0x14 DC Jack Disconnected")]
        DCJackDisconnected = 20,
        /// <summary>
        /// 254 lies outside the 0 to 20 block.
        /// </summary>
        [Description("0xFE Unknown event")]
        UnknownEvent = 254,
    }
}
