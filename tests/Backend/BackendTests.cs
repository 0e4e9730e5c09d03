using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using JsonRPC.Frontend.Interfaces;
using JsonRPC.Frontend.Proxies;
using JsonRPC.Frontend.Services;
using JsonRPC.Shared.Classes;
using JsonRPC.Shared.Clients;
using JsonRPC.Shared.Connections;
using JsonRPC.Shared.Interfaces;
using JsonRPC.Shared.Models.Dialog;
using JsonRPC.Shared.Models.EmulatedDevice;
using JsonRPC.Shared.Models.Log;
using JsonRPC.Shared.Utils;
using Xunit;
using Zats.Services;
using ZWave;
using ZWave.Enums;

namespace Tests.Backend;

/// <summary>
/// xUnit creates one BackendProcess for every class in the "Backend" collection and disposes it
/// after the last of them, and the flag keeps this collection from running beside others.
/// </summary>
[CollectionDefinition("Backend", DisableParallelization = true)]
public class BackendCollection : ICollectionFixture<BackendProcess> { }

// The built back end, started as users start it (in a terminal, here a pseudo-terminal), with two stand-in modules
// ZW0 and ZW1; this process is its front end.
public class BackendProcess : IFrontendCallbacks, ILogWriter, ITaskList, IDisposable
{
    /// <summary>
    /// Each front-end callback adds one text line here, and Expect removes lines as it reads them.
    /// </summary>
    public readonly BlockingCollection<string> Events = new();
    /// <summary>
    /// This log is never emptied, so Logged can also match lines written during earlier tests.
    /// </summary>
    public readonly ConcurrentQueue<string> Log = new();
    /// <summary>
    /// Holds the support data of the latest DeviceDataUpdate and is overwritten by each one.
    /// </summary>
    public CommandClassSupportData Data;
    public readonly int FrontendPort = FreePort(), Radio0 = FreePort();
    public readonly Process Process;
    public readonly FrontendServicesProxy Proxy;
    public readonly JsonRpcClient Client;

    /// <summary>
    /// The WebSocket server must be listening on FrontendPort before Start, because the back end is
    /// told that port; the ??= keeps a task-list view that is already set.
    /// </summary>
    public BackendProcess()
    {
        RpcTaskList.Instance.TaskListView ??= this;
        ConsoleLogger.Instance.LogWriter = this;
        new WSServer(FrontendPort, new FrontendServices(this));
        (Process, Client) = Start();
        Proxy = new FrontendServicesProxy(Client);
    }

    public (Process, JsonRpcClient) Start()
    {
        // Trimming the trailing slash makes GetFileName return the last folder: for
        // ".../bin/Debug/net8.0/", tfm is "net8.0" and config is "Debug", and the back end's dll
        // is looked up under the same configuration and framework.
        string dir = AppContext.BaseDirectory.TrimEnd('/'), tfm = Path.GetFileName(dir), config = Path.GetFileName(Path.GetDirectoryName(dir));
        string dll = Path.Combine(dir, "../../../../JsonRPCBackend/bin", config, tfm, "JsonRPC.Backend.dll");
        // The script command runs dotnet under a pseudo-terminal (-q quiet, -f flush, -c the
        // command) and writes its transcript to /dev/null; stdin is redirected so that Dispose can
        // close it.
        var start = new ProcessStartInfo("script") { RedirectStandardInput = true, RedirectStandardOutput = true };
        foreach (string arg in new[] { "-qfc", $"dotnet '{dll}'", "/dev/null" })
            start.ArgumentList.Add(arg);
        // Each call picks a new back-end port, so a second Start runs a separate back end that
        // reports to the same front-end port.
        int port = FreePort();
        start.Environment[Endpoints.BackendPortVariable] = port.ToString();
        start.Environment[Endpoints.FrontendPortVariable] = FrontendPort.ToString();
        // Only ZW0 gets a radio address; ZW1 is named without one.
        start.Environment["ZWAVE_STANDIN_MODULES"] = $"ZW0=127.0.0.1:{Radio0},ZW1";
        var process = Process.Start(start);
        // The output is read and discarded so that the redirected pipe keeps draining.
        process.OutputDataReceived += (s, e) => { };
        process.BeginOutputReadLine();
        return (process, new JsonRpcClient(port));
    }

    static int FreePort()
    {
        // Port 0 lets the OS pick a free loopback port, and the listener is stopped straight away
        // so that the port can be handed on.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    public void Dispose()
    {
        // Closes the back end's stdin and waits up to 10 s for the process to exit.
        Process.StandardInput.Close();
        Process.WaitForExit(10000);
    }

    /// <summary>
    /// This produces, for example, "list ZW0,ZW1"; the next two callbacks give "configured Done
    /// ZW0" or "learn Completed ZW0".
    /// </summary>
    public void SetSerialDevices(List<SerialDevice> serialDevices) => Events.Add("list " + string.Join(",", serialDevices.Select(d => d.SName)));
    public void EmulatedDeviceConfigureDone(CommunicationStatuses result, string serialDevice) => Events.Add($"configured {result} {serialDevice}");
    public void LearnModeDone(ActionStates learnModeResult, string serialDevice) => Events.Add($"learn {learnModeResult} {serialDevice}");
    public void DeviceDataUpdate(string serialDevice, byte endPointId, CommandClassSupportData commandClassSupportData)
    {
        Data = commandClassSupportData;
        Events.Add($"data {serialDevice} {endPointId} {commandClassSupportData.Type}");
    }
    /// <summary>
    /// The prefix is dropped, so each entry is the config's abbreviation followed by the line.
    /// </summary>
    public void WriteLine(Config config, string prefix, string line) => Log.Enqueue($"{config.Abbreviation} {line}");
    public void Refresh() { }

    // The next event that starts with the text (others are passed over), or null after the wait.
    public string Expect(string start, int ms = 5000)
    {
        // Each TryTake waits only for the time left: with ms 5000 and 1200 ms gone, it waits at
        // most 3800 ms, and never less than zero.
        var watch = Stopwatch.StartNew();
        while (Events.TryTake(out string e, Math.Max(0, ms - (int)watch.ElapsedMilliseconds)))
            if (e.StartsWith(start))
                return e;
        return null;
    }

    public bool Logged(string text, int tries = 50)
    {
        // Polls every 100 ms, so the default 50 tries give about 5 s, and checks once more after
        // the loop.
        for (int i = 0; i < tries && !Log.Any(l => l.Contains(text)); i++)
            Thread.Sleep(100);
        return Log.Any(l => l.Contains(text));
    }

    // Root: Indicator (v3), Device Reset Locally, Association (lifeline node 1), Manufacturer Specific (no handler);
    // end point 1: Z-Wave Plus Info.
    public static EmulatedDeviceConfig Config()
    {
        var indicator = new IndicatorSupportData();
        indicator.AddIndicator(IndicatorIdNames.LcdBacklight, IndicatorPropertyNames.OnOff, 0x00);
        var association = new AssociationSupportData();
        association.AssociationGroups.Add(new AssociationGroupEx { GroupId = 1, AssociatedNodeIds = { new AssociationGroupEx.NodeIdEx(1, 0, false) } });
        // DataKey names the CommandClassSupportData entry that backs the class on its end point;
        // null gives that class no data.
        CommandClassConfig Cc(byte id, byte version, string key) => new CommandClassConfig { CommandClassId = id, Version = version, DataKey = key };
        return new EmulatedDeviceConfig
        {
            CommandClassSupportData =
            {
                ["Indicator"] = indicator,
                ["Reset"] = new DeviceResetLocallySupportData(),
                ["Association"] = association,
                ["PlusEp1"] = new ZWavePlusInfoSupportData { RoleType = ZPIRoleTypes.CentralStaticController, UserIconType = new byte[] { 0x07, 0x01 } },
            },
            EndPoints =
            {
                new EndPointConfig(0, 0x10, 0x01, 2, false, false, new() { Cc(0x87, 3, "Indicator"), Cc(0x5A, 1, "Reset"), Cc(0x85, 2, "Association"), Cc(0x72, 2, null) }),
                new EndPointConfig(1, 0x10, 0x01, 2, false, false, new() { Cc(0x5E, 2, "PlusEp1") }),
            },
        };
    }

    public string Configure(string port, EmulatedDeviceConfig config = null)
    {
        // Uses region "EU" and returns the "configured ..." event, or null if none arrives within
        // 5 s.
        Proxy.EmulatedDeviceConfigure(port, "EU", config ?? Config());
        return Expect("configured");
    }
}

// The module's radio: each line a frame, "<node id> <hex>", to the module from that node or sent by it to that node.
sealed class Radio : IDisposable
{
    readonly TcpClient client = new();
    readonly StreamReader reader;
    readonly StreamWriter writer;

    public Radio(int port)
    {
        client.Connect(IPAddress.Loopback, port);
        // With a 5 s receive timeout, ReadLine throws instead of waiting forever for a frame that
        // never comes.
        client.ReceiveTimeout = 5000;
        reader = new StreamReader(client.GetStream());
        // AutoFlush and the "\n" newline send each frame as one complete line at once.
        writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\n" };
        Thread.Sleep(200);
    }

    public void Send(string frame) => writer.WriteLine(frame);

    // The next frame sent that matches (others are passed over).
    public string Next(Func<string, bool> match)
    {
        string line;
        // Lines that do not match are read and thrown away.
        while (!match(line = reader.ReadLine())) { }
        return line;
    }

    public void Dispose() => client.Dispose();
}

[Collection("Backend")]
public class BackendTests
{
    readonly BackendProcess backend;
    readonly FrontendServicesProxy proxy;

    public BackendTests(BackendProcess backend)
    {
        this.backend = backend;
        proxy = backend.Proxy;
    }

    [Fact]
    public void ListsTheStandInModulesAndAbortStopsTheSearch()
    {
        proxy.SerialDeviceListGet();
        Assert.Equal("list ZW0,ZW1", backend.Expect("list"));

        // Each module takes a moment to answer: the abort stops the search before the second one.
        var watch = Stopwatch.StartNew();
        proxy.SerialDeviceListGet();
        proxy.SerialDeviceListAbort();
        Assert.True(watch.ElapsedMilliseconds < 5000);
        // The aborted search must not report both modules.
        Assert.NotEqual("list ZW0,ZW1", backend.Expect("list"));
    }

    [Fact]
    public void ConfigureCreatesTheHandlersPerEndPointFailsWithoutModuleAndAbortDisconnects()
    {
        Assert.Equal("configured Done ZW0", backend.Configure("ZW0"));
        using (var radio = new Radio(backend.Radio0))
        {
            // The frame comes from node 1, and the answer is picked out by 5E02; 0x5E is the only
            // class of end point 1 in Config.
            radio.Send("1 600D00015E01");
            Assert.Equal("1 600D01005E0202000007000701", radio.Next(l => l.Contains("5E02")));
        }

        // A port with no module behind it fails.
        Assert.Equal("configured Failed ttyNoModule", backend.Configure("ttyNoModule"));
        // A handler that does not take the data its key names.
        var wrong = BackendProcess.Config();
        wrong.CommandClassSupportData["Indicator"] = new DeviceResetLocallySupportData();
        Assert.Equal("configured Failed ZW0", backend.Configure("ZW0", wrong));

        // Aborting before the configuration finishes gives no "configured" event within 1 s and
        // leaves ZW1 without network ids.
        proxy.EmulatedDeviceConfigure("ZW1", "EU", BackendProcess.Config());
        proxy.EmulatedDeviceConfigureAbort("ZW1");
        Assert.Null(backend.Expect("configured", 1000));
        Assert.Null(proxy.GetNetworkIds("ZW1").Item2);
    }

    [Fact]
    public void DisconnectReleasesTheModule()
    {
        Assert.Equal("configured Done ZW1", backend.Configure("ZW1"));
        Assert.Equal(CommunicationStatuses.Done, proxy.SerialDeviceDisconnect("ZW1").Item2);
        Assert.Null(proxy.GetNetworkIds("ZW1").Item2);
        // A second disconnect fails because the module is already released.
        Assert.Equal(CommunicationStatuses.Failed, proxy.SerialDeviceDisconnect("ZW1").Item2);
    }

    [Fact]
    public void UpdateReachesTheHandler_ResetTriggerSendsNotificationAndResetsTheModule()
    {
        backend.Configure("ZW0");
        uint homeId = proxy.GetNetworkIds("ZW0").Item2.HomeId;
        using var radio = new Radio(backend.Radio0);
        var trigger = new DeviceResetLocallySupportData { TriggerDeviceResetLocallyNotification = true, ResetDeviceOnNotification = true };
        // Updates class 0x5A on end point 0 so that the handler sends its notification and then
        // resets the module.
        proxy.EmulatedDeviceUpdate("ZW0", 0x5A, new() { [0] = trigger });
        Assert.EndsWith(" 5A01", radio.Next(l => l.EndsWith("5A01")));
        // After the reset the module has a different home id.
        Assert.NotEqual(homeId, proxy.GetNetworkIds("ZW0").Item2.HomeId);
    }

    [Fact]
    public void IndicatorSetFromTheControllerReachesTheFrontEndAndGetIsAnswered()
    {
        backend.Configure("ZW0");
        using var radio = new Radio(backend.Radio0);
        // A frame from node 1 reaches end point 0's indicator data, and its last byte 0x63 becomes
        // the property value the front end gets.
        radio.Send("1 87010001300263");
        Assert.Equal("data ZW0 0 IndicatorSupportData", backend.Expect("data ZW0 0"));
        Assert.Equal(0x63, ((IndicatorSupportData)backend.Data).Indicators[0].Properties[0].PropertyValue);

        radio.Send("1 870230");
        // The Get is answered to node 1 with the same indicator bytes that were just set.
        Assert.EndsWith("01300263", radio.Next(l => l.StartsWith("1 8703")));
    }

    [Fact]
    public void LearnModeGivesTheDskEndsWhenIncludedAndAbortStopsIt()
    {
        backend.Configure("ZW0");
        using var radio = new Radio(backend.Radio0);
        var (task, dsk) = proxy.LearnModeStart("ZW0");
        Assert.False(task.Error);
        // The DSK has eight groups of five digits, for example 12345-...-67890.
        Assert.Matches(@"^\d{5}(-\d{5}){7}$", dsk);
        Thread.Sleep(300);
        // The asserted ids come from this frame: node 05 and home id C0FFEE01.
        radio.Send("1 010305C0FFEE01");
        Assert.Equal("learn Completed ZW0", backend.Expect("learn"));
        var ids = proxy.GetNetworkIds("ZW0").Item2;
        Assert.Equal((0xC0FFEE01u, (ushort)5), (ids.HomeId, ids.NodeId));

        proxy.LearnModeStart("ZW0");
        Thread.Sleep(300);
        proxy.LearnModeAbort("ZW0");
        // After the abort, the same kind of frame for node 7 gives no "learn" event, and the node
        // id stays 5.
        radio.Send("1 010307C0FFEE02");
        Assert.Null(backend.Expect("learn", 1000));
        Assert.Equal(5, proxy.GetNetworkIds("ZW0").Item2.NodeId);
    }

    [Fact]
    public void ResetLocallyLeavesTheNetwork()
    {
        backend.Configure("ZW0");
        uint homeId = proxy.GetNetworkIds("ZW0").Item2.HomeId;
        Assert.Equal(ActionStates.Completed, proxy.DeviceResetLocally("ZW0").Item2);
        var ids = proxy.GetNetworkIds("ZW0").Item2;
        // Leaving the network clears the node id to 0 and gives a new home id.
        Assert.Equal(0, ids.NodeId);
        Assert.NotEqual(homeId, ids.HomeId);
    }

    [Fact]
    public void SendNodeInfoSendsTheRootNodeInformation()
    {
        backend.Configure("ZW0");
        using var radio = new Radio(backend.Radio0);
        Assert.Equal(TransmitStatuses.CompleteOk, proxy.SendNodeInfo("ZW0").Item2);
        // The node information is broadcast to node 255: 10 01 are the root end point's device
        // class arguments, then the classes 87 5A 85 72 in Config's order.
        Assert.Equal("255 1001875A8572", radio.Next(l => l.StartsWith("255 ")));
    }

    [Fact]
    public void GetNetworkIdsOfConnectedModuleOnly()
    {
        backend.Configure("ZW0");
        var (task, ids) = proxy.GetNetworkIds("ZW0");
        Assert.False(task.Error);
        Assert.NotEqual(0u, ids.HomeId);
        Assert.Null(proxy.GetNetworkIds("ttyNoModule").Item2);
    }

    [Fact]
    public void BackendOptionsChooseWhereUnsolicitedReportsGo()
    {
        backend.Configure("ZW0");
        using var radio = new Radio(backend.Radio0);
        // With a Fixed destination, the report goes to node 9 although node 1 sent the Set.
        proxy.SetBackendOptions(new BackendOptions(ReportDestinationTypes.Fixed, 9, false, 0, ""));
        radio.Send("1 87010001300210");
        Assert.StartsWith("9 8703", radio.Next(l => l.Contains(" 8703")));

        // With Lifeline, a Set from node 3 is reported to node 1, the node in association group 1
        // of Config.
        proxy.SetBackendOptions(new BackendOptions(ReportDestinationTypes.Lifeline, 0, false, 0, ""));
        radio.Send("3 87010001300220");
        Assert.StartsWith("1 8703", radio.Next(l => l.Contains(" 8703")));
    }

    [Fact]
    public void ShutdownEndsTheBackendProcess()
    {
        // A second back end is started so that the shutdown leaves the shared one running.
        var (process, client) = backend.Start();
        var request = client.CreateRequest("shutdownBackend", null);
        client.SendRequest(request);
        Assert.True(process.WaitForExit(5000));
        // RpcTaskList records the request under its message id, and the request must have finished
        // without error.
        Assert.False(RpcTaskList.Instance.GetRpcTaskByMessageId((int)request.Id).Error);
    }

    [Fact]
    public void EmulatorAndHandlerLogLinesReachTheFrontEnd()
    {
        backend.Configure("ZW0");
        Assert.True(backend.Logged("Emulated device configured on ZW0"));
        // The notification only, with no module reset, so the handler's log line can be checked.
        proxy.EmulatedDeviceUpdate("ZW0", 0x5A, new() { [0] = new DeviceResetLocallySupportData { TriggerDeviceResetLocallyNotification = true } });
        Assert.True(backend.Logged("DRL Notification to Lifeline NodeId(s) 1 (triggered) sent"));
    }

    [Fact]
    public void DialogServices()
    {
        var client = backend.Client;
        // Sends a raw JSON-RPC request by method name and reads the result as T.
        T Call<T>(string method, object parameters = null) => client.SendRequest<T>(client.CreateRequest(method, parameters));

        var lines = Call<List<Line>>("getDialog", new { movieId = 1, characterId = 2 });
        Assert.Equal(new[] { 2, 4, 6 }, lines.Select(l => l.Id));
        Assert.Equal(7, Call<Line>("getNextDialogLine", new { previousLine = lines[2] }).Id);

        Call<object>("receiveDialogLine", new { line = lines[2] });
        Assert.True(backend.Logged("Slartibartfast: No, that's normal paranoia."));
        Call<object>("receiveDialogLine", new { line = new Line { Id = 7, MovieId = 1, CharacterId = 1 } });
        Assert.True(backend.Logged("Received last dialog line!"));

        Call<object>("giveUltimateAnswer");
        Call<object>("abortUltimateAnswer");
        // The answer is aborted, so "42." must not appear within 20 polls, about 2 s.
        Assert.False(backend.Logged("42.", 20));
        Assert.NotNull(Call<object>("giveStatusReport"));
    }
}
