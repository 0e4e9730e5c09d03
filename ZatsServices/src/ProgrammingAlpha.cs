/*
 * Drives a Z-Wave programmer for a device under test in two ways: by running an external
 * command-line tool through the base class's ProgrammerAction with argument strings, and by
 * sending programmer frames over PClient through ProgRequest. Before the tool runs, the host's
 * SClient and PClient connections are closed so the tool can take the port, and they are reopened
 * afterwards, with sleeps to let the device settle. Mode dispatchers wrap ProgRequest calls in
 * using blocks: the enable command goes out on construction and the disable command on disposal,
 * and their bool conversion reports whether enabling worked. GetChipSeries stores the detected
 * chip on Host and PClient, and ProgramSample and NvmModeDispather later read those values.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using ZWave;
using ZWave.Operations;
using Zats.Services.Constants;
using Utils;


namespace Zats.Services
{
    public class ProgrammingAlphaProvider : ProgrammingProviderBase, IProgrammingProvider
    {

        public ProgrammingAlphaProvider(string appPath, Action<bool, string> logAction) : base(appPath, logAction) { }
 
        #region IProgrammingProvider

        /// <summary>
        /// Closes only the clients that are open, runs the action, then reopens only those same
        /// clients, so a client that started closed stays closed. The 500 ms pause happens only
        /// when at least one client was actually closed.
        /// </summary>
        private void CloseAndOpen(DeviceHostClient deviceHostClient, Action action)
        {
            bool sClientWasOpen = false;
            bool pClientWasOpen = false;

            if (deviceHostClient.SClient != null && deviceHostClient.SClient.TransportClient.IsOpen)
            {
                sClientWasOpen = true;
                deviceHostClient.SClient.Disconnect();
            }

            if (deviceHostClient.PClient != null && deviceHostClient.PClient.TransportClient.IsOpen)
            {
                pClientWasOpen = true;
                deviceHostClient.PClient.Disconnect();
            }

            if (sClientWasOpen || pClientWasOpen)
            {
                Thread.Sleep(500);
            }

            action.Invoke();

            if (sClientWasOpen)
            {
                deviceHostClient.SClient.Connect();
            }

            if (pClientWasOpen)
            {
                deviceHostClient.PClient.Connect();
            }
        }

        /// <summary>
        /// Tries the erase up to three times and stops at the first zero exit code. It returns the
        /// last code, so a nonzero result means all three tries failed.
        /// </summary>
        public int EraseSample(DeviceHostClient deviceHostClient)
        {

            int ret = 0;
            string port = deviceHostClient.Host.PName;
            string args = "-c " + port + " -less -e";

            CloseAndOpen(deviceHostClient, () =>
            {
                for (int i = 0; i < 3; i++)
                {
                    ret = ProgrammerAction(args, "Erase Flash", 30000);
                    if (0 == ret) break;
                }
            });

            return ret;
        }

        /// <summary>
        /// Each GetSoftwareVersion request uses ProgRequest's 50 ms timeout. After each failed
        /// request, 256 bytes of 0x06 are written straight to the transport before the next try.
        /// attempts counts failed tries only, so a log of 0 means the first request succeeded.
        /// </summary>
        public bool HasFirmware(DeviceHostClient deviceHostClient)
        {
            bool result = false;
            int attempts = 0;

            for (int i = 0; i < 3; i++)
            {
                result = deviceHostClient.ProgRequest(Constants.ProgrammerCommandTypes.GetSoftwareVersion);
                if (result == true) break;

                deviceHostClient.PClient.TransportClient.WriteData(new byte[256].Select(x => (byte)0x06).ToArray());
                attempts++;
            }

            LogProgrammerAction(result, string.Format("GetFirmwareVersion attempts:{0} port:{1}", attempts, deviceHostClient.PClient.DataSource.SourceName));
            return result;
        }

        /// <summary>
        /// Reads signature byte 1 in programming mode. The payload must be longer than 6 bytes and
        /// have 0x7F and 0x1F at positions 4 and 5. Byte 6 equal to 0x04 gives ZW050x. If byte 6 is
        /// 0x00, byte 7 decides, for example 0x05 gives ZW020x and 0x06 or higher gives ZW030x. If
        /// byte 6 is 0x00 but the payload is only 7 bytes long, or anything else fails to match,
        /// the result stays Default.
        /// </summary>
        public ChipSeries GetChipSeries(DeviceHostClient deviceHostClient)
        {
            ChipSeries chipSeries = ChipSeries.Default;
            RequestResult result = null;

            using (deviceHostClient.ProgMode())
            {
                result = deviceHostClient.ProgRequest(ProgrammerCommandTypes.ReadSignatureByte, new byte[] { 1 });

                if (result && (result.Payload != null) && (result.Payload.Length > 6) && (result.Payload[4] == 0x7F) && (result.Payload[5] == 0x1F))
                {
                    if (result.Payload[6] == 0x04)
                    {
                        chipSeries = ChipSeries.ZW050x;
                    }
                    else if ((result.Payload[6] == 0x00) && (result.Payload.Length > 7) && (result.Payload[7] >= 0x06))
                    {
                        chipSeries = ChipSeries.ZW030x;
                    }
                    else if ((result.Payload[6] == 0x00) && (result.Payload.Length > 7) && (result.Payload[7] < 0x06))
                    {
                        chipSeries = ChipSeries.ZW020x;
                    }
                }
            }

            // Written even when detection fails, so a failed read replaces an earlier result with
            // Default.
            deviceHostClient.Host.ChipSeries = chipSeries.ToString();
            deviceHostClient.PClient.ChipType = chipSeries;
            LogProgrammerAction(result, string.Format("GetChipSeries chip:{0} port:{1}" , chipSeries , deviceHostClient.PClient.DataSource.SourceName));
            return chipSeries;
        }

        /// <summary>
        /// Returns the flash exit code, or the NVM programming code when the flash succeeded.
        /// SClient may be null, but PClient is dereferenced without a check.
        /// </summary>
        public int ProgramSample(DeviceHostClient deviceHostClient, string samplePath, bool isAddS2Keypair, byte[] prk, byte[] puk)
        {
            int res = 0;
            deviceHostClient.SClient?.Disconnect();
            deviceHostClient.PClient.Disconnect();

            res = ProgramAlphaSample(deviceHostClient.Host.PName, samplePath, isAddS2Keypair, prk, puk);

            if (res == 0)
            {
                // The one-second pause happens only after a successful flash, before the NVM step.
                Thread.Sleep(1000);
            }

            // After a successful flash on ZW050x the NVM is erased. In every other case, an
            // extern_eep.hex next to the sample is programmed if it exists, and its exit code
            // becomes the return value unless the flash failed.
            if (res == 0 && deviceHostClient.Host.ChipSeries == ChipSeries.ZW050x.ToString())
            {
                // EraseNvm's return value is not kept, so res stays 0 even if the erase fails.
                EraseNvm(deviceHostClient.Host.PName, 1);
            }
            else
            {
                string extFile = Path.Combine(Path.GetDirectoryName(samplePath), "extern_eep.hex");
                if (File.Exists(extFile))
                {
                    int nvmRes = ProgramNvm(deviceHostClient.Host.PName, extFile);
                    // A flash failure code takes precedence. For example, res 0 with nvmRes 2
                    // returns 2, and res 3 returns 3 whatever nvmRes is.
                    res = res == 0 ? nvmRes : res;
                }
            }

            // PClient is reopened before the 7 s settle wait, and SClient only after it.
            deviceHostClient.PClient.Connect();
            if (res == 0)
            {
                Thread.Sleep(7000);
            }

            deviceHostClient.SClient?.Connect();

            return res;
        }

        /// <summary>
        /// Makes a single attempt with a 240 s timeout and ignores the tool's stderr output.
        /// Clients are reopened right away, with no settle wait.
        /// </summary>
        public int BackUpSample(DeviceHostClient deviceHostClient, string backUpPath)
        {
            int res = 0;

            deviceHostClient.SClient?.Disconnect();
            deviceHostClient.PClient.Disconnect();

            string port = deviceHostClient.Host.PName;
            string args = $"-c {port} -pr \"{backUpPath}\"";

            string stdErr;
            res = ProgrammerAction(args, "BackUp", 240000, out stdErr);

            deviceHostClient.PClient.Connect();
            deviceHostClient.SClient?.Connect();

            return res;
        }

        /// <summary>
        /// The only device traffic is a ProgEnable followed by a ProgDisable about 100 ms later.
        /// After a 5 s wait, SClient is cycled. It returns 0 whether or not those requests
        /// succeeded.
        /// </summary>
        public int ResetSample(DeviceHostClient deviceHostClient)
        {
            using (deviceHostClient.ProgMode())
            {
                Thread.Sleep(100);
            }

            Thread.Sleep(5000);

            deviceHostClient.SClient?.Disconnect();
            LogProgrammerAction(true, "Reset port:" + deviceHostClient.Host.PName);
            deviceHostClient.SClient?.Connect();

            return 0;
        }

        /// <summary>
        /// Up to four tries, 60 s each, stopping at the first zero exit code.
        /// </summary>
        private int ProgramNvm(string port, string fileName)
        {
            int res = 1;
            string args = $"-c {port} -pe \"{fileName}\" -less";

            for (int i = 0; i < 4; i++)
            {
                res = ProgrammerAction(args, "Program Nvm/Eeprom", 60000);
                if (0 == res) break;
            }

            return res;
        }

        /// <summary>
        /// Up to four tries with a 160 s timeout each. The tool arguments are fixed apart from the
        /// port.
        /// </summary>
        private int EraseNvm(string port, int pagesCount)
        {
            int res = 1;
            string args = $"-c " + port + " -pe 1";

            for (int i = 0; i < 4; i++)
            {
                res = ProgrammerAction(args, "Erase Nvm/Eeprom", 160000);
                if (0 == res) break;
            }

            return res;
        }

        private int BackUpAlphaSample (string port, string backUpPath) 
        {
            string args = @"c " + port + @" -r """ + backUpPath + @"""";            
            return ProgrammerAction(args, "Back Up NVM", 300000);
        }

        /// <summary>
        /// With isAddS2Keypair set, both keys are appended as hex after -pks only when each key is
        /// exactly 32 bytes. Otherwise -pks is passed alone. Flashing is tried up to four times,
        /// 300 s each.
        /// </summary>
        private int ProgramAlphaSample(string port, string samplePath, bool isAddS2Keypair, byte[] prk, byte[] puk)
        {
            int res = 1;
            string args = $"-c {port} -p \"{samplePath}\" -less";

            if (isAddS2Keypair)
            {
                if (prk != null && puk != null && prk.Length == 32 && puk.Length == 32)
                    args += " -pks " + Utils.Tools.GetHexShort(prk) + " " + Utils.Tools.GetHexShort(puk);
                else args += " -pks";
            }

            for (int i = 0; i < 4; i++)
            {
                res = ProgrammerAction(args, "Program Flash", 300000);
                if (0 == res) break;
            }

            return res;
        }

        /// <summary>
        /// Nests NVM mode inside programming mode, so disposal turns EEPROM access off before
        /// ProgDisable is sent. homeId needs at least four bytes, or the indexing throws. The
        /// StoreHomeId request is sent even if a mode switch failed, but 0 is returned only if all
        /// three requests succeeded.
        /// </summary>
        public int SetHomeId(DeviceHostClient deviceHostClient, byte[] homeId)
        {
            int result = 0;

            using (var progMode = deviceHostClient.ProgMode())
            {
                using (var nvmMode = deviceHostClient.NvmMode())
                {
                    var res = deviceHostClient.ProgRequest(ProgrammerCommandTypes.StoreHomeId, new byte[] { 0x00, homeId[0], homeId[1], homeId[2], homeId[3] });
                    result = (progMode && nvmMode && res) ? 0 : 1;
                }
            }

            return result;
        }

        /// <summary>
        /// args goes to the tool unchanged. If HasFirmware fails, nothing runs and 0 is returned.
        /// The 8 s wait follows the tool run whatever its exit code.
        /// </summary>
        public int Run(DeviceHostClient deviceHostClient, string args)
        {
            int res = 0;

            if (HasFirmware(deviceHostClient))
            {
                deviceHostClient.SClient?.Disconnect();
                deviceHostClient.PClient.Disconnect();

                res = ProgrammerAction(args, "Run", 300000);

                Thread.Sleep(8000);

                deviceHostClient.SClient?.Connect();
                deviceHostClient.PClient.Connect();
            }

            return res;
        }
        #endregion

    }

    static class ClientExtensions
    {
        public static ProgModeDispather ProgMode(this DeviceHostClient client)
        {
            return new ProgModeDispather(client);
        }

        public static NvmModeDispather NvmMode(this DeviceHostClient client)
        {
            return new NvmModeDispather(client);
        }

        /// <summary>
        /// Builds the frame 0xEF, 0x00, cmd, followed by the payload, with a null payload treated
        /// as empty. For example, ReadSignatureByte with {1} sends EF 00 cmd 01. The reply is
        /// matched against a pattern of AnyValue, then 1, then the same cmd. The timeout is 1000
        /// ms, except 50 ms for GetSoftwareVersion.
        /// </summary>
        public static RequestResult ProgRequest(this DeviceHostClient client, ProgrammerCommandTypes cmd, params byte[] payload)
        {
            int timeout = 1000;
            if (cmd == ProgrammerCommandTypes.GetSoftwareVersion)
                timeout = 50;

            byte[] prog = new byte[] { 0xEF, 0x00, (byte)cmd }.Concat(payload ?? Enumerable.Empty<byte>()).ToArray();
            ByteIndex[] req = new[] { ByteIndex.AnyValue, (ByteIndex)(byte)1, (ByteIndex)(byte)cmd };
            return client.PClient.Request(prog, req, timeout);
        }
    }

    /// <summary>
    /// Subclasses call Begin from their constructors, so the mode is entered when the using block
    /// starts. Dispose calls End, whose reply is discarded. The bool conversion exposes only the
    /// result of Begin.
    /// </summary>
    abstract class BaseDispatcher : IDisposable
    {
        protected DeviceHostClient _client;
        protected bool _result;

        public abstract void Begin();
        public abstract void End();

        public BaseDispatcher(DeviceHostClient client)
        {
            _client = client;
        }

        public void Dispose()
        {
            End();
        }

        public static implicit operator bool(BaseDispatcher dispather)
        {
            return dispather._result;
        }
    }

    /// <summary>
    /// Sends ProgEnable on entry and ProgDisable on disposal.
    /// </summary>
    class ProgModeDispather : BaseDispatcher
    {
        public ProgModeDispather(DeviceHostClient client) : base(client)
        {
            Begin();
        }

        public override void Begin()
        {
            _result = _client.ProgRequest(ProgrammerCommandTypes.ProgEnable);
        }

        public override void End()
        {
            _client.ProgRequest(ProgrammerCommandTypes.ProgDisable);
        }
    }

    /// <summary>
    /// Sends ToggleEeprom with 0x01 to enable and 0x00 to disable, each followed by the numeric
    /// value of PClient.ChipType. That chip type comes from an earlier GetChipSeries, or whatever
    /// value it held before one ran.
    /// </summary>
    class NvmModeDispather : BaseDispatcher
    {
        public NvmModeDispather(DeviceHostClient client) : base(client)
        {
            Begin();
        }

        public override void Begin()
        {
            _result = _client.ProgRequest(ProgrammerCommandTypes.ToggleEeprom, new byte[] { 0x01, (byte)_client.PClient.ChipType });
        }

        public override void End()
        {
            _client.ProgRequest(ProgrammerCommandTypes.ToggleEeprom, new byte[] { 0x00, (byte)_client.PClient.ChipType });
        }
    }
}
