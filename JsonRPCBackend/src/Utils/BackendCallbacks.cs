/*
 * Installed by Program as the emulator's DeviceDataUpdate delegate. It finds which serial device
 * owns the changed CommandClassSupport and forwards its endpoint and support data to the frontend.
 */
using JsonRPC.Backend.Proxies;
using JsonRPC.Shared.Connections;
using Zats.Services;

namespace JsonRPC.Backend.Utils
{
    public static class BackendCallbacks
    {
        public static void DeviceDataUpdate(CommandClassSupport commandClassSupport)
        {
            BackendServicesProxy services = new BackendServicesProxy(WSClients.Client());
            string? serialDevice = EmulatorBase.Utils.EmulatorUtils.Instance.GetSerialDeviceFromSupportInstance(commandClassSupport);
            // An instance with no matching serial device yields null, and nothing is sent.
            if (serialDevice != null)
            {
                services.DeviceDataUpdate(serialDevice, commandClassSupport.EndPoint, commandClassSupport.CommandClassSupportData);
            }
        }
    }
}
