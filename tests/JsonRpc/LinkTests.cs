/*
 * Tests the JSON-RPC link between front end and back end. Each test starts WSServer endpoints on
 * free loopback ports, then drives them through FrontendServicesProxy or raw JsonRpcClient
 * requests. Backend and Callbacks record what reached them, so the test can check it after the
 * call returns. Both sides run in one process, so they share the RpcTaskList and ConsoleLogger
 * singletons. Task objects the proxy returns can therefore be compared with the ones the handlers
 * see.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using AustinHarris.JsonRpc;
using JsonRPC.Frontend.Interfaces;
using JsonRPC.Frontend.Proxies;
using JsonRPC.Frontend.Services;
using JsonRPC.Shared.Classes;
using JsonRPC.Shared.Clients;
using JsonRPC.Shared.Connections;
using JsonRPC.Shared.Interfaces;
using JsonRPC.Shared.Models.EmulatedDevice;
using JsonRPC.Shared.Models.Log;
using JsonRPC.Shared.Models.Task;
using JsonRPC.Shared.Utils;
using Newtonsoft.Json;
using Xunit;
using Zats.Services;
using ZWave;
using ZWave.Enums;

namespace Tests.JsonRpc;

// Each test joins a front end and a back end endpoint over real WebSockets on free ports, in this process.
public class LinkTests
{
    /// <summary>
    /// Derived support data with an extra field, so a test can check that the concrete type still
    /// arrives after JSON serialization, not just the base class.
    /// </summary>
    public class TestData : CommandClassSupportData { public int Value { get; set; } }

    // Stands on the back end's endpoint with handlers in the back end's form.
    class Backend : JsonRpcService
    {
        /// <summary>
        /// The last config the emulatedDeviceConfigure handler received, read by the test after the
        /// call returns.
        /// </summary>
        public EmulatedDeviceConfig Config;
        /// <summary>
        /// Captured inside the handler, because the task's state there (Processing) differs from
        /// its state after the call returns.
        /// </summary>
        public RpcTask SeenTask;
        public RpcTask.TaskStates SeenState;

        [JsonRpcMethod("getNetworkIds")]
        public NetworkIds GetNetworkIds(string serialDevice) => new NetworkIds { HomeId = 0xC0FFEE, NodeId = (ushort)serialDevice.Length };

        [JsonRpcMethod("emulatedDeviceConfigure")]
        public void EmulatedDeviceConfigure(string serialDevice, string rfRegion, EmulatedDeviceConfig deviceConfig) => Config = deviceConfig;

        [JsonRpcMethod("learnModeStart")]
        public string LearnModeStart(string serialDevice)
        {
            // Looks the task up in the shared singleton by method and device. This finds the
            // proxy's own task only because both endpoints run in this process.
            SeenTask = RpcTaskList.Instance.GetActiveRpcTaskByMethod("learnModeStart", serialDevice);
            SeenState = SeenTask.State;
            return "12345-" + serialDevice;
        }

        [JsonRpcMethod("learnModeAbort")]
        public void LearnModeAbort(string serialDevice) { }

        [JsonRpcMethod("serialDeviceDisconnect")]
        public CommunicationStatuses SerialDeviceDisconnect(string serialDevice) => throw new System.InvalidOperationException("no module");
    }

    /// <summary>
    /// Records each callback in arrival order as a short string, so one assertion checks both the
    /// order and the arguments.
    /// </summary>
    class Callbacks : IFrontendCallbacks
    {
        public List<string> Seen = new();
        public CommandClassSupportData Data;
        /// <summary>
        /// Reads only the first entry, so an empty list would throw here.
        /// </summary>
        public void SetSerialDevices(List<SerialDevice> serialDevices) => Seen.Add("list " + serialDevices[0].SName);
        public void EmulatedDeviceConfigureDone(CommunicationStatuses result, string serialDevice) => Seen.Add($"configured {result} {serialDevice}");
        public void LearnModeDone(ActionStates learnModeResult, string serialDevice) => Seen.Add($"learn {learnModeResult} {serialDevice}");
        public void DeviceDataUpdate(string serialDevice, byte endPointId, CommandClassSupportData commandClassSupportData)
        {
            Seen.Add($"data {serialDevice} {endPointId}");
            Data = commandClassSupportData;
        }
    }

    /// <summary>
    /// Serves both as the log writer and as the task list view. Refresh does nothing.
    /// </summary>
    class Writer : ILogWriter, ITaskList
    {
        public List<string> Lines = new();
        /// <summary>
        /// The prefix is dropped, so a line reads "&lt;abbreviation&gt; &lt;text&gt;", for example
        /// "ERR module lost".
        /// </summary>
        public void WriteLine(Config config, string prefix, string line) => Lines.Add($"{config.Abbreviation} {line}");
        public void Refresh() { }
    }

    /// <summary>
    /// Binds port 0 so the OS picks a free port, reads that number and releases it for a server to
    /// bind next.
    /// </summary>
    static int FreePort()
    {
        // Gives the shared task list a view only if none is set yet, so every test that opens a
        // port has one before any call creates tasks.
        RpcTaskList.Instance.TaskListView ??= new Writer();
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>
    /// Starts a server for the given services on a fresh port and returns only the port. The server
    /// object is not kept.
    /// </summary>
    static int Serve(params JsonRpcService[] services)
    {
        int port = FreePort();
        new WSServer(port, services);
        return port;
    }

    [Fact]
    public void CallReachesHandlerOnOtherEndpointAndResultComesBackTyped()
    {
        // The other side starts listening only after the call was made: the client waits for it.
        var backend = new Backend();
        int port = FreePort();
        // Starts the server half a second later on a background task, while the proxy below is
        // already calling.
        System.Threading.Tasks.Task.Delay(500).ContinueWith(_ => new WSServer(port, backend));
        var proxy = new FrontendServicesProxy(new JsonRpcClient(port));

        var (task, ids) = proxy.GetNetworkIds("ttyLink1");
        // HomeId comes back as the handler's constant and NodeId as "ttyLink1".Length, which is 8.
        Assert.Equal((0xC0FFEEu, (ushort)8), (ids.HomeId, ids.NodeId));
        // A call that returns its result directly leaves its task Finished with no separate done
        // message.
        Assert.Equal(RpcTask.TaskStates.Finished, task.State);

        // Support data keeps its concrete type on the wire and in a template file.
        var config = new EmulatedDeviceConfig { CommandClassSupportData = { ["k"] = new TestData { Value = 7 } } };
        proxy.EmulatedDeviceConfigure("ttyLink1", "EU", config);
        Assert.Equal(7, Assert.IsType<TestData>(backend.Config.CommandClassSupportData["k"]).Value);
        // A plain JsonConvert round trip with no settings passed here, as when a config is saved
        // to a template file.
        var file = JsonConvert.DeserializeObject<EmulatedDeviceConfig>(JsonConvert.SerializeObject(config));
        Assert.IsType<TestData>(file.CommandClassSupportData["k"]);
    }

    [Fact]
    public void BackendCallsReachFrontendCallbacksAndLog()
    {
        var callbacks = new Callbacks();
        // This client stands in for the back end, sending straight to a front end service.
        var client = new JsonRpcClient(Serve(new FrontendServices(callbacks)));
        // Sent as the back end's proxy sends them: PascalCase names.
        client.SendRequest(client.CreateRequest("serialDeviceListReport", new { SerialDevices = new List<SerialDevice> { new() { SName = "ttyLink2" } } }));
        client.SendRequest(client.CreateRequest("emulatedDeviceConfigureDone", new { Result = CommunicationStatuses.Done, SerialDevice = "ttyLink2" }));
        client.SendRequest(client.CreateRequest("learnModeDone", new { LearnModeResult = ActionStates.Completed, SerialDevice = "ttyLink2" }));
        client.SendRequest(client.CreateRequest("deviceDataUpdate", new { SerialDevice = "ttyLink2", EndPointId = (byte)1, CommandClassSupportData = (CommandClassSupportData)new TestData { Value = 3 } }));
        // The requests were all handled, in sending order, by the time their SendRequest calls
        // returned.
        Assert.Equal(new[] { "list ttyLink2", "configured Done ttyLink2", "learn Completed ttyLink2", "data ttyLink2 1" }, callbacks.Seen);
        Assert.Equal(3, Assert.IsType<TestData>(callbacks.Data).Value);

        var writer = new Writer();
        // Replaces the writer on the shared ConsoleLogger, so log lines from this point land in
        // this Writer.
        ConsoleLogger.Instance.LogWriter = writer;
        client.SendRequest(client.CreateRequest("sendLogToFrontend", new { LogLevel = Config.LogLevel.Error, Output = "module lost" }));
        Assert.Contains("ERR module lost", writer.Lines);
    }

    [Fact]
    public void TaskListFollowsTheCalls()
    {
        var backend = new Backend();
        // Two servers: the proxy calls the back end, and toFrontend delivers the back end's done
        // messages to the front end.
        var proxy = new FrontendServicesProxy(new JsonRpcClient(Serve(backend)));
        var toFrontend = new JsonRpcClient(Serve(new FrontendServices(new Callbacks())));

        // Waiting task: Sent when sent, Processing when the handler runs, Finished by the done call.
        var (task, dsk) = proxy.LearnModeStart("ttyLink3");
        Assert.Equal("12345-ttyLink3", dsk);
        // Same object: the handler found the very task the proxy created, through the shared task
        // list.
        Assert.Same(task, backend.SeenTask);
        Assert.Equal(RpcTask.TaskStates.Processing, backend.SeenState);
        // Only this done message, not the start call's reply, moves the waiting learn-mode task to
        // Finished.
        toFrontend.SendRequest(toFrontend.CreateRequest("learnModeDone", new { LearnModeResult = ActionStates.Completed, SerialDevice = "ttyLink3" }));
        Assert.Equal(RpcTask.TaskStates.Finished, task.State);

        // Abort cancels the active task and its token.
        (task, _) = proxy.LearnModeStart("ttyLink3");
        proxy.LearnModeAbort("ttyLink3");
        Assert.Equal(RpcTask.TaskStates.Canceled, task.State);
        Assert.True(task.CancelSource.IsCancellationRequested);

        // A failed call returns its task in state Error.
        var (failed, _) = proxy.SerialDeviceDisconnect("ttyLink3");
        Assert.True(failed.Error);
    }

    [Fact]
    public void RequestFromThePeerWithAnOlderIdDoesNotMakeIdsRepeat()
    {
        RpcTaskList.Instance.TaskListView ??= new Writer();
        // Moves the counter on twice. sent is the last id issued.
        RpcTaskList.Instance.IncrementRequestId();
        int sent = RpcTaskList.Instance.IncrementRequestId();
        // A request from the peer with id 1, lower than sent. The next local id must still come
        // after sent.
        RpcTaskList.Instance.UpdateTask("{\"jsonrpc\":\"2.0\",\"method\":\"getNetworkIds\",\"params\":{\"SerialDevice\":\"ttyLink4\"},\"id\":1}");
        Assert.True(RpcTaskList.Instance.IncrementRequestId() > sent);
    }
}
