/*
 * Names the one-byte home health event codes for bed position, posture, air quality, sleep and
 * falls, plus 254 for an unknown event. Each member carries a Description with its hex code and
 * label.
 */
using System.ComponentModel;
namespace Zats.Services
{
    public enum NotificationHomeHealthEvents : byte
    {
        [Description("0x00 Idle")]
        StateIdle = 0,
        [Description("0x01 Leaving bed")]
        LeavingBed = 1,
        [Description("0x02 Sitting on bed")]
        SittingOnBed = 2,
        [Description("0x03 Lying on bed")]
        LyingOnBed = 3,
        /// <summary>
        /// SittingOnBedEdge is 5 but is declared before PostureChanged, which is 4; only the
        /// explicit values matter.
        /// </summary>
        [Description("0x05 Sitting on bed edge")]
        SittingOnBedEdge = 5,
        [Description("0x04 Posture changed")]
        PostureChanged = 4,
        [Description("0x06 Volatile organic compound level")]
        VolatileOrganicCompoundLevel = 6,
        [Description("0x07 Sleep apnea detected")]
        SleepApneaDetected = 7,
        /// <summary>
        /// The member names for the sleep stages add detail that the Description labels do not;
        /// code that shows the label shows only the stage number.
        /// </summary>
        [Description("0x08 Sleep stage 0 detected")]
        SleepStage0Detected_Dreaming_REM = 8,
        [Description("0x09 Sleep state 1 detetced")]
        SleepStage1Detected_LightSleep_nonREM1 = 9,
        [Description("0x0A Sleep stage 2 detected")]
        SleepStage2Detected_MediumSleep_nonREM2 = 10,
        [Description("0x0B Sleep stage 3 detected")]
        SleepStage3Detected_DeepSleep_nonREM3 = 11,
        [Description("0x0C Fall detected")]
        FallDetected = 12,
        [Description("0xFE Unknown event")]
        UnknownEvent = 254,
    }
}
