using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using Zats.Services;
using ZWave.Layers;
using ZWave.Layers.Application;

namespace Tests.Services
{
    public class ProgrammerServiceTests
    {
        [Fact]
        public void ProgrammingAlpha_ImageWithKeysDskPrkHomeIdAndPower()
        {
            string state = Directory.CreateTempSubdirectory().FullName;
            Environment.SetEnvironmentVariable("ZATS_PROGRAMMER_STATE", state);
            string tool = Environment.GetEnvironmentVariable("ZATS_PROGRAMMER") ?? Path.Combine(AppContext.BaseDirectory, "ProgrammerTool.dll");
            using var chip = new ChipInterface();
            var log = new List<string>();
            var dm = new DeviceManager { ProgrammingProvider = new ProgrammingAlphaProvider(tool, (ok, text) => log.Add(text)) };
            dm.InitDevices(new List<DeviceHost> { new DeviceHost { SName = "SIM0", PName = "127.0.0.1" } }, new[] { new TerminalDeviceMappingAttribute(1, LibTypes.SlaveLib) });
            dm.ConnectDevices();
            var service = new ProgrammerService(dm);
            Alias a1 = new Alias(1);
            string image = Path.Combine(state, "sample.hex");
            File.WriteAllText(image, ":00000001FF");
            byte[] prk = Enumerable.Range(0x40, 32).Select(i => (byte)i).ToArray(), puk = Enumerable.Range(0x80, 32).Select(i => (byte)i).ToArray();

            service.ProgramSample(a1, Utils.Tools.GetHex(puk), Utils.Tools.GetHex(prk), image);

            Assert.Equal(puk.Take(16), dm.GetDSK(a1, 16));
            Assert.Equal(prk, service.GetPRK(a1));
            Assert.Equal("S2 key pair: present", service.GetSecurityStatusInfo(a1));
            Assert.Equal(0, service.SetHomeId(a1, new byte[] { 0xC0, 0xFF, 0xEE, 0x01 }));
            Chip chipState = Chip.Load("127.0.0.1");
            Assert.Equal("C0FFEE01", chipState.HomeId);
            (chipState.CurrentMa, chipState.VoltageV) = (2.5, 3.2);
            chipState.Save("127.0.0.1");
            var power = service.GetPowerMeasure(a1, 1000);
            Assert.True(power.Completed);
            Assert.Equal((1000, 2.5f, 8f, 3.2f), (power.AveragedOver, power.Current, power.Power, power.Voltage));
            Assert.Equal(2, dm.GetDevice(a1).NodeIdBaseType);
            service.ProgramSample(a1, image + ".missing");
            Assert.Contains(log, l => l.Contains("image not found"));
        }

        [Fact]
        public void DeviceHostClient_TcpOnPort4901AndSerial()
        {
            using var chip = new ChipInterface();
            var tcp = new DeviceHostClient(new DeviceHost { SName = "127.0.0.1", SType = InterfaceTypes.COM }, new ApplicationLayer());
            tcp.SClient.Connect();
            Assert.Equal(InterfaceTypes.TCP, (InterfaceTypes)tcp.Host.SType);
            Assert.Equal(new byte[] { 0x00, 0x01, 0x02 }, tcp.SClient.Request(new byte[] { 0xEF, 0x00, 0x02 }, new[] { Utils.ByteIndex.AnyValue, (Utils.ByteIndex)(byte)1 }, 1000).Payload);
            tcp.SClient.Disconnect();

            var serial = new DeviceHostClient(new DeviceHost { SName = "/dev/zats-none", PName = "/dev/zats-none-p", Alias = "A", SArgs = "x" }, new ApplicationLayer());
            var source = (SerialPortDataSource)serial.SClient.DataSource;
            Assert.Equal((ZWave.Enums.BaudRates._115200, "A", "x"), (source.BaudRate, source.Alias, source.Args));
            Assert.Null(((SerialPortDataSource)serial.PClient.DataSource).Args);
        }
    }
}
