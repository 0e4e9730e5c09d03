/*
 * Exposes per-controller send-data options as get/set pairs keyed by an Alias, and every one of
 * them goes through GetItem. GetItem looks the device up in the DeviceManager, casts it to
 * ApplicationClient and takes the SendDataDeviceSettings held by its session's
 * SettingsSubstituteManager, so setters and getters share that one object. Nothing is cached here,
 * and each call resolves the device again. The transport-service size setter also pushes its value
 * onto the device's network layer. The secure option is stored as a value plus a "specified" flag
 * so it can hold three states.
 */
using ZWave.BasicApplication;
using ZWave.Layers.Application;

namespace Zats.Services
{
    public class SendDataSettings:ISendDataSettings
    {
        /// <summary>
        /// Source of devices for every lookup, and the only state this class keeps.
        /// </summary>
        private DeviceManager _deviceManager;

        public SendDataSettings(DeviceManager deviceManager)
        {
            _deviceManager = deviceManager;
        }

        public void Clear(Alias controllerNumber) => GetItem(controllerNumber).Clear();

        /// <summary>
        /// Resolves the settings object for a controller on each call. When the session has a
        /// SettingsSubstituteManager, its shared instance is returned. Otherwise a new default
        /// instance is returned that nothing else holds, so values written to it are not seen by
        /// later calls.
        /// </summary>
        private SendDataDeviceSettings GetItem(Alias controllerNumber)
        {
            SendDataDeviceSettings settings = new SendDataDeviceSettings();
            // The direct cast throws InvalidCastException if the device registered under this
            // alias is not an ApplicationClient.
            var applicationClient = ((ApplicationClient)_deviceManager.GetDevice(controllerNumber));

            // Settings substitute taking care of important setup for send data, not all in SendDataDeviceSettings
            var substituteManager = applicationClient.SessionClient.GetSubstituteManager(typeof(SettingsSubstituteManager));
            // A null manager leaves the fresh default object from above as the result.
            if (substituteManager != null)
            {
                settings = ((SettingsSubstituteManager)substituteManager).SendDataDeviceSettings;
            }

            return settings;
        }

        public void SetAutoIncrement(Alias controllerNumber, bool enabled) => GetItem(controllerNumber).IsAutoIncrementEnabled = enabled;
        public void SetBitAdress(Alias controllerNumber, bool enabled) => GetItem(controllerNumber).IsBitAdress = enabled;
        public void SetCRC16(Alias controllerNumber, bool enabled) => GetItem(controllerNumber).IsCRC16Enabled = enabled;
        public void SetDstEndPoint(Alias controllerNumber, byte enabled) => GetItem(controllerNumber).DstEndPoint = enabled;
        public void SetForceMultiCast(Alias controllerNumber, bool enabled) => GetItem(controllerNumber).IsForceMultiCastEnabled = enabled;
        public void SetSkipWaitingSendCallback(Alias controllerNumber, bool enabled) => GetItem(controllerNumber).IsSkipWaitingSendCallbackEnabled = enabled;
        public void SetMaxBytesPerFrameSize(Alias controllerNumber, int value) => GetItem(controllerNumber).MaxBytesPerFrameSize = value;
        public void SetMultiChannel(Alias controllerNumber, bool enabled) => GetItem(controllerNumber).IsMultiChannelEnabled = enabled;
        /// <summary>
        /// Maps the nullable flag onto two fields. For example, true sets IsSecureEnabled=true and
        /// Specified=true, false sets false and true, and null only clears Specified.
        /// </summary>
        public void SetSecure(Alias controllerNumber, bool? enabled)
        {
            if (enabled == true)
            {
                GetItem(controllerNumber).IsSecureEnabled = true;
                GetItem(controllerNumber).IsSecureEnabledSpecified = true;
            }
            else if (enabled == false)
            {
                GetItem(controllerNumber).IsSecureEnabled = false;
                GetItem(controllerNumber).IsSecureEnabledSpecified = true;
            }
            else
            {
                // IsSecureEnabled keeps its previous value here. GetSecure hides it by returning
                // null while Specified is false.
                GetItem(controllerNumber).IsSecureEnabledSpecified = false;
            }
        }
        public void SetSessionID(Alias controllerNumber, byte value) => GetItem(controllerNumber).SessionID = value;
        public void SetSrcEndPoint(Alias controllerNumber, byte enabled) => GetItem(controllerNumber).SrcEndPoint = enabled;
        public void SetStatusUpdates(Alias controllerNumber, bool enabled) => GetItem(controllerNumber).IsStatusUpdateEnabled = enabled;
        public void SetSupervisionGet(Alias controllerNumber, bool enabled) => GetItem(controllerNumber).IsSupervisionGetEnabled = enabled;
        public void SetSupressMulticastFollowUp(Alias controllerNumber, bool enabled) => GetItem(controllerNumber).IsSupressMulticastFollowUpEnabled = enabled;
        /// <summary>
        /// Keeps two copies of the same value: one in the send-data settings and one on the
        /// device's network.
        /// </summary>
        public void SetTransportServiceMaxSize(Alias controllerNumber, int value)
        {
            GetItem(controllerNumber).TransportServiceMaxSize = value;
            // This looks the device up again by alias and writes its network's segment size. The
            // getter below reads only the settings copy.
            _deviceManager.GetDevice(controllerNumber).Network.TransportServiceMaxSegmentSize = value;
        }
        public void SetCallbackWaitTimeout(Alias deviceNumber, int timeoutMs) => GetItem(deviceNumber).CallbackWaitTimeoutMs = timeoutMs;
        public void SetResponseDelayMs(Alias controllerNumber, int value) => GetItem(controllerNumber).ResponseDelayMs = value;

        public bool GetCRC16(Alias controllerNumber) => GetItem(controllerNumber).IsCRC16Enabled;
        public bool GetSupressMulticastFollowUp(Alias controllerNumber) => GetItem(controllerNumber).IsSupressMulticastFollowUpEnabled;
        public bool GetForceMultiCast(Alias controllerNumber) => GetItem(controllerNumber).IsForceMultiCastEnabled;
        public bool GetSkipWaitingSendCallback(Alias controllerNumber) => GetItem(controllerNumber).IsSkipWaitingSendCallbackEnabled;
        public bool GetSupervisionGet(Alias controllerNumber) => GetItem(controllerNumber).IsSupervisionGetEnabled;
        public bool GetStatusUpdates(Alias controllerNumber) => GetItem(controllerNumber).IsStatusUpdateEnabled;
        public byte GetSessionID(Alias controllerNumber) => GetItem(controllerNumber).SessionID;
        public bool GetAutoIncrement(Alias controllerNumber) => GetItem(controllerNumber).IsAutoIncrementEnabled;
        public bool GetMultiChannel(Alias controllerNumber) => GetItem(controllerNumber).IsMultiChannelEnabled;
        public byte GetSrcEndPoint(Alias controllerNumber) => GetItem(controllerNumber).SrcEndPoint;
        public byte GetDstEndPoint(Alias controllerNumber) => GetItem(controllerNumber).DstEndPoint;
        public bool GetBitAdress(Alias controllerNumber) => GetItem(controllerNumber).IsBitAdress;
        /// <summary>
        /// Rebuilds the three-state value. If Specified is false the result is null whatever
        /// IsSecureEnabled holds; otherwise it is that stored flag.
        /// </summary>
        public bool? GetSecure(Alias controllerNumber)
        {
            bool? enabled = null;
            if (GetItem(controllerNumber).IsSecureEnabledSpecified)
            {
                enabled = GetItem(controllerNumber).IsSecureEnabled;
            }
            return enabled;
        }

        /// <summary>
        /// Returns the settings copy written by SetTransportServiceMaxSize, not the value on the
        /// device's network.
        /// </summary>
        public int GetTransportServiceMaxSize(Alias controllerNumber) => GetItem(controllerNumber).TransportServiceMaxSize;
        public int GetMaxBytesPerFrameSize(Alias controllerNumber) => GetItem(controllerNumber).MaxBytesPerFrameSize;
        public int GetResponseDelayMs(Alias controllerNumber) => GetItem(controllerNumber).ResponseDelayMs;
        public int GetCallbackWaitTimeoutMs(Alias deviceNumber) => GetItem(deviceNumber).CallbackWaitTimeoutMs;
    }
}
