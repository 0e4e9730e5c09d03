/*
 * Keeps one emulated Z-Wave end device per serial device name behind a single process-wide
 * instance. Connect opens the module and subscribes a receiver that passes each incoming frame to
 * the device's network view. ConfigureEmulatedDevice later builds that view with its command-class
 * handlers and hands the node information to the module. Frame handling, support data updates and
 * resets go through Run, which holds the device's lock and afterwards sends the frames the
 * handlers queued in SentFrames through the module. The devices dictionary has a lock of its own,
 * apart from each device's lock. Connect has to come first: for an unknown name the other
 * per-device calls fail, return null or do nothing.
 */
using System.Reflection;
using JsonRPC.Shared.Classes;
using JsonRPC.Shared.Models.EmulatedDevice;
using Zats.Services;
using ZWave;
using ZWave.Devices;
using ZWave.Enums;
using ZWave.Module;
using LogLevel = JsonRPC.Shared.Models.Log.Config.LogLevel;

namespace EmulatorBase.Utils
{
    /// <summary>
    /// The emulator: one connected Z-Wave module per serial device name and, once a device is configured on it, the
    /// node's network view with one command-class handler per configured command class and end point.
    /// </summary>
    public class EmulatorUtils
    {
        /// <summary>
        /// Created on the first read of Instance. Lazy's default mode is thread-safe, so concurrent
        /// first reads still build one instance and run the constructor's delegate wiring once.
        /// </summary>
        private static readonly Lazy<EmulatorUtils> lazy = new Lazy<EmulatorUtils>(() => new EmulatorUtils());
        /// <summary>
        /// The handler type of each command class that has one.
        /// </summary>
        private static readonly Dictionary<byte, Type> handlerTypes = typeof(CommandClassSupport).Assembly.GetTypes()
            .Where(t => !t.IsAbstract && typeof(CommandClassSupport).IsAssignableFrom(t) && t.GetCustomAttribute<CommandClassIdAttribute>() != null)
            .GroupBy(t => t.GetCustomAttribute<CommandClassIdAttribute>().CommandClassId).ToDictionary(g => g.Key, g => g.First());
        /// <summary>
        /// Keyed by serial device name and read or written only under lock(devices); each Device
        /// value is locked separately for its module and network view.
        /// </summary>
        private readonly Dictionary<string, Device> devices = new Dictionary<string, Device>();
        /// <summary>
        /// Null until SetBackendOptions is called; while null, ApplyBackendOptions leaves the
        /// handlers' report destinations as they are.
        /// </summary>
        private BackendOptions backendOptions;

        public static EmulatorUtils Instance => lazy.Value;

        /// <summary>
        /// Shared by every handler, so a delegate set here reaches them all.
        /// </summary>
        public SupportDelegates SupportDelegates { get; } = new SupportDelegates();

        /// <summary>
        /// Per-connection state, also used as the lock that makes frame handling, configuration and
        /// updates on one module run one at a time. Network stays null between Connect and the
        /// first successful ConfigureEmulatedDevice.
        /// </summary>
        private class Device
        {
            public ZWaveModule Module;
            public NetworkViewPoint Network;
            public Action<AchData> Receiver;
        }

        /// <summary>
        /// Private, so Instance is the only way to reach the object and the delegate wiring below
        /// runs once per process.
        /// </summary>
        private EmulatorUtils()
        {
            // When a handler calls this while Run holds the device lock, the lock taken again in
            // DeviceResetLocally re-enters on the same thread, as the C# lock statement allows.
            SupportDelegates.DeviceReset = support =>
            {
                string serialDevice = GetSerialDeviceFromSupportInstance(support);
                // A handler that is in no configured network view yields null, and the reset
                // request is ignored.
                if (serialDevice != null)
                {
                    DeviceResetLocally(serialDevice);
                }
            };
            // Levels are converted through their integer value, so the two level enums have to
            // keep the same number for the same level.
            CommandClassSupportUtils.LogCallback = (location, level, message) => Log((LogLevel)(int)level, message);
        }

        /// <summary>
        /// Queued to LogSender's background thread, so the caller never waits for the line to reach
        /// the front end.
        /// </summary>
        private static void Log(LogLevel level, string output) => LogSender.Instance.Send(level, output);

        /// <summary>
        /// Returns null for an unknown name; only the lookup is locked, and callers use the
        /// returned Device after the lock is released.
        /// </summary>
        private Device Get(string serialDevice)
        {
            lock (devices)
            {
                return devices.GetValueOrDefault(serialDevice);
            }
        }

        /// <summary>
        /// Runs the action on the device and then sends the frames its handlers sent meanwhile through its module.
        /// </summary>
        private static void Run(Device device, Action action)
        {
            // Holding the device lock serializes incoming frames, support data updates and resets
            // on one module and keeps their frames from interleaving.
            lock (device)
            {
                action();
                // Before configuration there is no network view and so nothing to send.
                if (device.Network != null)
                {
                    foreach (var frame in device.Network.SentFrames)
                    {
                        device.Module.Send(frame);
                    }
                    // Cleared after sending so the next Run does not send the same frames again.
                    device.Network.SentFrames.Clear();
                }
            }
        }

        /// <summary>
        /// The module is opened while the devices lock is held, so concurrent connects wait for
        /// each other; a second Connect for a name already present opens nothing and still reports
        /// Done.
        /// </summary>
        public CommunicationStatuses Connect(string serialDevice)
        {
            lock (devices)
            {
                if (!devices.ContainsKey(serialDevice))
                {
                    ZWaveModule module = ZWaveModule.Open(serialDevice);
                    // Open returns null when no module answers on the port, and nothing is
                    // registered then.
                    if (module == null)
                    {
                        Log(LogLevel.Error, $"No Z-Wave module answers on {serialDevice}");
                        return CommunicationStatuses.Failed;
                    }
                    Device device = new Device { Module = module };
                    // Frames arriving before configuration find no network view; the
                    // null-conditional skips them and Run has nothing to send.
                    device.Receiver = frame => Run(device, () => device.Network?.ReceiveFrame(frame));
                    // The same delegate instance is kept in Receiver so Disconnect can remove
                    // exactly this subscription.
                    module.FrameReceived += device.Receiver;
                    devices[serialDevice] = device;
                }
            }
            Log(LogLevel.Info, $"Connected to the Z-Wave module on {serialDevice}");
            return CommunicationStatuses.Done;
        }

        public CommunicationStatuses Disconnect(string serialDevice)
        {
            Device device;
            lock (devices)
            {
                // Removing the entry first, under the lock, makes later lookups by this name fail
                // at once while the module is being detached.
                if (!devices.Remove(serialDevice, out device))
                {
                    return CommunicationStatuses.Failed;
                }
            }
            // Unsubscribing stops further frames from reaching the dropped network view.
            device.Module.FrameReceived -= device.Receiver;
            // Stopping learn mode lets a LearnModeStart still blocked on this module return.
            device.Module.StopLearnMode();
            Log(LogLevel.Info, $"Disconnected from the Z-Wave module on {serialDevice}");
            return CommunicationStatuses.Done;
        }

        /// <summary>
        /// An unknown serial device is ignored without an error or log line.
        /// </summary>
        public void SetRfRegion(string serialDevice, string rfRegion)
        {
            Device device = Get(serialDevice);
            if (device != null)
            {
                device.Module.RfRegion = rfRegion;
            }
        }

        /// <summary>
        /// Gives the module the node information of each end point and creates the handlers: the one named for the
        /// command class by its CommandClassId attribute, else a GenericCcSupport, with the support data its DataKey
        /// names. False when the device is not connected or a handler does not take its data.
        /// </summary>
        public bool ConfigureEmulatedDevice(string serialDevice, EmulatedDeviceConfig config)
        {
            Device device = Get(serialDevice);
            if (device == null)
            {
                return false;
            }
            // The new view is built aside and only swapped in at the end, so a failure part way
            // leaves the device's previous view and the module's node information untouched.
            NetworkViewPoint network = new NetworkViewPoint { NodeTag = new NodeTag(device.Module.NodeId) };
            // Keyed by end point id; a repeated id overwrites the earlier node information, while
            // the handlers of both end points are still added.
            Dictionary<byte, NodeInformation> nodeInformation = new Dictionary<byte, NodeInformation>();
            try
            {
                foreach (EndPointConfig endPoint in config.EndPoints)
                {
                    List<byte> protocolClasses = new List<byte>();
                    // Protocol classes go only into the non-secure list; the supervision one per
                    // end point, the others only on the root, end point 0.
                    if (endPoint.SupervisionSupport)
                        protocolClasses.Add(0x6C);
                    if (endPoint.EndPointId == 0)
                    {
                        if (config.Crc16Support)
                            protocolClasses.Add(0x56);
                        if (config.TransportServiceSupport)
                            protocolClasses.Add(0x55);
                        // Any scheme other than S0 adds one class and S0 adds another, so a config
                        // with both lists both, and an empty SecuritySchemes adds neither.
                        if (config.SecuritySchemes.Any(s => s != SecuritySchemes.S0))
                            protocolClasses.Add(0x9F);
                        if (config.SecuritySchemes.Contains(SecuritySchemes.S0))
                            protocolClasses.Add(0x98);
                    }
                    // Example: on the root with supervision on, configs A plain, A secure and B
                    // secure give non-secure [A, supervision class] and secure [A, B]; Distinct
                    // removes repeats only within one list, so A appears in both.
                    nodeInformation[endPoint.EndPointId] = new NodeInformation(endPoint.GenericDeviceClass, endPoint.SpecificDeviceClass,
                        endPoint.CommandClassConfigs.Where(c => !c.Secure).Select(c => c.CommandClassId).Concat(protocolClasses).Distinct().ToArray(),
                        endPoint.CommandClassConfigs.Where(c => c.Secure).Select(c => c.CommandClassId).Distinct().ToArray());
                    foreach (CommandClassConfig commandClass in endPoint.CommandClassConfigs)
                    {
                        // A null DataKey, or one missing from CommandClassSupportData, leaves data
                        // null and the handler starts without support data.
                        CommandClassSupportData data = null;
                        if (commandClass.DataKey != null)
                            config.CommandClassSupportData.TryGetValue(commandClass.DataKey, out data);
                        // Every configured command class gets its own handler, repeated ones
                        // included.
                        CommandClassSupport handler = CreateHandler(commandClass.CommandClassId, data);
                        handler.Network = network;
                        handler.EndPoint = endPoint.EndPointId;
                        handler.Version = commandClass.Version;
                        handler.Secure = commandClass.Secure;
                        handler.SupportDelegates = SupportDelegates;
                        // Backend options set before this call are applied here; later ones reach
                        // these handlers through SetBackendOptions.
                        ApplyBackendOptions(handler);
                        network.Handlers.Add(handler);
                    }
                }
            }
            catch (Exception e) when (e is MissingMethodException || e is TargetInvocationException)
            {
                // Activator throws MissingMethodException when a handler type lacks a constructor
                // of the needed shape and wraps a constructor's own exception in
                // TargetInvocationException, whose inner message is logged; other exceptions are
                // not caught here.
                Log(LogLevel.Error, $"The device on {serialDevice} was not configured: {e.InnerException?.Message ?? e.Message}");
                return false;
            }
            // The root's association group 1 is the lifeline.
            AssociationGroupEx lifeline = network.Handlers.OfType<CommandClassSupport>().Where(h => h.EndPoint == 0)
                .Select(h => h.CommandClassSupportData).OfType<AssociationSupportData>().FirstOrDefault()?.AssociationGroups.Find(g => g.GroupId == 1);
            // Only the first association support data found on end point 0 is used; without one,
            // or without a group 1 in it, the lifeline stays empty.
            if (lifeline != null)
            {
                // Each association keeps its end point, so a lifeline entry can target one end
                // point of a node.
                network.Lifeline.AddRange(lifeline.AssociatedNodeIds.Select(n => new NodeTag(n.NodeId, n.EndPoint)));
            }
            // Node information and network view are replaced together under the device lock, so a
            // frame handled in Run sees either the old configuration or the new one, never a mix.
            lock (device)
            {
                // Cleared first so end points of an earlier configuration that this one lacks do
                // not remain.
                device.Module.NodeInformation.Clear();
                foreach (var (endPointId, info) in nodeInformation)
                {
                    device.Module.NodeInformation[endPointId] = info;
                }
                device.Network = network;
            }
            Log(LogLevel.Info, $"Emulated device configured on {serialDevice}: {network.Handlers.Count} command class handlers on {config.EndPoints.Count} end points");
            return true;
        }

        /// <summary>
        /// Returns the type registered for the id, or else a GenericCcSupport holding the id and
        /// the data. When several types carry the same id, handlerTypes keeps the first in GetTypes
        /// order.
        /// </summary>
        private static CommandClassSupport CreateHandler(byte commandClassId, CommandClassSupportData data)
        {
            if (!handlerTypes.TryGetValue(commandClassId, out Type type))
            {
                return new GenericCcSupport(commandClassId) { CommandClassSupportData = data };
            }
            // With data the type needs a constructor taking it, without data a parameterless one;
            // a missing constructor throws MissingMethodException, which ConfigureEmulatedDevice
            // catches.
            return (CommandClassSupport)(data == null ? Activator.CreateInstance(type) : Activator.CreateInstance(type, data));
        }

        private void ApplyBackendOptions(CommandClassSupport handler)
        {
            if (backendOptions != null)
            {
                handler.ReportDestinationType = backendOptions.UnsolicitedReports;
                // The end point is used only when EndPointReporting is set; for example node 1,
                // end point 2 and EndPointReporting false give NodeTag(1, 0).
                handler.ReportDestination = new NodeTag(backendOptions.ReportingNodeId, backendOptions.EndPointReporting ? backendOptions.ReportingEndPoint : (byte)0);
            }
        }

        /// <summary>
        /// A copied list, so callers do not iterate Handlers itself; an empty list before the
        /// device is configured.
        /// </summary>
        private static IEnumerable<CommandClassSupport> Handlers(Device device) =>
            device.Network?.Handlers.OfType<CommandClassSupport>().ToList() ?? new List<CommandClassSupport>();

        /// <summary>
        /// Hands each end point's new support data to the handler of the command class on that end point.
        /// </summary>
        public void EmulatedDeviceUpdate(string serialDevice, byte commandClassId, Dictionary<byte, CommandClassSupportData> updatedSupportData)
        {
            Device device = Get(serialDevice);
            if (device == null)
            {
                return;
            }
            // Run keeps the updates under the device lock and then sends whatever reports they
            // queued.
            Run(device, () =>
            {
                foreach (var (endPointId, data) in updatedSupportData)
                {
                    // End points without such a handler are skipped silently; if a class is
                    // configured twice on one end point, both handlers get the data.
                    foreach (CommandClassSupport handler in Handlers(device).Where(h => h.CommandClassId == commandClassId && h.EndPoint == endPointId))
                    {
                        handler.UpdateSupportData(data);
                    }
                }
            });
        }

        /// <summary>
        /// Resets the module to its factory state and the handlers' emulated values to their start.
        /// </summary>
        public ActionStates DeviceResetLocally(string serialDevice)
        {
            Device device = Get(serialDevice);
            if (device == null)
            {
                return ActionStates.Failed;
            }
            // Run also sends any frames the handlers queue while they reset.
            Run(device, () =>
            {
                // The module is reset first, so the node id read next is the one it has after the
                // reset.
                device.Module.Reset();
                if (device.Network != null)
                {
                    // Keeps the view's NodeTag equal to the module's node id.
                    device.Network.NodeTag = new NodeTag(device.Module.NodeId);
                }
                foreach (CommandClassSupport handler in Handlers(device))
                {
                    handler.ResetEmulation();
                }
            });
            Log(LogLevel.Info, $"The device on {serialDevice} was reset locally");
            return ActionStates.Completed;
        }

        /// <summary>
        /// Null when the device is not connected.
        /// </summary>
        public string? GetDsk(string serialDevice) => Get(serialDevice)?.Module.Dsk;

        /// <summary>
        /// Sets the module in learn mode and returns when it ends: included or excluded by a controller (Completed)
        /// or aborted (Cancelled).
        /// </summary>
        public ActionStates LearnModeStart(string serialDevice)
        {
            Device device = Get(serialDevice);
            if (device == null)
            {
                return ActionStates.Failed;
            }
            Log(LogLevel.Info, $"Learn mode started on {serialDevice}");
            // Blocks the calling thread until the learn mode task completes; the device lock is
            // not held meanwhile, so frames are still handled during inclusion or exclusion.
            ActionStates result = device.Module.LearnMode().Result;
            lock (device)
            {
                if (device.Network != null)
                {
                    // Inclusion or exclusion may have changed the module's node id, so the view's
                    // NodeTag is read from the module again.
                    device.Network.NodeTag = new NodeTag(device.Module.NodeId);
                }
            }
            // The home id is formatted as eight hexadecimal digits.
            Log(LogLevel.Info, $"Learn mode ended on {serialDevice}: {result}, home id {device.Module.HomeId:X8}, node id {device.Module.NodeId}");
            return result;
        }

        /// <summary>
        /// Does nothing for an unknown device.
        /// </summary>
        public void LearnModeAbort(string serialDevice) => Get(serialDevice)?.Module.StopLearnMode();

        public TransmitStatuses SendNodeInfo(string serialDevice)
        {
            Device device = Get(serialDevice);
            // An unknown serial device reports CompleteFail without anything being sent.
            return device == null ? TransmitStatuses.CompleteFail : device.Module.SendNodeInfo();
        }

        public NetworkIds GetNetworkIds(string serialDevice)
        {
            Device device = Get(serialDevice);
            // Null for an unknown device.
            return device == null ? null : new NetworkIds { HomeId = device.Module.HomeId, NodeId = device.Module.NodeId };
        }

        /// <summary>
        /// Where the handlers send their unsolicited reports, now and on devices configured later.
        /// </summary>
        public void SetBackendOptions(BackendOptions options)
        {
            // Stored first so devices configured from now on pick the options up in
            // ApplyBackendOptions.
            backendOptions = options;
            List<Device> connected;
            lock (devices)
            {
                // Copied under the devices lock, then each device is updated under its own lock
                // only, so here the two locks are never held together.
                connected = devices.Values.ToList();
            }
            foreach (Device device in connected)
            {
                lock (device)
                {
                    foreach (CommandClassSupport handler in Handlers(device))
                    {
                        ApplyBackendOptions(handler);
                    }
                }
            }
        }

        /// <summary>
        /// Disconnects every module and ends the process half a second later, when the answer to the call has gone out.
        /// </summary>
        public void Shutdown()
        {
            List<string> connected;
            lock (devices)
            {
                // The names are copied because Disconnect takes the devices lock itself and
                // removes entries from the dictionary.
                connected = devices.Keys.ToList();
            }
            connected.ForEach(serialDevice => Disconnect(serialDevice));
            Log(LogLevel.Info, "The back end shuts down");
            // The exit runs on a separate thread so that Shutdown itself returns to its caller;
            // the process ends with exit code 0.
            new Thread(() =>
            {
                Thread.Sleep(500);
                Environment.Exit(0);
            }).Start();
        }

        /// <summary>
        /// A linear search over every connected device for the view whose Handlers contain this
        /// handler.
        /// </summary>
        public string? GetSerialDeviceFromSupportInstance(CommandClassSupport support)
        {
            lock (devices)
            {
                // When nothing matches, FirstOrDefault yields a default pair whose Key is null,
                // and that null is returned.
                return devices.FirstOrDefault(d => d.Value.Network != null && d.Value.Network.Handlers.Contains(support)).Key;
            }
        }
    }
}
