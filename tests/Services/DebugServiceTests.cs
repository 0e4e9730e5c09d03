using System.Collections.Generic;
using StandIns;
using Xunit;
using Zats.Services;
using ZWave.Layers;

namespace Tests.Services
{
    public class DebugServiceTests
    {
        [Fact]
        public void DebugChannel_RequestInitDutReceiveAndInclusion()
        {
            var dm = Bench.Create(LibTypes.ControllerStaticLib, LibTypes.SlaveLib);
            using var dut = new DebugConsole(dm.GetDevice(new Alias(2)), 0x0712);
            var debugDevices = new DebugDeviceManager();
            // Maps console number 1 to a null value.
            debugDevices.InitDevices(new List<DeviceHost> { new DeviceHost { SName = $"127.0.0.1:{dut.Port}", SType = InterfaceTypes.TCP } }, new SortedList<int, string> { { 1, null } });
            debugDevices.ConnectDevices(new[] { 1 });
            var service = new DebugService(debugDevices, dm);
            // Both are number 1, but in different managers: the debug consoles and the bench
            // devices.
            Alias console = new Alias(1), controller = new Alias(1);

            Assert.Equal("ZW Firmware ID: 0712\r", service.Request(console, "a ZW", 1000).ReceivedText);
            Assert.Equal(0x12, (byte)service.InitDUT(console));
            Assert.Equal(1, dut.Resets);
            // No console 2 was connected, so InitDUT gives 0.
            Assert.Equal(0, (byte)service.InitDUT(new Alias(2)));

            // Started before AddDUT so it catches the learn-mode text the DUT prints while being
            // included.
            var receive = service.Receive(console, 5000);
            Assert.Equal(2, service.AddDUT(controller, console, Modes.NodeAny).NodeId);
            Assert.Equal("Learn mode Done: node 2\r", receive.WaitCompletedSignal().ReceivedText);
            Assert.Equal(2, service.RemoveDUT(controller, console, Modes.NodeAny).NodeId);
            // Removal leaves the DUT's module with node ID 0.
            Assert.Equal(0, dm.GetDevice(new Alias(2)).Id);
        }
    }
}
