/*
 * Loads and saves the serial device list as JSON in application settings, and finds a device by
 * port name among the manager's devices.
 */
using System.Linq;
using EmulatorFrontendWpf.Manager;
using EmulatorFrontendWpf.Models;

namespace EmulatorFrontendWpf.Utils
{
    public static class SerialDeviceUtils
    {
        public static SerialDevices LoadSerialDevices()
        {
            var serialDevices = JsonUtils.JsonStr2Obj<SerialDevices>(Properties.Settings.Default.SerialDevices);

            // Missing or empty settings give an empty device list instead of null.
            if (serialDevices == null)
            {
                serialDevices = new SerialDevices();
            }

            if (serialDevices.Devices == null)
            {
                serialDevices.Devices = new System.Collections.ObjectModel.ObservableCollection<SerialDeviceEx>();
            }


            for (int i = 0; i < serialDevices.Devices.Count; i++)
            {
                if (serialDevices.Devices[i] == null)
                {
                    serialDevices.Devices.RemoveAt(i);
                    // Steps back after a removal so the element that moved into index i is checked
                    // too.
                    i--;
                }
            }

            return serialDevices;
        }

        public static void Save(SerialDevices serialDevices)
        {
            Properties.Settings.Default.SerialDevices = JsonUtils.Obj2JsonStr(serialDevices);
            Properties.Settings.Default.Save();
        }

        public static SerialDeviceEx GetDeviceByPort(string port)
        {
            // Returns the first device whose SName equals the port, or null if none does.
            return EmulatorFrontendManager.Instance.SerialDevices.ToList().Find(x => x.SName == port);
        }
    }
}
