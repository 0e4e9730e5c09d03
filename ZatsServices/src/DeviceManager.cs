/*
 * Keeps the devices of a test by device number, each bound to a board taken from the bench list by
 * InitDevices and connected or disconnected as a group. The other members read those clients by
 * number: smart-start flags and loaded DSKs are kept in per-number sets and maps, firmware update
 * support installs response handlers on a device, and the programming members hand the client to
 * ProgrammingProvider. InitDevices must run before any lookup, and FinalizeDevices empties the
 * clients so InitDevices can be run again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Utils.UI.Enums;
using ZWave;
using ZWave.BasicApplication;
using ZWave.BasicApplication.Devices;
using ZWave.BasicApplication.Operations;
using ZWave.Devices;
using ZWave.Enums;
using ZWave.Layers;

namespace Zats.Services
{
    /// <summary>
    /// The Z-Wave devices of a test: one DeviceHostClient per required device (by its number), made on a board of
    /// the bench; the settings the services send and include with; smart start, firmware update support and the
    /// programming of the boards (through the programming provider).
    /// </summary>
    public class DeviceManager : DeviceManagerBase
    {
        /// <summary>
        /// Sorted by device number, so ConnectDevices and FinalizeDevices visit devices in
        /// ascending number order.
        /// </summary>
        private readonly SortedList<int, DeviceHostClient> _clients = new SortedList<int, DeviceHostClient>();
        private readonly Dictionary<int, byte[]> _dsks = new Dictionary<int, byte[]>();
        /// <summary>
        /// Guarded by a lock on itself, as smart start may be switched from other threads.
        /// </summary>
        private readonly HashSet<int> _smartStartEnabled = new HashSet<int>();
        /// <summary>
        /// One medium shared by the layers of every device this manager creates.
        /// </summary>
        private readonly RadioMedium _medium = new RadioMedium();

        public ISendDataSettings SendDataSettings { get; }
        public IIncludeSettings IncludeSettings { get; } = new IncludeSettings();
        public IFileSystemManager FileSystemManager { get; set; }
        public IProgrammingProvider ProgrammingProvider { get; set; }
        public List<ZatsTestCaseOptionsAttribute> Options { get; } = new List<ZatsTestCaseOptionsAttribute>();

        public DeviceManager()
        {
            // Set here rather than in an initializer because the settings take this manager, which
            // a property initializer cannot reference.
            SendDataSettings = new SendDataSettings(this);
        }

        /// <summary>
        /// Takes a board for each required device: the one with the device's alias, else one without an alias.
        /// The device is a controller, a bridge controller or an end device as its library asks.
        /// </summary>
        public void InitDevices(List<DeviceHost> available, IEnumerable<DeviceMappingAttribute> required)
        {
            foreach (DeviceMappingAttribute mapping in required)
            {
                // A mapping with an empty alias skips the first search and takes the first board
                // that has no alias.
                DeviceHost host = available.FirstOrDefault(h => !string.IsNullOrEmpty(mapping.Alias) && h.Alias == mapping.Alias)
                    ?? available.FirstOrDefault(h => string.IsNullOrEmpty(h.Alias));
                if (host == null)
                {
                    // Devices mapped before the failing one stay in the clients and keep their
                    // boards.
                    throw new InvalidOperationException($"No board for device {mapping.Number}");
                }
                // Removing the board from the caller's list keeps two mappings from sharing it;
                // the caller's list is changed.
                available.Remove(host);
                // ControllerStaticLib, ControllerPortableLib and Controller all become a static
                // controller; any library not matched here becomes an end device.
                Libraries library = mapping.Library == LibTypes.ControllerBridgeLib ? Libraries.ControllerBridgeLib
                    : mapping.Library == LibTypes.ControllerStaticLib || mapping.Library == LibTypes.ControllerPortableLib || mapping.Library == LibTypes.Controller
                    ? Libraries.ControllerStaticLib : Libraries.EndDeviceLib;
                DeviceHostClient client = new DeviceHostClient(host, new BasicApplicationLayer(library, _medium), new ApplicationLayer())
                {
                    DeviceNumber = mapping.Number,
                    DevKit = mapping.DevKit,
                    Library = library
                };
                // SortedList.Add throws when two mappings share a device number.
                _clients.Add(mapping.Number, client);
            }
        }

        public void ConnectDevices()
        {
            foreach (DeviceHostClient client in _clients.Values)
            {
                // Either client may be absent; null ones are skipped.
                client.SClient?.Connect();
                client.PClient?.Connect();
            }
        }

        public void FinalizeDevices()
        {
            foreach (DeviceHostClient client in _clients.Values)
            {
                client.SClient?.Disconnect();
                client.PClient?.Disconnect();
            }
            _clients.Clear();
        }

        public DeviceHostClient GetDeviceHostClient(Alias deviceNumber)
        {
            // An unknown device number gives null instead of throwing.
            return _clients.TryGetValue(deviceNumber.Value, out DeviceHostClient client) ? client : null;
        }

        public Device GetDevice(Alias deviceNumber)
        {
            // Null both for an unknown number and for a client whose SClient is not a Device.
            return GetDeviceHostClient(deviceNumber)?.SClient as Device;
        }

        #region Inclusion

        public void EnableSmartStart(Alias deviceNumber)
        {
            lock (_smartStartEnabled)
            {
                // Adding a number twice leaves one entry, and removing an absent number does
                // nothing.
                _smartStartEnabled.Add(deviceNumber.Value);
            }
        }

        public void DisableSmartStart(Alias deviceNumber)
        {
            lock (_smartStartEnabled)
            {
                _smartStartEnabled.Remove(deviceNumber.Value);
            }
        }

        public bool IsSmartStartEnabled(Alias deviceNumber)
        {
            lock (_smartStartEnabled)
            {
                return _smartStartEnabled.Contains(deviceNumber.Value);
            }
        }

        /// <summary>
        /// The first bytes of the device's DSK (2: the PIN a user types at an S2 inclusion); null when no DSK was loaded.
        /// </summary>
        public byte[] GetDSK(Alias deviceNumber, int length)
        {
            // A length beyond the DSK's size returns the whole DSK.
            return _dsks.TryGetValue(deviceNumber.Value, out byte[] dsk) && dsk != null ? dsk.Take(length).ToArray() : null;
        }

        public void LoadDSK(Alias deviceNumber)
        {
            LoadDSK(GetDeviceHostClient(deviceNumber));
        }

        /// <summary>
        /// Reads the DSK from the board's programming interface.
        /// </summary>
        public void LoadDSK(DeviceHostClient deviceHostClient)
        {
            // With no programming provider set, null is stored, so GetDSK then returns null for
            // this device.
            _dsks[deviceHostClient.DeviceNumber] = ProgrammingProvider?.GetDsk(deviceHostClient);
        }

        public void LogNetworkKeys(Alias deviceNumber, Node node)
        {
            SecuritySchemes[] schemes = GetDevice(deviceNumber)?.Network.GetSecuritySchemes(node);
            // "none" is logged both for an unknown device and when no schemes come back.
            Log($"{deviceNumber}: keys of node {node.Id}: {(schemes == null ? "none" : string.Join(", ", schemes))}", LogLevels.Warning);
        }

        public void ReportTestFramesAndExtensionOverrides(Alias deviceNumber)
        {
            Log($"{deviceNumber}: no test frame or extension overrides", LogLevels.Default);
        }

        #endregion

        #region Firmware update support

        public void EnableFirmwareUpdateMD(Alias[] devices)
        {
            EnableFirmwareUpdateSupport(devices, 1);
        }

        /// <summary>
        /// The devices answer the Firmware Update Meta Data command class in the given version: a Meta Data Get
        /// with the report of the firmware they hold; a Request Get with "accepted", after which they fetch the
        /// fragments from the requesting node, store the image and report whether its checksum is right.
        /// </summary>
        public List<ActionToken> EnableFirmwareUpdateSupport(Alias[] devices, byte version)
        {
            List<ActionToken> tokens = new List<ActionToken>();
            foreach (Alias alias in devices)
            {
                Device device = GetDevice(alias);
                // One image per device, shared by both handlers below: the Meta Data report
                // checksums it, and a finished fetch replaces it, so a later Get reports the new
                // image's checksum.
                byte[] firmware = new byte[0];
                tokens.Add(device.ResponseData((options, dst, src, cmd) =>
                {
                    ushort crc = Utils.Tools.ZW_CreateCrc16(firmware, firmware.Length, null, 0);
                    // The checksum goes high byte first; with version 1 the report is these 8
                    // bytes.
                    List<byte> report = new List<byte> { 0x7A, 0x02, 0x00, 0x00, 0x00, 0x00, (byte)(crc >> 8), (byte)crc };
                    if (version >= 3)
                    {
                        // Version 3 or higher makes the report 12 bytes, and version 5 or higher
                        // adds one more for 13.
                        report.AddRange(new byte[] { 0xFF, 0x00, 0x00, 40 });
                    }
                    if (version >= 5)
                    {
                        report.Add(0x01);
                    }
                    return report.ToArray();
                }, TransmitOptions.Ack, new byte[] { 0x7A, 0x01 }));
                tokens.Add(device.ResponseData((options, dst, src, cmd) =>
                {
                    // The checksum the requester announced is bytes 6 and 7 of the Request Get.
                    byte[] checksum = cmd.Skip(6).Take(2).ToArray();
                    // Read from bytes 9 and 10, high byte first, when the request is long enough:
                    // 0x00 0x50 gives 80; a version below 3 or a shorter request gives 40.
                    int fragmentSize = version >= 3 && cmd.Length >= 11 ? (cmd[9] << 8) | cmd[10] : 40;
                    // The fetch runs on a pool thread so this handler can return its answer before
                    // the fragments are requested.
                    ThreadPool.QueueUserWorkItem(_ => FetchFirmware(device, src, checksum, fragmentSize, image => firmware = image));
                    return new byte[] { 0x7A, 0x04, 0xFF };
                }, TransmitOptions.Ack, new byte[] { 0x7A, 0x03 }));
            }
            return tokens;
        }

        private static void FetchFirmware(Device device, NodeTag source, byte[] checksum, int fragmentSize, Action<byte[]> store)
        {
            // The pause gives the answer to the Request Get time to go out before the first
            // fragment is asked for.
            Thread.Sleep(200);
            List<byte> image = new List<byte>();
            for (int reportNumber = 1; ; reportNumber++)
            {
                // Report numbers start at 1 and go high byte first; each reply is awaited for at
                // most 10000.
                RequestDataResult report = device.RequestData(source, new byte[] { 0x7A, 0x05, 0x01, (byte)(reportNumber >> 8), (byte)reportNumber },
                    TransmitOptions.Ack, null, new byte[] { 0x7A, 0x06 }, 10000);
                // A missing or too short reply ends the update with an empty stored image and
                // sends no status report.
                if (report.Command == null || report.Command.Length < 6)
                {
                    store(new byte[0]);
                    return;
                }
                // Drops the four leading bytes and the two trailing ones: a 46-byte report adds 40
                // bytes to the image.
                image.AddRange(report.Command.Skip(4).Take(report.Command.Length - 6));
                // Bit 0x80 of byte 2 marks the last report.
                if ((report.Command[2] & 0x80) != 0)
                {
                    break;
                }
            }
            byte[] firmware = image.ToArray();
            ushort crc = Utils.Tools.ZW_CreateCrc16(firmware, firmware.Length, null, 0);
            // Compared high byte first, the same order used in the Meta Data report.
            bool isValid = checksum.Length == 2 && checksum[0] == (byte)(crc >> 8) && checksum[1] == (byte)crc;
            store(firmware);
            // 0xFF reports a matching checksum and 0x00 a mismatch; the image is stored either
            // way.
            device.SendData(source, new byte[] { 0x7A, 0x07, (byte)(isValid ? 0xFF : 0x00) }, TransmitOptions.Ack);
        }

        #endregion

        #region Programming

        public int RunProgrammerWithArgs(DeviceHostClient deviceHostClient, string args)
        {
            // The programming members call ProgrammingProvider directly, so it must be set before
            // any of them is used.
            return ProgrammingProvider.Run(deviceHostClient, args);
        }

        public int ProgramBootLoader(DeviceHostClient deviceHostClient, string[] tokenPaths, string bootLoaderPath)
        {
            return ProgrammingProvider.ProgramBootLoader(deviceHostClient, tokenPaths, bootLoaderPath);
        }

        public int ProgramSampleWithBootLoaderKeys(DeviceHostClient deviceHostClient, string samplePath, string[] tokenPaths)
        {
            return ProgrammingProvider.ProgramSampleWithBootLoaderKeys(deviceHostClient, samplePath, tokenPaths);
        }

        public int ProgramSampleWithBootLoaderImageAndKeys(DeviceHostClient deviceHostClient, string samplePath, string[] tokenPaths, string bootLoaderPath)
        {
            return ProgrammingProvider.ProgramSampleWithBootLoaderImageAndKeys(deviceHostClient, samplePath, tokenPaths, bootLoaderPath);
        }

        /// <summary>
        /// Programs the sample image; an S2 key pair is added when both keys are given.
        /// </summary>
        public void ProgramSample(DeviceHostClient deviceHostClient, string samplePath, byte[] privateKey, byte[] publicKey)
        {
            // The key pair is flagged for use only when both keys are non-null; a single key is
            // passed along unflagged.
            ProgrammingProvider.ProgramSample(deviceHostClient, samplePath, privateKey != null && publicKey != null, privateKey, publicKey);
        }

        public void RenewDsk(DeviceHostClient deviceHostClient)
        {
            ProgrammingProvider.RenewDsk(deviceHostClient);
        }

        public void ResetSample(DeviceHostClient deviceHostClient)
        {
            ProgrammingProvider.ResetSample(deviceHostClient);
        }

        public int SetHomeId(DeviceHostClient deviceHostClient, byte[] homeId)
        {
            return ProgrammingProvider.SetHomeId(deviceHostClient, homeId);
        }

        public string GetPowerMeasure(DeviceHostClient deviceHostClient, int windowLenght)
        {
            return ProgrammingProvider.GetPowerMeasure(deviceHostClient, windowLenght);
        }

        public byte[] GetPRK(Alias deviceNumber)
        {
            // An unknown device number passes a null client to the provider.
            return ProgrammingProvider.GetPrk(GetDeviceHostClient(deviceNumber));
        }

        public string GetSecurityStatusInfo(Alias deviceNumber)
        {
            return ProgrammingProvider.GetSecurityStatusInfo(GetDeviceHostClient(deviceNumber));
        }

        /// <summary>
        /// Makes a GBL image of the hex file with the key files of the sample bootloader (in the hex file's folder);
        /// the GBL file's path, or null when the tool failed.
        /// </summary>
        public string GblCreateCustom(string hexFilePath, string gblFilePath)
        {
            // The key files are looked for in the folder of the hex file, resolved to a full path
            // first.
            string folder = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(hexFilePath));
            int ret = ProgrammingProvider.GblCreate(hexFilePath, gblFilePath, System.IO.Path.Combine(folder, "sample_sign.key-tokens.txt"),
                System.IO.Path.Combine(folder, "sample_encrypt.key"));
            // The provider returns 0 on success; any other value yields null.
            return ret == 0 ? gblFilePath : null;
        }

        /// <summary>
        /// The libraries a host drives through the serial API (the sample applications run on their own).
        /// </summary>
        public bool IsSerialApi(Libraries library)
        {
            // Other libraries are treated as sample applications that run on their own.
            return library == Libraries.ControllerStaticLib || library == Libraries.ControllerBridgeLib || library == Libraries.EndDeviceLib;
        }

        public bool IsOptionDisabled(ZWaveSet parameter, int number)
        {
            // An option with no numbers disables the parameter for every device; otherwise only
            // for the listed ones, so an option listing 2 and 3 disables it for number 3 but not
            // for number 1.
            return Options.Any(o => o.Parameter == parameter && !o.IsEnabled && (o.Numbers == null || o.Numbers.Length == 0 || o.Numbers.Contains(number)));
        }

        #endregion
    }
}
