using System;
using System.Xml.Serialization;
using System.Linq;
using System.Diagnostics;
using System.Threading;
using System.Runtime.Serialization.Json;

using ZWave.Channels;
using ZWave.Xml.Application;
using ZWave.Xml;
using ZWave;

using Utils._Xml;
using ZWave.CommandClasses;
using ZWave.Xml.ApplicationViewModel;
using ZWave.TextApplication;
using ZWave.BasicApplication.Enums;
using ZWave.BasicApplication;
using ZWaveBasicApplication.ZWCommandClasses;
using ZWave.BasicApplication.Devices;

namespace Zats.Services
{
#if DEBUG_SERVICE_CONTRACT // IDebugService is built from IDebugService.cs (the fuller copy)
    [ServiceContract(Namespace = "Zats.Services")]
    public interface IDebugService
    {
        #region Functions
        [OperationContract]
        ServiceSettings Settings { get; set; }
        #endregion
    }
#endif

    public class DebugService : ServiceBase, IDebugService
    {
        private DebugDeviceManager DebugDeviceManager { get; set; }
        private DeviceManager DeviceManager { get; set; }

        public DebugService(DebugDeviceManager debugDeviceManager, DeviceManager deviceManager)
        {
            this.DebugDeviceManager = debugDeviceManager;
            this.DeviceManager = deviceManager;
        }

        public ServiceSettings Settings { get => this.DebugDeviceManager.Settings; set => this.DebugDeviceManager.Settings = value; }

        protected override void Log(string text, Utils.UI.Enums.LogLevels logLevel)
        {
            this.DebugDeviceManager.Log(text, logLevel);
        }

        #region Send / Receive (Actions)

        public void Send(Alias deviceNumber, dChannel channel, dCommand data)
        {
            this.Send(deviceNumber, $"{channel.Channel} {data.Command}");
        }

        /// <summary>
        /// Sends a command to a debug device.
        /// </summary>
        /// <param name="deviceNumber">Debug interface number.</param>
        /// <param name="data">Debug command.</param>
        public void Send(Alias deviceNumber, string data)
        {
            var device = this.DebugDeviceManager.GetDevice(deviceNumber);
            // A device number with no initialised device makes device null; the resulting
            // exception is caught and reported to the console instead of propagating.
            try { device.Send(data); } catch (NullReferenceException) { Console.WriteLine("Debug interface doesn't work :("); }
        }

        /// <summary>
        /// Sends command to a debug device and receives response for specified timeout.
        /// </summary>
        /// <param name="deviceNumber">Debug interface number.</param>
        /// <param name="data">Debug command.</param>
        /// <param name="timeoutMs">Time in milliseconds during which response is received.</param>
        /// <returns>Response received.</returns>
        public DebugResult.Request Request(Alias deviceNumber, dChannel channel, dCommand data, string parameter, int timeoutMs)
        {
            return this.Request(deviceNumber, $"{channel.Channel} {data.Command} {parameter}", timeoutMs);
        }

        /// <summary>
        /// Receive, Listen and CancelToken do not check for a missing device, so an unknown alias
        /// throws here.
        /// </summary>
        public DebugToken.Receive Receive(Alias deviceNumber, int timeOut)
        {
            return new DebugToken.Receive(this.DebugDeviceManager.GetDevice(deviceNumber).ReceiveData(timeOut, null));
        }

        public DebugToken.Void Listen(Alias deviceNumber, Action<string> listenCallback)
        {
            return new DebugToken.Void(this.DebugDeviceManager.GetDevice(deviceNumber).Listen(listenCallback, null));
        }

        public void CancelToken(Alias deviceNumber, _ActionToken token)
        {
            this.DebugDeviceManager.GetDevice(deviceNumber).Cancel(token.Token);
        }

        public DebugResult.Request Request(Alias deviceNumber, dChannel channel, dCommand data, int timeoutMs)
        {
            return this.Request(deviceNumber, $"{channel.Channel} {data.Command}", timeoutMs);
        }

        public DebugResult.Request Request(Alias deviceNumber, dCommand data, int timeoutMs)
        {
            return this.Request(deviceNumber, $"{data.Command}", timeoutMs);
        }

        /// <summary>
        /// Sends command to a debug device and receives response for specified timeout.
        /// </summary>
        /// <param name="deviceNumber">Debug interface number.</param>
        /// <param name="data">Debug command.</param>
        /// <param name="timeoutMs">Time in milliseconds during which response is received.</param>
        /// <returns>Response received.</returns>
        public DebugResult.Request Request(Alias deviceNumber, string data, int timeoutMs)
        {
            var device = this.DebugDeviceManager.GetDevice(deviceNumber);
            // Returns null when no device exists for the alias; callers that read ReceivedText
            // must handle that.
            try { return new DebugActionResult.Request(device.Request(data, timeoutMs)); } catch (NullReferenceException) { Console.WriteLine("Debug interface doesn't work :("); return null; }
        }

        #endregion//Send / Receive (Actions)

        /// <summary>
        /// Polls the device's ZW query up to 100 times at 500 ms each (at most about 50 s) until a
        /// reply containing "ZW" arrives, then reads the hex value after "Firmware ID: " up to the
        /// next carriage return. Returns 0 when no reply arrives.
        /// </summary>
        public ProductPlusAppIds InitDUT(Alias debugDeviceNumber)
        {
            ProductPlusAppIds productPlusAppIds = 0;
            
            for (int i = 0; i < 100; i++)
            {
                var request = Request(debugDeviceNumber, D_CH.a, D_CMD.ZW, 500);
                if (request?.ReceivedText?.Contains("ZW") == true)
                {
                    string pattern = "Firmware ID: ";
                    int start = request.ReceivedText.IndexOf(pattern);
                    start += pattern.Length;
                    int end = request.ReceivedText.IndexOf("\r", start);
                    // For text "0712" the value is 0x0712: the high byte 0x07 goes to chipType and
                    // the low byte 0x12 becomes the returned id.
                    int firmwareId = Convert.ToInt32(request.ReceivedText.Substring(start, end - start), 16);
                    byte chipType = (byte)(firmwareId >> 8);
                    productPlusAppIds = (ProductPlusAppIds)(byte)firmwareId;
                    break;
                }
            }

            // Reset only after a successful read, then wait and poll again so the device is
            // answering before returning.
            if (productPlusAppIds != 0)
            {
                Send(debugDeviceNumber, D_CH.a, D_CMD.Reset);
                Thread.Sleep(2000);
                for (int i = 0; i < 100; i++)
                {
                    var request = Request(debugDeviceNumber, D_CH.a, D_CMD.ZW, 500);
                    if (request?.ReceivedText?.Contains("ZW") == true)
                        break;
                }
            }

            return productPlusAppIds;
        }

        /// <summary>
        /// Starts inclusion on the controller and, once it reports Begin, puts the debug device
        /// into learn mode; blocks until the add operation completes.
        /// </summary>
        public BasicResult.AddNode AddDUT(Alias Primary, Alias debugDeviceNumber, Modes mode)
        {
            // NodeAnyS2 is sent to the controller as NodeAny.
            Modes _mode = mode == Modes.NodeAnyS2 ? Modes.NodeAny : mode;

            ZWave.BasicApplication.Devices.Controller primary = (ZWave.BasicApplication.Devices.Controller)this.DeviceManager.GetDevice(Primary);

            // SmartStart is disabled for the duration; the completion callback turns it back on
            // whether the operation succeeds or fails.
            this.DeviceManager.DisableSmartStart(Primary);

            ActionToken token;
            // 65000 ms timeout for the whole add operation.
            token = primary.AddNodeToNetwork((ZWave.Enums.Modes)_mode, 65000, new Action<IActionItem>(x => {
                this.DeviceManager.EnableSmartStart(Primary);
            }));

            // Learn mode must not start before the controller has entered add mode, or the
            // device's request could be missed.
            primary.WaitNodeStatusSignal(ZWave.BasicApplication.Enums.NodeStatuses.Begin);

            Send(debugDeviceNumber, D_CH.a, D_CMD.LearnModeStart);

            return new BasicActionResult.AddNode((ZWave.BasicApplication.Operations.AddRemoveNodeResult)token.WaitCompletedSignal());
        }

        /// <summary>
        /// Same sequence as AddDUT, but the controller runs exclusion; the debug device still
        /// receives LearnModeStart, which it also uses to leave a network.
        /// </summary>
        public BasicResult.RemoveNode RemoveDUT(Alias Primary, Alias debugDeviceNumber, Modes mode)
        {
            Modes _mode = mode == Modes.NodeAnyS2 ? Modes.NodeAny : mode;

            ZWave.BasicApplication.Devices.Controller primary = (ZWave.BasicApplication.Devices.Controller)this.DeviceManager.GetDevice(Primary);

            this.DeviceManager.DisableSmartStart(Primary);

            ActionToken token;
            token = primary.RemoveNodeFromNetwork((ZWave.Enums.Modes)_mode, 65000, new Action<IActionItem>(x => {
                this.DeviceManager.EnableSmartStart(Primary);
            }));

            primary.WaitNodeStatusSignal(ZWave.BasicApplication.Enums.NodeStatuses.Begin);

            Send(debugDeviceNumber, D_CH.a, D_CMD.LearnModeStart);

            return new BasicActionResult.RemoveNode((ZWave.BasicApplication.Operations.AddRemoveNodeResult)token.WaitCompletedSignal());
        }
    }//DebugService
}//namespace Zats.Services
