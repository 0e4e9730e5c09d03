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
        // A chip's programming interface answers each frame 0xEF 0x00 <command> with <any> 0x01 <command>.
        static byte[] Chip(byte[] frame) => frame.Length >= 3 && frame[0] == 0xEF ? new byte[] { 0x00, 0x01, frame[2] } : null;

        [Fact]
        public void ProgrammingAlpha_ImageWithKeysDskPrkHomeIdAndPower()
        {
            string state = Directory.CreateTempSubdirectory().FullName;
            Environment.SetEnvironmentVariable("ZATS_PROGRAMMER_STATE", state);
            string tool = Environment.GetEnvironmentVariable("ZATS_PROGRAMMER") ?? Path.Combine(AppContext.BaseDirectory, "ProgrammerTool.dll");
            using var chip = new TcpPeer(4901, Chip);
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
            Assert.Equal(ChipSeries.Default, dm.ProgrammingProvider.GetChipSeries(dm.GetDeviceHostClient(a1)));
            Assert.Equal(0, service.SetHomeId(a1, new byte[] { 0xC0, 0xFF, 0xEE, 0x01 }));
            Assert.Contains(chip.Received, f => f.SequenceEqual(new byte[] { 0xEF, 0x00, 0x06, 0x00, 0xC0, 0xFF, 0xEE, 0x01 }));
            string chipState = Path.Combine(state, "127_0_0_1.json");
            File.WriteAllText(chipState, File.ReadAllText(chipState).Replace("\"CurrentMa\":0", "\"CurrentMa\":2.5").Replace("\"VoltageV\":0", "\"VoltageV\":3.2"));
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
            using var chip = new TcpPeer(4901, Chip);
            var tcp = new DeviceHostClient(new DeviceHost { SName = "127.0.0.1", SType = InterfaceTypes.COM }, new ApplicationLayer());
            tcp.SClient.Connect();
            Assert.Equal(InterfaceTypes.TCP, (InterfaceTypes)tcp.Host.SType);
            Assert.Equal(new byte[] { 0x00, 0x01, 0x01 }, tcp.SClient.Request(new byte[] { 0xEF, 0x00, 0x01 }, new[] { Utils.ByteIndex.AnyValue, (Utils.ByteIndex)(byte)1 }, 1000).Payload);
            tcp.SClient.Disconnect();

            var serial = new DeviceHostClient(new DeviceHost { SName = "/dev/zats-none", PName = "/dev/zats-none-p", Alias = "A", SArgs = "x" }, new ApplicationLayer());
            var source = (SerialPortDataSource)serial.SClient.DataSource;
            Assert.Equal((ZWave.Enums.BaudRates._115200, "A", "x"), (source.BaudRate, source.Alias, source.Args));
            Assert.Null(((SerialPortDataSource)serial.PClient.DataSource).Args);
        }
    }
}
