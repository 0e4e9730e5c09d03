/*
 * Names the one-byte water valve event codes, 0 to 6 plus 254 for an unknown event, each with its
 * hex code and label.
 */
using System.ComponentModel;
namespace Zats.Services
{
    public enum NotificationWaterValveEvents : byte
    {
        [Description("0x00 Idle")]
        StateIdle = 0,
        [Description("0x01 Valve operation")]
        ValveOperation = 1,
        [Description("0x02 Master valve operation")]
        MasterValveOperation = 2,
        /// <summary>
        /// From 3 to 6, each fault takes an odd value for a valve and the next even value for the
        /// master valve.
        /// </summary>
        [Description("0x03 Valve short circiut")]
        ValveShortCircuit = 3,
        [Description("0x04 Master valve short circuit")]
        MasterValveShortCircuit = 4,
        [Description("0x05 Valve current alarm")]
        ValveCurrentAlarm = 5,
        [Description("0x06 Master valve current alarm")]
        MasterValveCurrentAlarm = 6,
        [Description("0xFE Unknown event")]
        UnknownEvent = 254,
    }
}
