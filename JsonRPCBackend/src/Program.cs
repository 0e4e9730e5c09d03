/*
 * Backend entry point. It wires the shared singletons (task list view, progress manager, console
 * log writer, emulator log sender and the device-data callback) to this project's implementations.
 * It then creates a WSServer and keeps the process alive until a key is pressed.
 */
using JsonRPC.Backend.Services;
using JsonRPC.Backend.Utils;
using JsonRPC.Shared.Connections;
using JsonRPC.Shared.Utils;

namespace JsonRPC.Backend;

internal class Program
{
    private static readonly object[] _jsonRpcservices;

    static Program()
    {
        // Built in the static constructor, so both service objects exist before Main runs and
        // creates the server.
        _jsonRpcservices = new object[] { new BackendServices(), new DialogServices() };
    }

    private static void Main(string[] args)
    {
        RpcTaskList.Instance.TaskListView = new TaskListView();
        RpcTaskList.Instance.ProgressManager = new ProgressManager();
        ConsoleLogger.Instance.LogWriter = new ConsoleWriter();
        EmulatorBase.Utils.LogSender.Instance.Sender = new LogSender();
        EmulatorBase.Utils.EmulatorUtils.Instance.SupportDelegates.DeviceDataUpdate = BackendCallbacks.DeviceDataUpdate;

        var server = new WSServer();

        ConsoleLogger.Instance.Output("Press any key to terminate");
        // Blocks here on purpose: returning from Main would end the process.
        Console.ReadKey(true);
    }
}
