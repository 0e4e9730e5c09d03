using System.Collections.Generic;
using System.Threading;
using Xunit;
using Zats.Services;
using ZWave.Layers;

namespace Tests.Services
{
    public class DebugServiceTests
    {
        [Fact]
        public void DebugChannel_TextCommandsInitDutAndInclusion()
        {
            var dm = Bench.Create(LibTypes.ControllerStaticLib, LibTypes.SlaveLib);
            using var dut = TcpPeer.Console(line => line switch
            {
                "a ZW" => "ZW Firmware ID: 0712\r",
                "echo hi" => "hi\r",
                "a LearnModeStart" => ThreadPool.QueueUserWorkItem(_ => dm.GetDevice(new Alias(2)).SetLearnMode(ZWave.Enums.LearnModes.LearnModeClassic, false, 5000)) ? null : null,
                _ => null
            });
            var debugDevices = new DebugDeviceManager();
            debugDevices.InitDevices(new List<DeviceHost> { new DeviceHost { SName = $"127.0.0.1:{dut.Port}", SType = InterfaceTypes.TCP } }, new SortedList<int, string> { { 1, null } });
            debugDevices.ConnectDevices(new[] { 1 });
            var service = new DebugService(debugDevices, dm);
            Alias console = new Alias(1), controller = new Alias(1);

            Assert.Equal("hi\r", service.Request(console, "echo hi", 1000).ReceivedText);
            var receive = service.Receive(console, 5000);
            dut.Push("boot\r");
            Assert.Equal("boot\r", receive.WaitCompletedSignal().ReceivedText);
            Assert.Equal(0x12, (byte)service.InitDUT(console));
            Assert.Contains(dut.Received, r => System.Text.Encoding.ASCII.GetString(r) == "a Reset\r");

            Assert.Equal(2, service.AddDUT(controller, console, Modes.NodeAny).NodeId);
            Assert.Equal(2, service.RemoveDUT(controller, console, Modes.NodeAny).NodeId);
            Assert.Equal(0, dm.GetDevice(new Alias(2)).Id);
        }
    }
}
