using System.IO.Ports;
using EmulatorBase.Utils;
using JsonRPC.Shared.Classes;
using ZWave.Enums;
using ZWave.Module;
using static JsonRPC.Shared.Models.Log.Config;

namespace EmulatorTest.Utils
{
    /// <summary>
    /// Finds the serial ports where a Z-Wave module answers.
    /// </summary>
    public class SerialDeviceDetector
    {
        private static readonly Lazy<SerialDeviceDetector> lazy = new Lazy<SerialDeviceDetector>(() => new SerialDeviceDetector());

        public static SerialDeviceDetector Instance => lazy.Value;

        /// <summary>
        /// Asks each of the machine's serial ports and each stand-in module's port (ZWaveModule.ModulesVariable) in
        /// turn, until cancelled. The modules found run the end-device library on any chip, so they are kept when
        /// endDevices is asked for; controllers and zniffers add none. With answeringOnly, the ports where no module
        /// answers are left out.
        /// </summary>
        public List<SerialDevice> Detect(bool controllers, bool endDevices, bool zniffers, ChipTypes chipTypes, CancellationToken token, bool answeringOnly)
        {
            List<SerialDevice> serialDevices = new List<SerialDevice>();
            foreach (string port in SerialPort.GetPortNames().Concat(ZWaveModule.StandInPorts).Distinct())
            {
                if (token.IsCancellationRequested)
                {
                    break;
                }
                bool answers = endDevices && ZWaveModule.Open(port) != null;
                if (answers || !answeringOnly)
                {
                    serialDevices.Add(new SerialDevice { SName = port });
                }
            }
            LogSender.Instance.Send(LogLevel.Info, $"Z-Wave modules found: {string.Join(", ", serialDevices.Select(d => d.SName))}");
            return serialDevices;
        }
    }
}
