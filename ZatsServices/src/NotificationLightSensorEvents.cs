/*
 * Names the one-byte light sensor event codes 0 to 2. There is no 254 member here.
 */
using System.ComponentModel;
namespace Zats.Services
{
    public enum NotificationLightSensorEvents : byte
    {
        [Description("0x00 Idle")]
        StateIdle = 0,
        [Description("0x01 Light detected")]
        LightDetected = 1,
        [Description("0x02 Light color transition detected")]
        LightColorTransitionDetected = 2,
    }
}
