using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using Zats.Services;
using ZWave.Enums;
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
            // The variable is set for the whole process, so it holds for every later call in this
            // test run.
            Environment.SetEnvironmentVariable("ZATS_PROGRAMMER_STATE", state);
            // ZATS_PROGRAMMER, when set, gives the tool path; otherwise ProgrammerTool.dll beside
            // the test assembly is used.
            string tool = Environment.GetEnvironmentVariable("ZATS_PROGRAMMER") ?? Path.Combine(AppContext.BaseDirectory, "ProgrammerTool.dll");
            using var chip = new ChipInterface();
            var log = new List<string>();
            // Every text the provider reports is kept, so the missing-image case below can be
            // checked by its message.
            var dm = new DeviceManager { ProgrammingProvider = new ProgrammingAlphaProvider(tool, (ok, text) => log.Add(text)) };
            dm.InitDevices(new List<DeviceHost> { new DeviceHost { SName = "SIM0", PName = "127.0.0.1" } }, new[] { new TerminalDeviceMappingAttribute(1, LibTypes.SlaveLib) });
            dm.ConnectDevices();
            var service = new ProgrammerService(dm);
            Alias a1 = new Alias(1);
            string image = Path.Combine(state, "sample.hex");
            // An end-of-file record alone (count 0, type 01), so the image holds no data.
            File.WriteAllText(image, ":00000001FF");
            // The private key counts 0x40 to 0x5F and the public key 0x80 to 0x9F, 32 bytes each,
            // so the assertions can tell them apart.
            byte[] prk = Enumerable.Range(0x40, 32).Select(i => (byte)i).ToArray(), puk = Enumerable.Range(0x80, 32).Select(i => (byte)i).ToArray();

            service.ProgramSample(a1, Utils.Tools.GetHex(puk), Utils.Tools.GetHex(prk), image);

            // The DSK read back is expected to be the first 16 bytes of the public key passed in.
            Assert.Equal(puk.Take(16), dm.GetDSK(a1, 16));
            Assert.Equal(prk, service.GetPRK(a1));
            Assert.Equal("S2 key pair: present", service.GetSecurityStatusInfo(a1));
            // SetHomeId is expected to return 0, and the chip then holds the home id as the
            // unspaced hex text C0FFEE01.
            Assert.Equal(0, service.SetHomeId(a1, new byte[] { 0xC0, 0xFF, 0xEE, 0x01 }));
            Chip chipState = Chip.Load("127.0.0.1");
            Assert.Equal("C0FFEE01", chipState.HomeId);
            (chipState.CurrentMa, chipState.VoltageV) = (2.5, 3.2);
            chipState.Save("127.0.0.1");
            // The current and voltage saved just above are what this measure is expected to
            // report.
            var power = service.GetPowerMeasure(a1, 1000);
            Assert.True(power.Completed);
            // AveragedOver echoes the 1000 passed in, and Power is current times voltage: 2.5 ×
            // 3.2 = 8.
            Assert.Equal((1000, 2.5f, 8f, 3.2f), (power.AveragedOver, power.Current, power.Power, power.Voltage));
            Assert.Equal(2, dm.GetDevice(a1).NodeIdBaseType);
            // A path that does not exist is expected not to throw; the failure shows only as a
            // logged text containing "image not found".
            service.ProgramSample(a1, image + ".missing");
            Assert.Contains(log, l => l.Contains("image not found"));
            var unplugged = new DeviceHostClient(new DeviceHost { SName = "/dev/zats-none", PName = "/dev/zats-none-p" }, new ApplicationLayer());
            // Device paths that do not exist make an unplugged client, for which SetHomeId is
            // expected to return 1.
            Assert.Equal(1, dm.SetHomeId(unplugged, new byte[] { 0xC0, 0xFF, 0xEE, 0x02 }));
        }

        /// <summary>
        /// The bootloader files a caller hands the services: the newest file in one folder that matches the pattern.
        /// </summary>
        private class BootloaderFolder : IFileSystemManager
        {
            public string BasePath { get; set; }
            public Profile CurrentProfile { get; set; }
            public string GetLatestFilePath(Libraries lib, ChipSeries chipSeries, string frequency, string ending, DevKits devKit, params string[] regexFilters) => null;
            public string GetLatestFilePath(Libraries lib, ChipSeries chipSeries, string frequency, DevKits devKit, params string[] regexFilters) => null;
            /// <summary>
            /// Only this overload looks at files: it lists BasePath by the filter and returns the
            /// most recently written match, or null when none matches.
            /// </summary>
            public string GetLatestFilePath(string filter, DevKits devKit, params string[] regexFilters) =>
                new DirectoryInfo(BasePath).GetFiles(filter).OrderBy(f => f.LastWriteTime).LastOrDefault()?.FullName;
        }

        [Fact]
        public void ProgrammingAlpha_ChipSeriesRenewedDskBootloaderKeysEraseAndBackUp()
        {
            string state = Directory.CreateTempSubdirectory().FullName;
            Environment.SetEnvironmentVariable("ZATS_PROGRAMMER_STATE", state);
            string tool = Environment.GetEnvironmentVariable("ZATS_PROGRAMMER") ?? Path.Combine(AppContext.BaseDirectory, "ProgrammerTool.dll");
            using var chip = new ChipInterface();
            var provider = new ProgrammingAlphaProvider(tool, null);
            var dm = new DeviceManager { ProgrammingProvider = provider, FileSystemManager = new BootloaderFolder { BasePath = state } };
            dm.InitDevices(new List<DeviceHost> { new DeviceHost { SName = "SIM0", PName = "127.0.0.1" } }, new[] { new TerminalDeviceMappingAttribute(1, LibTypes.SlaveLib) });
            dm.ConnectDevices();
            var service = new ProgrammerService(dm);
            Alias a1 = new Alias(1);
            DeviceHostClient client = dm.GetDeviceHostClient(a1);
            string image = Path.Combine(state, "sample.hex"), bootloader = Path.Combine(state, "ota-bootloader-ZW050x.s37");
            File.WriteAllText(image, ":00000001FF");
            File.WriteAllText(bootloader, "S9030000FC");
            // Seeds the chip with a signature and NVM bytes, so the test can check the series read
            // from it and that programming clears the NVM.
            new Chip { Signature = "7F1F0401", Nvm = "0102" }.Save("127.0.0.1");

            Assert.Equal(ChipSeries.ZW050x, provider.GetChipSeries(client));
            // Programming with the flag true is expected to return 0 and leave the chip with no
            // NVM text.
            Assert.Equal(0, provider.ProgramSample(client, image, true, null, null));
            Assert.Null(Chip.Load("127.0.0.1").Nvm);
            service.LoadDSK(a1);
            byte[] dsk = dm.GetDSK(a1, 16);
            Assert.Equal(16, dsk.Length);
            service.RenewDsk(a1);
            // RenewDsk must change the DSK: the 16 bytes read after it differ from those loaded by
            // LoadDSK.
            Assert.NotEqual(dsk, dm.GetDSK(a1, 16));

            // The key files are expected in a Resources folder beside the services assembly, and
            // both paths end up as the chip's tokens.
            string resources = Path.Combine(Path.GetDirectoryName(typeof(ProgrammerService).Assembly.Location), "Resources");
            Assert.Equal(0, service.ProgramSampleWithBootloaderKeys(a1, image));
            Assert.Equal(new[] { Path.Combine(resources, "sample_encrypt.key"), Path.Combine(resources, "sample_sign.key-tokens.txt") }, Chip.Load("127.0.0.1").Tokens);
            // The bootloader file is found through BootloaderFolder, so the .s37 file written
            // above becomes the chip's image.
            Assert.Equal(0, service.ProgramOTABootloader(a1));
            Assert.Equal(bootloader, Chip.Load("127.0.0.1").Image);

            Assert.Equal(0, provider.EraseSample(client));
            Assert.False(provider.HasFirmware(client));
            Chip erased = Chip.Load("127.0.0.1");
            erased.Nvm = "0A0B";
            erased.Save("127.0.0.1");
            string backUp = Path.Combine(state, "nvm backup.hex");
            // The backup path holds a space, and the file is expected to hold the chip's NVM text
            // unchanged.
            Assert.Equal(0, provider.BackUpSample(client, backUp));
            Assert.Equal("0A0B", File.ReadAllText(backUp));
            Assert.Equal(ChipSeries.ZW050x, provider.GetChipSeries(client));
            // A backup into a folder that does not exist gives a nonzero code.
            Assert.NotEqual(0, provider.BackUpSample(client, Path.Combine(state, "missing", "nvm.hex")));
            File.WriteAllText(Path.Combine(state, "extern_eep.hex"), "0102");
            // Even with an extern_eep.hex in the state folder, programming a missing image returns
            // a nonzero code.
            Assert.NotEqual(0, provider.ProgramSample(client, image + ".missing", false, null, null));
        }

        [Fact]
        public void DeviceHostClient_TcpOnPort4901AndSerial()
        {
            using var chip = new ChipInterface();
            // A host name given with type COM is expected to come out as a TCP client, checked
            // below.
            var tcp = new DeviceHostClient(new DeviceHost { SName = "127.0.0.1", SType = InterfaceTypes.COM }, new ApplicationLayer());
            tcp.SClient.Connect();
            Assert.Equal(InterfaceTypes.TCP, (InterfaceTypes)tcp.Host.SType);
            // Sends EF 00 02 and waits up to 1000 for a reply whose first byte may be anything and
            // whose second byte is exactly 1.
            Assert.Equal(new byte[] { 0x00, 0x01, 0x02 }, tcp.SClient.Request(new byte[] { 0xEF, 0x00, 0x02 }, new[] { Utils.ByteIndex.AnyValue, (Utils.ByteIndex)(byte)1 }, 1000).Payload);
            tcp.SClient.Disconnect();

            var serial = new DeviceHostClient(new DeviceHost { SName = "/dev/zats-none", PName = "/dev/zats-none-p", Alias = "A", SArgs = "x" }, new ApplicationLayer());
            var source = (SerialPortDataSource)serial.SClient.DataSource;
            // Device paths give serial sources: the S source keeps the host's Alias and SArgs and
            // runs at 115200 baud.
            Assert.Equal((ZWave.Enums.BaudRates._115200, "A", "x"), (source.BaudRate, source.Alias, source.Args));
            // The P source carries no Args.
            Assert.Null(((SerialPortDataSource)serial.PClient.DataSource).Args);
        }
    }
}
