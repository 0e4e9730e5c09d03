/*
 * Names the one-byte home monitoring event codes 0 to 2. This enum has no 254 member, so casting
 * 254 here gives an undefined value.
 */
using System.ComponentModel;
namespace Zats.Services
{
    public enum NotificationHomeMonitoringEvents : byte
    {
        [Description("0x00 Idle")]
        StateIdle = 0,
        [Description("0x01 Home occupied (location provided)")]
        HomeOccupiedWithLocation = 1,
        [Description("0x02 Home occupied")]
        HomeOccupied = 2,
    }
}
