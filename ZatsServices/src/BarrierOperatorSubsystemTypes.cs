/*
 * Barrier operator subsystem kinds as byte codes, with front-end aliases mapped onto the audible
 * and visual values.
 */
using System.ComponentModel;

namespace Zats.Services
{
    public enum BarrierOperatorSubsystemTypes : byte
    {
        [Description("0x00 Reserved")]
        Reserved = 0x00,

        [Description("0x01 Audible notification")]
        AudibleNotification = 0x01,

        [Description("0x02 Visual notification")]
        VisualNotification = 0x02,
        // Names the front end uses.
        BarrierEventSignalingSubsystem = VisualNotification,
        /// <summary>
        /// Equals AudibleNotification (0x01); aliases add names, not codes.
        /// </summary>
        BarrierPositionIndicatorAndAudibleNotificationSubsystem = AudibleNotification
    }
}
