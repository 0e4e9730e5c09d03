/*
 * Names the one-byte notification type codes, 1 to 22, with Descriptions giving each hex code and
 * label. Each event enum in this namespace lists the events for one of these types, and two alias
 * names share values with existing members.
 */
using System.ComponentModel;
namespace Zats.Services
{
    /// <summary>
    /// No member has the value 0, so default(NotificationTypeNames) is an undefined value and
    /// ToString gives "0".
    /// </summary>
    public enum NotificationTypeNames : byte
    {
        /// <summary>
        /// Each Description repeats the value in hex, as 0x0A beside 10 for EmergencyAlarm.
        /// </summary>
        [Description("0x01 Smoke Alarm")]
        SmokeAlarm = 0x01,
        [Description("0x02 CO Alarm")]
        COAlarm = 0x02,
        [Description("0x03 CO2 Alarm")]
        CO2Alarm = 0x03,
        [Description("0x04 Heat Alarm")]
        HeatAlarm = 4,
        [Description("0x05 Water Alarm")]
        WaterAlarm = 5,
        [Description("0x06 Access Control")]
        AccessControl = 0x06,
        [Description("0x07 Home Security")]
        HomeSecurity = 7,
        [Description("0x08 Power Management")]
        PowerManagement = 8,
        [Description("0x09 System")]
        System = 9,
        [Description("0x0A Emergency Alarm")]
        EmergencyAlarm = 10,
        [Description("0x0B Clock")]
        Clock = 11,
        [Description("0x0C Appliance")]
        Appliance = 12,
        [Description("0x0D Home Health")]
        HomeHealth = 13,
        [Description("0x0E Siren")]
        Siren = 14,
        [Description("0x0F Water Valve")]
        WaterValve = 15,
        [Description("0x10 Weather Alarm")]
        WeatherAlarm = 16,
        [Description("0x11 Irrigation")]
        Irrigation = 17,
        [Description("0x12 Gas Alarm")]
        GasAlarm = 18,
        [Description("0x13 Pest Control")]
        PestControl = 19,
        [Description("0x14 Light Sensor")]
        LightSensor = 20,
        [Description("0x15 Water Quality Monitoring")]
        WaterQualityMonitoring = 21,
        [Description("0x16 Home Monitoring")]
        HomeMonitoring = 22,
        // Names the front end uses.
        Access_Control = AccessControl,
        /// <summary>
        /// Access_Control shares 6 with AccessControl, and Burglar shares 7 with HomeSecurity, and
        /// neither alias has a Description. With two names on one value, ToString returns only one,
        /// and which one is not fixed.
        /// </summary>
        Burglar = HomeSecurity
    }
}
