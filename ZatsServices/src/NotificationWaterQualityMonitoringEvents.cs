/*
 * Names the one-byte water quality monitoring event codes 0 to 17, covering chemical alarms and
 * empty states, flow shortages, ongoing operations, tank levels and a collective disorder. There
 * is no 254 member here.
 */
using System.ComponentModel;
namespace Zats.Services
{
    /// <summary>
    /// Values run 0 to 17 without gaps, so every byte in that range names a member.
    /// </summary>
    public enum NotificationWaterQualityMonitoringEvents : byte
    {
        [Description("0x00 Idle")]
        StateIdle = 0,
        [Description("0x01 Chlorine alarm")]
        ChlorineAlarm = 1,
        [Description("0x02 Acidity (pH) alarm")]
        Acidity_pH_Alarm = 2,
        [Description("0x03 Water Oxidation alarm")]
        WaterOxidationAlarm = 3,
        [Description("0x04 Chlorine empty")]
        ChlorineEmpty = 4,
        [Description("0x05 Acidity (pH) empty")]
        Acidity_pH_Empty = 5,
        [Description("0x06 Waterflow measureing station shortage detected")]
        WaterflowMeasuringStationShortageDetected = 6,
        [Description("0x07 Waterflow clear water shortage detected")]
        WaterflowClearWaterShortageDetected = 7,
        [Description("0x08 Desinfection system error detected")]
        DisinfectionSystemErrorDetected = 8,
        [Description("0x09 Filter cleaning ongoing")]
        FilterCleaningOngoing = 9,
        [Description("0x0A heating operation ongoing")]
        HeatingOperationOngoing = 10,
        [Description("0x0B Filter pump operation ongoing")]
        FilterPumpOperationOngoing = 11,
        [Description("0x0C Freshwater operation ongoing")]
        FreshwaterOperationOngoing = 12,
        [Description("0x0D Dry protection operation active")]
        DryProtectionOperationActive = 13,
        /// <summary>
        /// 14 to 16 give the tank level as empty, unknown or full.
        /// </summary>
        [Description("0x0E Water tank is empty")]
        WaterTankIsEmpty = 14,
        [Description("0x0F Water tank level is unknown")]
        WaterTankLevelIsUnknown = 15,
        [Description("0x10 Water tank is full")]
        WaterTankIsFull = 16,
        /// <summary>
        /// 17 is the highest value, so a cast of 254 here is undefined and ToString gives "254".
        /// </summary>
        [Description("0x11 Collective disorder")]
        CollectiveDisorder = 17,
    }
}
