using System.Linq;
using Zats.Services;
using ZWave.Layers;

namespace Tests.Services
{
    /// <summary>
    /// A test bench: a DeviceManager with one stand-in module per library asked for, device numbers from 1.
    /// </summary>
    static class Bench
    {
        public static DeviceManager Create(params LibTypes[] libraries)
        {
            var manager = new DeviceManager();
            var hosts = libraries.Select((l, i) => new DeviceHost { SName = "SIM" + i }).ToList();
            manager.InitDevices(hosts, libraries.Select((l, i) => new TerminalDeviceMappingAttribute(i + 1, l)));
            manager.ConnectDevices();
            return manager;
        }

        /// <summary>
        /// Includes the end device into the controller's network as a user does: add mode on one, learn mode on the other.
        /// </summary>
        public static BasicResult.AddNode Include(DeviceManager manager, int controller, int endDevice)
        {
            var service = new InstantAsyncService(manager);
            var add = service.AddNode(new Alias(controller));
            var learn = service.SetLearnMode(new Alias(endDevice));
            learn.WaitCompletedSignal();
            return add.WaitCompletedSignal();
        }
    }
}
