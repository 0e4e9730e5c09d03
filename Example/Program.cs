// The test-system services (ZatsServices) as a test system calls them; the devices and hosts are the stand-ins of stubs/.
using StandIns;
using Zats.Services;
using ZWave.Enums;
using ZWave.Layers;

Alias a1 = new Alias(1), a2 = new Alias(2);
using var chip = new ChipInterface();                                    // node 2's programming interface (127.0.0.1:4901)
var dm = new DeviceManager();                                            // a controller and an end device on one radio
dm.InitDevices(new List<DeviceHost> { new() { SName = "COM3" }, new() { SName = "COM4", PName = "127.0.0.1" } },
    new[] { new TerminalDeviceMappingAttribute(1, LibTypes.ControllerStaticLib), new TerminalDeviceMappingAttribute(2, LibTypes.SlaveLib) });
dm.ConnectDevices();
Console.WriteLine($"devices connected: {dm.GetDevice(a1).IsConnected}, {dm.GetDevice(a2).IsConnected}");

var ias = new InstantAsyncService(dm);                                   // include node 2
var add = ias.AddNode(a1); ias.SetLearnMode(a2);
byte id = add.WaitCompletedSignal().NodeId;
Console.WriteLine($"inclusion: node {id}");
var cs = new ComplianceService(dm); cs.SendDataSettings.SetCRC16(a1, true);
Console.WriteLine($"send data with CRC-16: {cs.SendData(a1, new Node(id), new byte[] { 0x20, 0x01, 0xFF }).TransmitStatus}");
// Firmware update meta data support is turned on for alias 2 before the controller sends it the
// update image.
new FirmwareUpdateMD(dm).EnableSupport(5, a2);
string image = Path.GetTempFileName();
// The image holds 100 bytes counting up from 0 to 99; FirmwareUpdateV5 is given only its file
// path.
File.WriteAllBytes(image, Enumerable.Range(0, 100).Select(i => (byte)i).ToArray());
Console.WriteLine($"firmware update MD: status 0x{cs.FirmwareUpdateV5(a1, new Node(id), image):X2}");

using var dut = new DebugConsole(dm.GetDevice(a2), 0x0712);              // node 2's debug console on TCP
var ddm = new DebugDeviceManager();
// The debug manager knows one TCP device at the debug console's port, under id 1, which
// ConnectDevices then picks.
ddm.InitDevices(new List<DeviceHost> { new() { SName = $"127.0.0.1:{dut.Port}", SType = InterfaceTypes.TCP } }, new SortedList<int, string> { { 1, null } });
ddm.ConnectDevices(new[] { 1 });
var ds = new DebugService(ddm, dm);
Console.WriteLine($"debug console \"a ZW\": {ds.Request(a1, "a ZW", 500).ReceivedText.TrimEnd()}; InitDUT: 0x{(byte)ds.InitDUT(a1):X2}");

// The empty callback drops every status line the programmer tool reports.
dm.ProgrammingProvider = new ProgrammingAlphaProvider(Path.Combine(AppContext.BaseDirectory, "ProgrammerTool.dll"), (ok, line) => { });
var ps = new ProgrammerService(dm);
string sample = Path.Combine(Path.GetTempPath(), "sample.hex");
File.WriteAllText(sample, ":00000001FF");
// Two 32-byte keys, each written as 64 hex characters: the public one runs 0x80 to 0x9F and the
// private one 0x40 to 0x5F.
string puk = Convert.ToHexString(Enumerable.Range(0x80, 32).Select(i => (byte)i).ToArray()), prk = Convert.ToHexString(Enumerable.Range(0x40, 32).Select(i => (byte)i).ToArray());
ps.ProgramSample(a2, puk, prk, sample);
Console.WriteLine($"program sample with key pair: DSK {Convert.ToHexString(dm.GetDSK(a2, 16))}, PRK {Convert.ToHexString(ps.GetPRK(a2))}");
// The home id written through the programmer is printed next to the one read back from the chip's
// interface.
Console.WriteLine($"SetHomeId: {ps.SetHomeId(a2, new byte[] { 0xC0, 0xFF, 0xEE, 0x01 })} (chip's home id {Chip.Load("127.0.0.1").HomeId})");
var power = ps.GetPowerMeasure(a2, 1000);
Console.WriteLine($"power measure: {power.Current} mA, {power.Power} mW, {power.Voltage} V over {power.AveragedOver} ms");

using var host = new EmulatedDeviceHost();                               // the emulated-device host over HTTP
var edm = new EmulatedDeviceManager(new[] { host.Address });
// One device with id 1 is configured: a door lock library reached over HTTP at the host's address.
edm.InitDevices(new List<UnknownDevice> { new UnknownDevice(1, null, new[] { Libraries.DoorLock }, ChipSeries.Default, InterfaceTypes.HTTP, "EU", DevKits.Default, null, null) });
Console.WriteLine($"emulated device host: connect {edm.ConnectDevices(new[] { 1 })} (host holds {string.Join(", ", host.Devices)})");
// The request is addressed to device 1, and the host records each request under the id of the
// device it targets.
edm.SendRequest(1, "SendNif", 2);
Console.WriteLine($"emulated device host: request kept as {host.Calls[1].Single()}");
// Resetting the configured state removes devices from the host, and the count left is printed.
edm.ResetConfiguredState();
Console.WriteLine($"emulated device host: reset, {host.Devices.Count} devices left");
