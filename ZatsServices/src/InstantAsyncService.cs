/*
 * Each public method resolves an Alias to a device through the shared DeviceManager, builds one
 * operation object, and starts it with ExecuteAsync with null as the second argument. It then
 * wraps the returned ActionToken in a typed token, so the caller decides when to wait on the
 * result. Shorter overloads only fill in defaults (TX_OPTIONS, REQUEST_TIMEOUT_MS or
 * INCLUSION_TIMEOUT_MS) and chain into the fullest overload. Log output is forwarded to the same
 * DeviceManager.
 */
using System;
using Utils.UI.Enums;
using ZWave;
using ZWave.BasicApplication;
using ZWave.BasicApplication.Devices;
using ZWave.BasicApplication.Enums;
using ZWave.BasicApplication.Misc;
using ZWave.BasicApplication.Operations;
using ZWave.Commands.Zwavelr.Internal;
using ZWave.Enums;
using ZWave.Layers.Application;
using ZWave.Security;
using ZWave.Security.Exceptions;
using ControllerChangeModes = ZWave.ControllerChangeModes;
using LearnModes = ZWave.LearnModes;
using Modes = ZWave.Modes;
using NodeStatuses = ZWave.BasicApplication.Enums.NodeStatuses;
using TransmitOptions = ZWave.Enums.TransmitOptions;

namespace Zats.Services
{
    /// <summary>
    /// Starts network operations without waiting and returns tokens; every operation runs
    /// non-exclusively, so it can overlap other operations on the same device.
    /// </summary>
    public class InstantAsyncService : ServiceBase, IInstantAsyncService
    {
        /// <summary>
        /// This is the only lookup for devices, so every alias passed to a public method must
        /// already be known to the instance given to the constructor.
        /// </summary>
        private DeviceManager DeviceManager { get; set; }

        /// <summary>
        /// Default transmit options for the SendData and RequestData overloads that take no
        /// txOptions: acknowledged delivery with AutoRoute and Explore set as well.
        /// </summary>
        private readonly ZWave.Enums.TransmitOptions TX_OPTIONS = ZWave.Enums.TransmitOptions.Ack | ZWave.Enums.TransmitOptions.AutoRoute | ZWave.Enums.TransmitOptions.Explore;

        /// <summary>
        /// Data requests wait 10 s by default, inclusion-type operations 65 s.
        /// </summary>
        private readonly int REQUEST_TIMEOUT_MS = 10 * 1000;
        /// <summary>
        /// Used by the short overloads of AddNode, RemoveNode and SetLearnMode. ControllerChange
        /// has no default and always needs a timeout from the caller.
        /// </summary>
        private readonly int INCLUSION_TIMEOUT_MS = 65 * 1000;

        public InstantAsyncService(DeviceManager deviceManager)
        {
            // No null check is made, so a null manager only fails later, with a
            // NullReferenceException at the first device lookup or Log call.
            this.DeviceManager = deviceManager;
        }

        protected override void Log(string text, LogLevels logLevel)
        {
            // Log text is not handled here; it goes to the device manager's log, so service and
            // device messages share one output.
            this.DeviceManager.Log(text, logLevel);
        }

        public BasicToken.AddNode AddNode(Alias controllerNumber)
        {
            // Uses the defaults NodeAny and 65 000 ms.
            return AddNode(controllerNumber, Modes.NodeAny, this.INCLUSION_TIMEOUT_MS);
        }

        public BasicToken.AddNode AddNode(Alias controllerNumber, Modes mode)
        {
            return AddNode(controllerNumber, mode, this.INCLUSION_TIMEOUT_MS);
        }

        /// <summary>
        /// timeoutMs reaches the operation unchanged, so every overload ends up here with the same
        /// mode mapping.
        /// </summary>
        public BasicToken.AddNode AddNode(Alias controllerNumber, Modes mode, int timeoutMs)
        {
            // NodeAnyS2 is reduced to NodeAny before sending; the mode is passed on by its byte
            // value, so both Modes enums must keep matching numbers.
            Modes modeToUse = mode == Modes.NodeAnyS2 ? Modes.NodeAny : mode;
            // The cast throws InvalidCastException if the alias resolves to a device that is not a
            // Controller.
            Controller bridgeController = (Controller)this.DeviceManager.GetDevice(controllerNumber);
            // The operation is bound to the controller's Network and reports through its
            // SetNodeStatusSignal. The token is built immediately and does not wait for inclusion
            // to finish.
            return new BasicActionToken.AddNode(bridgeController.ExecuteAsync(new AddNodeOperation(bridgeController.Network, (ZWave.Enums.Modes)(byte)modeToUse, bridgeController.SetNodeStatusSignal, timeoutMs) { IsExclusive = false }, null));
        }

        public BasicToken.RemoveNode RemoveNode(Alias controllerNumber)
        {
            return RemoveNode(controllerNumber, Modes.NodeAny, this.INCLUSION_TIMEOUT_MS);
        }

        public BasicToken.RemoveNode RemoveNode(Alias controllerNumber, Modes mode)
        {
            return RemoveNode(controllerNumber, mode, this.INCLUSION_TIMEOUT_MS);
        }

        public BasicToken.RemoveNode RemoveNode(Alias controllerNumber, Modes mode, int timeoutMs)
        {
            // Same NodeAnyS2 to NodeAny reduction as AddNode, followed by the same byte-value
            // cast.
            Modes modeToUse = mode == Modes.NodeAnyS2 ? Modes.NodeAny : mode;
            // Like AddNode, the cast fails with InvalidCastException if the alias resolves to a
            // device that is not a Controller.
            Controller bridgeController = (Controller)this.DeviceManager.GetDevice(controllerNumber);
            return new BasicActionToken.RemoveNode(bridgeController.ExecuteAsync(new RemoveNodeOperation(bridgeController.Network, (ZWave.Enums.Modes)(byte)modeToUse, bridgeController.SetNodeStatusSignal, timeoutMs) { IsExclusive = false }, null));
        }

        public BasicToken.AddNode ControllerChange(Alias controllerNumber, ControllerChangeModes mode, int timeoutMs)
        {
            // Unlike AddNode, no mode mapping is done. The ControllerChangeModes value is cast by
            // its byte value, so both enums must share numbers.
            Controller bridgeController = (Controller)this.DeviceManager.GetDevice(controllerNumber);
            // Returns an AddNode token, because controller change reports in the same form as
            // inclusion.
            return new BasicActionToken.AddNode(bridgeController.ExecuteAsync(new ControllerChangeOperation(bridgeController.Network, (ZWave.Enums.ControllerChangeModes)(byte)mode, bridgeController.SetNodeStatusSignal, timeoutMs) { IsExclusive = false }, null));
        }

        public BasicToken.SetLearnMode SetLearnMode(Alias deviceNumber)
        {
            return SetLearnMode(deviceNumber, LearnModes.LearnModeClassic, this.INCLUSION_TIMEOUT_MS);
        }

        public BasicToken.SetLearnMode SetLearnMode(Alias deviceNumber, LearnModes mode)
        {
            return SetLearnMode(deviceNumber, mode, this.INCLUSION_TIMEOUT_MS);
        }

        public BasicToken.SetLearnMode SetLearnMode(Alias deviceNumber, LearnModes mode, int timeoutMs)
        {
            // This form always passes false for isNonSecure.
            return SetLearnMode(deviceNumber, mode, false, timeoutMs);
        }

        /// <summary>
        /// isNonSecure is accepted but has no effect on the operation started here.
        /// </summary>
        public BasicToken.SetLearnMode SetLearnMode(Alias deviceNumber, LearnModes mode, bool isNonSecure, int timeoutMs)
        {
            Device device = this.DeviceManager.GetDevice(deviceNumber);
            // The conversion goes through the byte value, so the two LearnModes enums must keep
            // matching numbers.
            ZWave.Enums.LearnModes learnMode = (ZWave.Enums.LearnModes)(byte)mode;
            // Both branches below assign the token, so it is never null when wrapped.
            ActionToken actionToken = null;
            // Slaves report through the assign-status signal, while every other device goes
            // through the controller learn-mode operation and the node-status signal.
            if (device is Slave)
            {
                actionToken = device.ExecuteAsync(new SetLearnModeSlaveOperation(device.Network, learnMode, device.SetAssignStatusSignal, timeoutMs) { IsExclusive = false }, null);
            }
            else
            {
                actionToken = device.ExecuteAsync(new SetLearnModeControllerOperation(device.Network, learnMode, device.SetNodeStatusSignal, timeoutMs) { IsExclusive = false }, null);
            }

            return new BasicActionToken.SetLearnMode(actionToken);
        }

        public BasicToken.Void SetSleepMode(Alias deviceNumber, SleepModes mode, byte intEnable)
        {
            Device device = this.DeviceManager.GetDevice(deviceNumber);
            // The operation gets only the mode and intEnable, passed unchanged. It receives no
            // network and no timeout from this service.
            return new BasicActionToken.Void(device.ExecuteAsync(new SetSleepModeOperation(mode, intEnable) { IsExclusive = false }, null));
        }

        public BasicToken.SendData SendData(Alias senderNumber, Alias receiverNumber, byte[] data)
        {
            // Fills in TX_OPTIONS as the transmit options.
            return this.SendData(senderNumber, receiverNumber, data, this.TX_OPTIONS);
        }

        public BasicToken.SendData SendData(Alias senderNumber, Alias receiverNumber, byte[] data, TransmitOptions txOptions)
        {
            Device senderDevice = this.DeviceManager.GetDevice(senderNumber);
            // Only the receiver's Id is used. The endpoint comes from the alias, not from the
            // device, so two aliases of one device can address different endpoints.
            Device receiverDevice = this.DeviceManager.GetDevice(receiverNumber);
            // The receiver is addressed by its own node id plus the endpoint carried in the
            // receiver alias.
            return new BasicToken.SendData(senderDevice.ExecuteAsync(new SendDataOperation(senderDevice.Network,
                new ZWave.Devices.NodeTag(receiverDevice.Id, receiverNumber.EndPointId),
                data, txOptions) { IsExclusive = false }, null));
        }

        public BasicToken.RequestNetworkUpdate RequestNetworkUpdate(Alias senderNumber)
        {
            Device senderDevice = this.DeviceManager.GetDevice(senderNumber);
            // The operation is created without a network argument or timeout, unlike the neighbour
            // update below.
            return new BasicToken.RequestNetworkUpdate(senderDevice.ExecuteAsync(new RequestNetworkUpdateOperation { IsExclusive = false }, null));
        }

        public BasicToken.RequestNodeNeighborUpdate RequestNodeNeighborUpdate(Alias controllerNumber, Alias nodeNumber)
        {
            Controller bridgeController = (Controller)this.DeviceManager.GetDevice(controllerNumber);
            // The target is named by the node device's own Network.NodeTag, so any endpoint in
            // nodeNumber is not used here.
            Device nodeDevice = this.DeviceManager.GetDevice(nodeNumber);

            // The neighbour update uses a fixed 30 s timeout, separate from the class timeouts.
            return new BasicToken.RequestNodeNeighborUpdate(bridgeController.ExecuteAsync(new RequestNodeNeighborUpdateOperation(bridgeController.Network, nodeDevice.Network.NodeTag, 30 * 1000) { IsExclusive = false }, null));
        }

        public BasicToken.RequestData RequestData(Alias senderNumber, Alias receiverNumber, byte[] data, byte[] expectedData)
        {
            // Fills in TX_OPTIONS and REQUEST_TIMEOUT_MS, that is 10 000 ms.
            return this.RequestData(senderNumber, receiverNumber, data, this.TX_OPTIONS, expectedData, this.REQUEST_TIMEOUT_MS);
        }

        public BasicToken.RequestData RequestData(Alias senderNumber, Alias receiverNumber, byte[] data, byte[] expectedData, int timeoutMs)
        {
            // Keeps TX_OPTIONS but takes the caller's timeout.
            return this.RequestData(senderNumber, receiverNumber, data, this.TX_OPTIONS, expectedData, timeoutMs);
        }

        public BasicToken.RequestData RequestData(Alias senderNumber, Alias receiverNumber, byte[] data, TransmitOptions txOptions, byte[] expectedData, int timeoutMs)
        {
            Device senderDevice = this.DeviceManager.GetDevice(senderNumber);
            // The receiver is resolved as in SendData: its Id plus the endpoint of receiverNumber
            // form the destination tag.
            Device receiverDevice = this.DeviceManager.GetDevice(receiverNumber);
            // The source tag is left empty; the operation is given the value 2 and completes when
            // the expected reply arrives or the timeout ends.
            return new BasicToken.RequestData(senderDevice.ExecuteAsync(new RequestDataOperation(senderDevice.Network, ZWave.Devices.NodeTag.Empty,
                new ZWave.Devices.NodeTag(receiverDevice.Id, receiverNumber.EndPointId),
                data, txOptions, expectedData, 2, timeoutMs) { IsExclusive = false }, null));
        }

        public BasicToken.Void SendDataAbort(Alias deviceNumber)
        {
            Device device = this.DeviceManager.GetDevice(deviceNumber);
            // The abort is started on the given device alone; it takes no receiver and no timeout.
            return new BasicActionToken.Void(device.ExecuteAsync(new SendDataAbortOperation { IsExclusive = false }, null));
        }

        public BasicToken.Void SetDefault(Alias senderNumber)
        {
            Device senderDevice = this.DeviceManager.GetDevice(senderNumber);
            // The operation runs on whichever device senderNumber resolves to, controller or not,
            // since no cast is made here.
            return new BasicActionToken.Void(senderDevice.ExecuteAsync(new SetDefaultOperation { IsExclusive = false }, null));
        }

        public BasicToken.Void SetRFReceiveMode(Alias deviceNumber, bool mode)
        {
            // Any device type is accepted, since no cast to Controller or Slave is made.
            Device device = this.DeviceManager.GetDevice(deviceNumber);
            // The RF receive mode goes out as a single byte: 1 for on, 0 for off.
            return new BasicActionToken.Void(device.ExecuteAsync(new SetRFReceiveModeOperation((byte)(mode ? 1 : 0)) { IsExclusive = false }, null));
        }
    }
}
