/*
 * Implements the progress abort interface by forwarding an abort either to the open device with a
 * given serial device name or to the frontend manager.
 */
using EmulatorFrontendWpf.Manager;

namespace EmulatorFrontendWpf.Utils
{
    public class ProgressManager : JsonRPC.Shared.Interfaces.IProgressManager
    {
        public void DeviceAbort(string serialDevice)
        {
            var devicemodel = EmulatorFrontendManager.Instance.GetOpenDeviceDataModel(serialDevice);

            // Aborts only when the device is open and busy; otherwise the call does nothing.
            if (devicemodel != null && devicemodel.Manager.isBusy)
            {
                devicemodel.Manager.ProgressFormAbort();
            }
        }

        public void GlobalAbort()
        {
            if (EmulatorFrontendManager.Instance.isBusy)
            {
                EmulatorFrontendManager.Instance.ProgressFormAbort();
            }
        }
    }
}
