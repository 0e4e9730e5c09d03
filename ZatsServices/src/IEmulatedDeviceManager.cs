/*
 * Declares device lifecycle calls that take numbered or described devices, plus a request call
 * that names a method as a string and passes loosely typed arguments.
 */
using System.Collections.Generic;

namespace Zats.Services {
    public interface IEmulatedDeviceManager {
        bool ConnectDevices(int[] devicesNumbers);

        void FinalizeDevices();

        void InitDevices(List<UnknownDevice> required);

        void ResetConfiguredState();


        /// <summary>
        /// methodParams is a params object array, so any number of arguments, including none, can
        /// follow the method name.
        /// </summary>
        void SendRequest(int deviceNo, string method, params object[] methodParams);
    }
}
