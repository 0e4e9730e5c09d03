/*
 * Names the one-byte appliance notification event codes, each with a Description holding its hex
 * code and a label. From 6 to 19, each step of a program takes an even value and its failure takes
 * the next odd value, as 6 Supplying water and 7 Water supply failure.
 */
using System.ComponentModel;
namespace Zats.Services
{
    public enum NotificationApplianceEvents : byte
    {
        [Description("0x00 Idle")]
        StateIdle = 0,
        [Description("0x01 Program started")]
        ProgramStarted = 1,
        [Description("0x02 Program in progress")]
        ProgramInProgress = 2,
        [Description("0x03 Program completed")]
        ProgramCompleted = 3,
        [Description("0x04 Replace main filter")]
        ReplaceMainFilter = 4,
        [Description("0x06 Supplying water")]
        SupplyingWater = 6,
        [Description("0x08 Boiling")]
        Boiling = 8,
        [Description("0x0A Washing")]
        Washing = 10,
        [Description("0x0C Rinsing")]
        Rinsing = 12,
        [Description("0x0E Draining")]
        Draining = 14,
        [Description("0x10 Spinning")]
        Spinning = 16,
        [Description("0x12 Drying")]
        Drying = 18,
        /// <summary>
        /// The failure members are declared after all the progress members, but each has an
        /// explicit value, so declaration order changes no number. Enum.GetValues still returns
        /// them sorted by value, with 5 between 4 and 6.
        /// </summary>
        [Description("0x05 Failure to set target temperture")]
        FailureToSetTargetTemperature = 5,
        [Description("0x07 Water supply failure")]
        WaterSupplyFailure = 7,
        [Description("0x09 Boiling failure")]
        BoilingFailure = 9,
        [Description("0x0B Washing failure")]
        WashingFailure = 11,
        [Description("0x0D Rinsing failure")]
        RinsingFailure = 13,
        [Description("0x0F Draining failure")]
        DrainingFailure = 15,
        [Description("0x11 Spinning failure")]
        SpinningFailure = 17,
        [Description("0x13 Drying failure")]
        DryingFailure = 19,
        [Description("0x14 Fan failure")]
        FanFailure = 20,
        [Description("0x15 Compressor failure")]
        CompressorFailure = 21,
        /// <summary>
        /// 254 stands apart from the 0 to 21 range used by the other members.
        /// </summary>
        [Description("0xFE Unknown event")]
        UnknownEvent = 254,
    }
}
