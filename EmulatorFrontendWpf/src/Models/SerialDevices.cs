/*
 * Holds an observable collection of serial devices, null until assigned.
 */
using System.Collections.ObjectModel;

namespace EmulatorFrontendWpf.Models
{
    public class SerialDevices
    {
        public ObservableCollection<SerialDeviceEx> Devices;

        public SerialDevices()
        {

        }
    }
}
