/*
 * Exposes programming, bootloader, DSK, home ID, reset and power-measurement operations for a
 * device chosen by Alias, and forwards each one to the injected DeviceManager. Each public method
 * first looks up the DeviceHostClient for the alias. The bootloader helpers then choose an image
 * file and an encrypt/sign key pair, and DeviceManager does the flashing. After a sample is
 * programmed, a shared refresh step reloads the DSK and re-queries the device. PowerMeasureResult
 * turns the text that DeviceManager.GetPowerMeasure returns into typed values.
 */
using System;
using System.IO;
using System.Linq;
using ZWave;
using ZWave.BasicApplication.Enums;
using System.Globalization;
using System.Reflection;
using ZWave.Truck;
using ZWave.Channel;

namespace Zats.Services
{
    /// <summary>
    /// Holds no state of its own apart from DeviceManager, so every call goes straight through to
    /// it.
    /// </summary>
    public class ProgrammerService
    {
        /// <summary>
        /// The sample pair is used for OTA bootloaders and for chip series without "ZG14". The ZG14
        /// pair is used only when the chip series contains "ZG14". They are bare file names, looked
        /// up first beside the chosen bootloader image and then in the Resources folder.
        /// </summary>
        private const string SampleEncryptKeyFileName = "sample_encrypt.key";
        private const string SampleSignKeyFileName = "sample_sign.key-tokens.txt";
        private const string ControllerEncryptKeyFileName = "zg14_encrypt.key";
        private const string ControllerSignKeyFileName = "zg14_sign.key-tokens.txt";

        /// <summary>
        /// Set once in the constructor and used by every method; the constructor does not check it
        /// for null.
        /// </summary>
        private DeviceManager DeviceManager { get; set; }

        public ProgrammerService(DeviceManager deviceManager)
        {
            DeviceManager = deviceManager;
        }
        /// <summary>
        /// Get port/path of device
        /// </summary>
        /// <param name="deviceNumber"></param>
        /// <returns></returns>
        public String GetDevicePort(Alias deviceNumber)
        {
            // An unknown alias gives an empty string rather than null, so callers can test with
            // string.IsNullOrEmpty.
            var dev = String.Empty;
            var device = DeviceManager.GetDevice(deviceNumber);
            if (device != null)
                dev = device.DataSource.SourceName;
            return dev;
        }

        public int RunProgrammerProcess(Alias deviceNumber, string args)
        {
            DeviceHostClient deviceClient = DeviceManager.GetDeviceHostClient(deviceNumber);

            // Puts "-c" and the host's PName in front of the caller's arguments, with a space
            // between. For example, args "-v" becomes "-c <PName> -v".
            var argStr = $"-c {deviceClient.Host.PName} " + args;

            DeviceManager.Log("Wait for background programming process to complete...", Utils.UI.Enums.LogLevels.Default);

            // Returns DeviceManager's integer result unchanged. The log line above is written
            // before the call, because the call waits for the external process to finish.
            return DeviceManager.RunProgrammerWithArgs(deviceClient, argStr);
        }

        public void LoadDSK(Alias deviceNumber)
        {
            DeviceManager.LoadDSK(deviceNumber);
        }

        public byte[] GetPRK(Alias deviceNumber)
        {
            return DeviceManager.GetPRK(deviceNumber);
        }

        public string GetSecurityStatusInfo(Alias deviceNumber)
        {
            return DeviceManager.GetSecurityStatusInfo(deviceNumber);
        }
        /// <summary>
        /// Tries each file name pattern in order and keeps the first one that resolves to an
        /// existing file. Keys are taken from that file's folder, or from the Resources folder
        /// beside the executing assembly when they are not there. The incoming ret value is
        /// replaced when a file is found.
        /// </summary>
        private BootloaderPath GetBootloaderPath(DevKits devKit, string[] regexFilters, BootloaderPath ret, DeviceHostClient deviceClient, string[] fileNamePatterns, string encryptKeyFileName, string signKeyFileName)
        {
            string fileName = null;
            // Order matters: the chip-specific pattern comes first and the fixed combined-image
            // name is the fallback. The loop stops at the first match.
            foreach (var fileNamePattern in fileNamePatterns)
            {
                fileName = DeviceManager.FileSystemManager.GetLatestFilePath(fileNamePattern, devKit, regexFilters);
                if (fileName != null && File.Exists(fileName))
                    break;
            }
            // Checked again after the loop, because the last pattern tried may also have failed.
            if (fileName != null && File.Exists(fileName))
            {
                ret = new BootloaderPath()
                {
                    EncryptKey = Path.Combine(Path.GetDirectoryName(fileName), encryptKeyFileName),
                    SignKey = Path.Combine(Path.GetDirectoryName(fileName), signKeyFileName),
                    Bootloader = fileName
                };


                // The Resources fallback path is not checked for existence, so a missing key file
                // only shows up when DeviceManager uses it.
                if (!File.Exists(ret.EncryptKey))
                {
                    var workFolder = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Resources");
                    ret.EncryptKey = Path.Combine(workFolder, encryptKeyFileName);
                }

                if (!File.Exists(ret.SignKey))
                {
                    var workFolder = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Resources");
                    ret.SignKey = Path.Combine(workFolder, signKeyFileName);
                }
            }
            else
            {
                // Reached when no pattern resolves to a file; the message names the host's chip
                // series.
                AssertionException.Throw($"Bootloader file for {deviceClient.Host.ChipSeries} not found");
            }

            return ret;
        }

        /// <summary>
        /// Returns key paths only: both keys point into the Resources folder and the Bootloader
        /// property stays unset. Callers must therefore use it only where no bootloader image is
        /// needed.
        /// </summary>
        private BootloaderPath GetBootloaderKeysPath(DevKits devKit, string[] regexFilters, BootloaderPath ret, DeviceHostClient deviceClient, string[] fileNamePatterns, string encryptKeyFileName, string signKeyFileName)
        {
            string fileName = null;
            foreach (var fileNamePattern in fileNamePatterns)
            {
                fileName = DeviceManager.FileSystemManager.GetLatestFilePath(fileNamePattern, devKit, regexFilters);
                if (fileName != null && File.Exists(fileName))
                    break;
            }
            // A new object is built whether or not the search above finds a file.
            ret = new BootloaderPath();
            var workFolder = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Resources");
            ret.EncryptKey = Path.Combine(workFolder, encryptKeyFileName);
            ret.SignKey = Path.Combine(workFolder, signKeyFileName);

            return ret;
        }

        /// <summary>
        /// Method returns the recommended bootloader path for given parameters
        /// </summary>
        /// <param name="deviceNumber"></param>
        /// <param name="devKit"></param>
        /// <param name="regexFilters"></param>
        /// <returns></returns>
        private BootloaderPath GetOTABootloaderPath(Alias deviceNumber, DevKits devKit, params string[] regexFilters)
        {
            BootloaderPath ret = null;

            DeviceHostClient deviceClient = DeviceManager.GetDeviceHostClient(deviceNumber);

            // OTA images always use the sample key pair, whatever the chip series. The second name
            // is the fallback image used when no chip-specific match exists.
            var fileNamePatterns = new string[] { $"ota-*{deviceClient.Host.ChipSeries}*.s37", "OTA-bootloader-fg13-combined.s37" };
            ret = GetBootloaderPath(devKit, regexFilters, ret, deviceClient, fileNamePatterns, SampleEncryptKeyFileName, SampleSignKeyFileName);

            return ret;
        }

        private BootloaderPath GetOTWBootloaderPath(Alias deviceNumber, DevKits devKit, params string[] regexFilters)
        {
            BootloaderPath ret = null;

            DeviceHostClient deviceClient = DeviceManager.GetDeviceHostClient(deviceNumber);
            // A case-sensitive substring test. Any series name containing "ZG14" selects the fg14
            // fallback image and the ZG14 key files; all other series use fg13 and the sample
            // keys.
            if (deviceClient.Host.ChipSeries.Contains("ZG14"))
            {
                var fileNamePatterns = new string[] { $"otw-*{deviceClient.Host.ChipSeries}*.s37", "OTW-bootloader-fg14-combined.s37" };
                ret = GetBootloaderPath(devKit, regexFilters, ret, deviceClient, fileNamePatterns, ControllerEncryptKeyFileName, ControllerSignKeyFileName);
            }
            else
            {
                var fileNamePatterns = new string[] { $"otw-*{deviceClient.Host.ChipSeries}*.s37", "OTW-bootloader-fg13-combined.s37" };
                ret = GetBootloaderPath(devKit, regexFilters, ret, deviceClient, fileNamePatterns, SampleEncryptKeyFileName, SampleSignKeyFileName);
            }

            return ret;
        }

        /// <summary>
        /// Makes the same ZG14 versus other choice as GetOTWBootloaderPath, but returns only
        /// Resources key paths with no image.
        /// </summary>
        private BootloaderPath GetBootloaderKeysPath(Alias deviceNumber, DevKits devKit, params string[] regexFilters)
        {
            BootloaderPath ret = null;

            DeviceHostClient deviceClient = DeviceManager.GetDeviceHostClient(deviceNumber);
            if (deviceClient.Host.ChipSeries.Contains("ZG14"))
            {
                var fileNamePatterns = new string[] { $"otw-*{deviceClient.Host.ChipSeries}*.s37", "OTW-bootloader-fg14-combined.s37" };
                ret = GetBootloaderKeysPath(devKit, regexFilters, ret, deviceClient, fileNamePatterns, ControllerEncryptKeyFileName, ControllerSignKeyFileName);
            }
            else
            {
                var fileNamePatterns = new string[] { $"otw-*{deviceClient.Host.ChipSeries}*.s37", "OTW-bootloader-fg13-combined.s37" };
                ret = GetBootloaderKeysPath(devKit, regexFilters, ret, deviceClient, fileNamePatterns, SampleEncryptKeyFileName, SampleSignKeyFileName);
            }

            return ret;
        }

        /// <summary>
        /// Series 2 chips does not have a bootloader installed in flash.
        /// It can only be installed using debugger/programmer. 
        /// In cases like an end device performing an OTA Firmware update, 
        /// the external, antirollback protected bootloader, will program the bootloader in flash, 
        /// overwriting the initial bootloader (referred to as a “femtoloader”),
        /// and execution will jump to the newly installed bootloader. 
        /// If bootloading of the OTA image succeeds then bootloading of the new application image will proceed.
        /// 
        /// Note: There is a one-time corner case when an end device is first manufactured second-gen ZGM113
        /// when no bootloader will be present at all, not even the femtoloader. 
        /// In order to ease OTA Firmware Update of this product, the manufacturing flow must include 
        /// programming of the external bootloader that got latest OTA fixes.
        /// </summary>
        public int ProgramOTABootloader(Alias deviceNumber)
        {
            DeviceHostClient deviceClient = DeviceManager.GetDeviceHostClient(deviceNumber);
            // DevKits.Default with no regex filters, so the file search applies no extra
            // filtering.
            BootloaderPath bootloaderPath = GetOTABootloaderPath(deviceNumber, DevKits.Default);
            return DeviceManager.ProgramBootLoader(deviceClient, new string[] { bootloaderPath.EncryptKey, bootloaderPath.SignKey }, bootloaderPath.Bootloader);
        }

        public int ProgramOTWBootloader(Alias deviceNumber)
        {
            DeviceHostClient deviceClient = DeviceManager.GetDeviceHostClient(deviceNumber);
            BootloaderPath bootloaderPath = GetOTWBootloaderPath(deviceNumber, DevKits.Default);
            return DeviceManager.ProgramBootLoader(deviceClient, new string[] { bootloaderPath.EncryptKey, bootloaderPath.SignKey }, bootloaderPath.Bootloader);
        }

        /// <summary>
        /// Program sample and do module fixing with bootloader keys
        /// </summary>
        /// <param name="deviceNumber"></param>
        public int ProgramSampleWithBootloaderKeys(Alias deviceNumber, string filePath)
        {
            // The client is fetched before programming so the same instance is passed to the
            // refresh step afterwards.
            DeviceHostClient deviceClient = DeviceManager.GetDeviceHostClient(deviceNumber);
            BootloaderPath bootloaderPath = GetBootloaderKeysPath(deviceNumber, DevKits.Default);
            // Uses only the key paths; the Bootloader field of bootloaderPath is null here and is
            // not passed.
            var ret = DeviceManager.ProgramSampleWithBootLoaderKeys(deviceClient, filePath, new string[] { bootloaderPath.EncryptKey, bootloaderPath.SignKey });
            UpdateDeviceHostClientAfterProgramSample(deviceNumber, deviceClient);
            return ret;
        }

        /// <summary>
        /// Program sample and do module fixing with OTA bootloader and keys
        /// <para>It is suitable only for OTA purposes</para>
        /// </summary>
        /// <param name="deviceNumber"></param>
        public int ProgramSampleWithOTABootloaderImageAndKeys(Alias deviceNumber, string filePath)
        {
            DeviceHostClient deviceClient = DeviceManager.GetDeviceHostClient(deviceNumber);
            BootloaderPath bootloaderPath = GetOTABootloaderPath(deviceNumber, DevKits.Default);
            // Passes both keys and the OTA image, so the sample and the bootloader are written in
            // one DeviceManager call.
            var ret = DeviceManager.ProgramSampleWithBootLoaderImageAndKeys(deviceClient, filePath, new string[] { bootloaderPath.EncryptKey, bootloaderPath.SignKey }, bootloaderPath.Bootloader);
            UpdateDeviceHostClientAfterProgramSample(deviceNumber, deviceClient);
            return ret;
        }
        /// <summary>
        /// Program sample and do module fixing with OTWB bootloader and keys
        /// <para>It is suitable only for EMBED purposes</para>
        /// </summary>
        /// <param name="deviceNumber"></param>
        public int ProgramSampleWithOTWBootloaderImageAndKeys(Alias deviceNumber, string filePath)
        {
            DeviceHostClient deviceClient = DeviceManager.GetDeviceHostClient(deviceNumber);
            BootloaderPath bootloaderPath = GetOTWBootloaderPath(deviceNumber, DevKits.Default);
            var ret = DeviceManager.ProgramSampleWithBootLoaderImageAndKeys(deviceClient, filePath, new string[] { bootloaderPath.EncryptKey, bootloaderPath.SignKey }, bootloaderPath.Bootloader);
            UpdateDeviceHostClientAfterProgramSample(deviceNumber, deviceClient);
            return ret;
        }

        /// <summary>
        /// Called after each sample-programming path. It reloads the DSK from the client and then,
        /// if the device object exists, reads its version again.
        /// </summary>
        private void UpdateDeviceHostClientAfterProgramSample(Alias deviceNumber, DeviceHostClient deviceHostClient)
        {
            DeviceManager.LoadDSK(deviceHostClient);
            var device = DeviceManager.GetDevice(deviceNumber);
            if (device != null)
            {
                device.GetVersion();
                // Switches to 16-bit node ID base only for Serial API libraries, and only when the
                // NodeIdBase2 option is not disabled for this device number. Other libraries keep
                // their default.
                if (DeviceManager.IsSerialApi(device.Library) && !DeviceManager.IsOptionDisabled(ZWaveSet.NodeIdBase2, deviceNumber.Value))
                    device.SerialApiSetNodeIdBaseType((byte)NodeIdBaseTypes.NodeIdBaseType16bit);
            }
        }

        public void ProgramSample(Alias deviceNumber, string filePath)
        {
            ProgramSample(deviceNumber, null, null, filePath);
        }

        /// <summary>
        /// Keys are passed only when both convert to exactly 32 bytes or are null. If either has
        /// another length, both are dropped.
        /// </summary>
        public void ProgramSample(Alias deviceNumber, string publicKey, string privateKey, string filePath)
        {
            DeviceHostClient deviceClient = DeviceManager.GetDeviceHostClient(deviceNumber);
            byte[] privateKeyBytes = null;
            byte[] publicKeyBytes = null;

            try
            {
                // Any exception from the conversion is swallowed and programming still goes ahead.
                // Whatever was assigned before the throw is kept.
                privateKeyBytes = Utils.Tools.GetBytes(privateKey);
                publicKeyBytes = Utils.Tools.GetBytes(publicKey);

                // For example, a 32-byte private key with a 16-byte public key clears both, so
                // DeviceManager receives two nulls.
                if ((privateKeyBytes != null && privateKeyBytes.Length != 32)
                    || (publicKeyBytes != null && publicKeyBytes.Length != 32))
                {
                    privateKeyBytes = null;
                    publicKeyBytes = null;
                }
            }
            catch { }
            // Programming always runs, with or without keys, and is followed by the same refresh
            // as the other sample paths.
            DeviceManager.ProgramSample(deviceClient, filePath, privateKeyBytes, publicKeyBytes);
            UpdateDeviceHostClientAfterProgramSample(deviceNumber, deviceClient);
        }

        public void RenewDsk(Alias deviceNumber)
        {
            DeviceHostClient deviceClient = DeviceManager.GetDeviceHostClient(deviceNumber);
            // The DSK is reloaded right after renewal so later LoadDSK-based reads see the new
            // value. Unlike the programming refresh, this path does not change the node ID base
            // type.
            DeviceManager.RenewDsk(deviceClient);
            DeviceManager.LoadDSK(deviceClient);
            var device = DeviceManager.GetDevice(deviceNumber);
            if (device != null)
            {
                device.GetVersion();
            }
        }

        private string GblCreateWithCustomKeys(string hexFilePath)
        {
            // The replacement is case-sensitive and covers every ".hex" in the name. For example,
            // "C:\fw\app.hex" becomes "<temp>\app.gbl", while "APP.HEX" keeps its name and is
            // placed in the temp folder.
            string testGblFileName = Path.GetFileName(hexFilePath).Replace(".hex", ".gbl");
            testGblFileName = Path.Combine(Path.GetTempPath(), testGblFileName);

            return DeviceManager.GblCreateCustom(hexFilePath, testGblFileName);
        }
        /// <summary>
        /// Set Home ID on the device
        /// </summary>
        /// <param name="deviceNumber">Device number.</param>
        /// <param name="homeId">HomeId as byte array</param>
        public int SetHomeId(Alias deviceNumber, byte[] homeId)
        {
            DeviceHostClient deviceClient = DeviceManager.GetDeviceHostClient(deviceNumber);
            // Returns DeviceManager's integer result unchanged; the home ID bytes are not checked
            // here.
            return DeviceManager.SetHomeId(deviceClient, homeId);

        }
        /// <summary>
        /// Measures power consumption on EFR32
        /// </summary>
        /// <param name="deviceNumber"></param>
        /// <param name="windowLenght"></param>
        /// <returns></returns>
        public PowerMeasureResult GetPowerMeasure(Alias deviceNumber, int windowLenght)
        {
            DeviceHostClient deviceClient = DeviceManager.GetDeviceHostClient(deviceNumber);
            // windowLenght is passed through as given; the raw text result is parsed by
            // PowerMeasureResult.
            var rawResult = DeviceManager.GetPowerMeasure(deviceClient, windowLenght);

            return new PowerMeasureResult(rawResult);
        }
        
        public BasicResult.Void ResetSample(Alias deviceNumber)
        {
            var deviceClient = DeviceManager.GetDeviceHostClient(deviceNumber);
            // Any outcome of the reset is not reported; the method always returns null.
            DeviceManager.ResetSample(deviceClient);
            return null;    
        }
    }

    /// <summary>
    /// Completed is true only when the raw text had the expected five-line shape. A numeric field
    /// that fails to parse is stored as 0, even when Completed is true.
    /// </summary>
    public class PowerMeasureResult
    {
        public bool Completed { get; set; }
        public string RetVal { get; set; }
        public int AveragedOver { get; set; }
        public float Current { get; set; }
        public float Power { get; set; }
        public float Voltage { get; set; }

        public PowerMeasureResult(string value)
        {
            RetVal = value;
            // RetVal keeps the raw text even when parsing fails, so callers can log what was
            // received.
            Completed = false;

            if (!string.IsNullOrEmpty(value))
            {
                // Splits on Environment.NewLine and drops empty lines, so blank lines between
                // values do not shift the indexes below.
                var details = value.Split(new String[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

                // Requires exactly five non-empty lines with "DONE" in the last one. Four or six
                // lines leave every numeric field at its default of 0.
                if (details.Length == 5 && details.Last().Contains("DONE"))
                {
                    // A fixed en-US culture makes "." the decimal separator whatever the machine
                    // locale is.
                    IFormatProvider culture = new CultureInfo("en-US");

                    // This line is not lower-cased, so the prefix must match exactly. "Averaged
                    // over 1000ms:" becomes "1000". AllowDecimalPoint lets "1000.0" parse, but
                    // "1000.5" fails and gives 0.
                    string averageOverStr = details[0].Replace("Averaged over", "").Replace("ms:", "").Trim();
                    int averageOver;
                    AveragedOver = int.TryParse(averageOverStr, NumberStyles.AllowDecimalPoint, culture, out averageOver) ? averageOver : 0;

                    // For example, "Current [mA]: 5.25" is lower-cased to "current [ma]: 5.25",
                    // and the label, unit and colon are removed to leave "5.25". A leading minus
                    // sign is not allowed by these styles, so a negative reading becomes 0.
                    string currentStr = details[1].ToLower().Replace("current", "").Replace("[ma]", "").Replace(":", "").Trim();
                    float current;
                    Current = float.TryParse(currentStr, NumberStyles.AllowDecimalPoint, culture, out current) ? current : 0;

                    string powerStr = details[2].ToLower().Replace("power", "").Replace("[mw]", "").Replace(":", "").Trim();
                    // Reuses the current variable only as the TryParse output buffer; the Current
                    // property set above is not affected.
                    Power = float.TryParse(powerStr, NumberStyles.AllowDecimalPoint, culture, out current) ? current : 0;

                    string voltageStr = details[3].ToLower().Replace("voltage", "").Replace("[v]", "").Replace(":", "").Trim();
                    Voltage = float.TryParse(voltageStr, NumberStyles.AllowDecimalPoint, culture, out current) ? current : 0;

                    // Set after all four fields have been assigned, whether or not each one
                    // parsed.
                    Completed = true;
                }
            }
        }
    }
}
