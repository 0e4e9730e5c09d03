/*
 * Names nine IMA value kinds with consecutive codes 0x00 through 0x08, one code each.
 */
namespace Zats.Services
{
    public enum IMAtypes
    {
        RouteChanged = 0x00,
        TransmissionTime = 0x01,
        LastWorkingRoute = 0x02,
        RSSI = 0x03,
        AckChannel = 0x04,
        TransmitChannel = 0x05,
        RoutingScheme = 0x06,
        RoutingAttempts = 0x07,
        LastFailedLink = 0x08
    }
}
