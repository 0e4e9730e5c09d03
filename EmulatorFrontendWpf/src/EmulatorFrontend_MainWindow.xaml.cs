/*
 * Sets up and tears down the main window of the emulator frontend. The constructor fixes the
 * culture, builds the UI and registers this window with the EmulatorFrontendManager singleton. It
 * then restores the saved app state and starts the backend process, exiting if that fails. After
 * that it initializes the JSON-RPC frontend, opens the devices and sends the saved backend options
 * over a separate task. On closing, connected devices are disconnected, tabs and app state are
 * saved, and the helper windows are closed before CloseBackend first asks the backend to shut down
 * and then kills its process. The Get* methods create the controls that fill the main grid and the
 * helper windows that the manager shows.
 */
using System;
using System.Globalization;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

using EmulatorFrontendWpf.Controls;
using EmulatorFrontendWpf.Manager;
using EmulatorFrontendWpf.Utils;
using EmulatorFrontendWpf.Models;
using EmulatorFrontendWpf.Windows;

using JsonRPC.Frontend.Proxies;
using JsonRPC.Shared.Classes;
using JsonRPC.Shared.Connections;
using JsonRPC.Shared.Utils;
using Utils;
using Utils.UI;
using Utils.UI.Bind;

using ZWaveControllerUI.Bind;


namespace EmulatorFrontendWpf
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class EmulatorFrontend_MainWindow : Window
    {
        #region Private class members
        #region Public properties
        public ISubscribeCollectionFactory SubscribeCollectionFactory { get; set; }
        #endregion
        #endregion

        public EmulatorFrontend_MainWindow()
        {
            try
            {
                AppSettingsUtils.UpgradeApplicationSettings();

                // Culture and UI culture are pinned to en-US on the current thread, so numbers and
                // dates format and parse the same way whatever the system locale is.
                CultureInfo.CurrentCulture = new CultureInfo("en-US");
                CultureInfo.CurrentUICulture = new CultureInfo("en-US");
                // With false, a TextBox may keep showing the text the user typed even when its
                // bound Text property ends up with a different value. It is set before
                // InitializeComponent creates the window's controls.
                FrameworkCompatibilityPreferences.KeepTextBoxDisplaySynchronizedWithTextProperty = false;

                this.InitializeComponent();

                // ReleaseType is appended to the title defined in XAML.
                this.Title += EmulatorFrontendManager.Instance.ReleaseType;

                SubscribeCollectionFactory = new UCollectionFactory(this.Dispatcher);

                var rpcTaskList = RpcTaskList.Instance;
                // The manager gets this window before RestoreAppState and OpenDevices run.
                // CloseBackend in the catch block uses a non-null MainWindow to decide whether to
                // shut down through DoAction.
                EmulatorFrontendManager.Instance.MainWindow = this;
                EmulatorFrontendManager.Instance.Actions.MainWindowActions.RestoreAppState();

                var logView = EmulatorFrontendManager.Instance.LogView;
                var templates = EmulatorFrontendManager.Instance.Templates;
                // The TaskListView wraps a new ListView that is not part of this window's XAML and
                // is handed to the shared RpcTaskList.
                var taskListView = new TaskListView(new System.Windows.Controls.ListView());
                rpcTaskList.TaskListView = taskListView;

                // If the backend cannot be started, Environment.Exit(-1) ends the process at once:
                // the remaining setup is skipped and the catch block does not run.
                if (!EmulatorFrontendManager.Instance.BackendLauncher.StartBackendProcess())
                {
                    Environment.Exit(-1);
                }

                rpcTaskList.ProgressManager = new ProgressManager();

                // The JSON-RPC frontend is initialized only after the backend process has started,
                // and before the PropertyChanged subscription and OpenDevices.
                EmulatorFrontendManager.Instance.InitJsonRpcFrontend();
                EmulatorFrontendManager.Instance.PropertyChanged += EmulatorFrontendManagerPropertyChanged;

                EmulatorFrontendManager.Instance.Actions.MainWindowActions.OpenDevices();

                // Autodetection runs only while the saved path is empty; the result is saved, so
                // later starts skip detection unless the setting is cleared.
                if (string.IsNullOrEmpty(Properties.Settings.Default.SimplicityCommanderPath))
                {
                    Properties.Settings.Default.SimplicityCommanderPath = DependencyCheckerUtils.AutodetectSimplicityCommanderPath();
                    Properties.Settings.Default.Save();
                }

                // The options are sent on a thread-pool task that the constructor does not wait
                // for. An exception thrown inside it is not caught by the catch block below.
                Task.Run(
                    () =>
                    {
                        var c = WSClients.Client();
                        var backend = new FrontendServicesProxy(c);
                        // BackendOptions is built from five saved settings. UnsolicitedReports is
                        // stored as a number and cast to ReportDestinationTypes.
                        backend.SetBackendOptions(
                            new BackendOptions(
                                    (Zats.Services.ReportDestinationTypes)Properties.Settings.Default.UnsolicitedReports,
                                    Properties.Settings.Default.ReportingNodeId,
                                    Properties.Settings.Default.EndPointReporting,
                                    Properties.Settings.Default.ReportingEndPoint,
                                    Properties.Settings.Default.SimplicityCommanderPath
                                    )
                        );
                    }
                );
            }
            catch (Exception error)
            {
                // Any setup failure is logged, then shown in an error box that includes the stack
                // trace when there is one and the exception source in the caption when it is set.
                StringExt._EXLOG(error.Message);
                MessageBox.Show(error.Message + (error.StackTrace.IsNullOrEmpty() ? "" : Environment.NewLine + error.StackTrace) + Environment.NewLine + Environment.NewLine +
                            "For details please see the Windows Event Viewer: Windows Logs: Application!", (error.Source.IsNullOrEmpty() ? "" : error.Source + " - ") + "An error occurred!", MessageBoxButton.OK, MessageBoxImage.Error);
                // The backend is shut down and killed before the exception is rethrown, so a
                // failed construction does not leave the backend process behind.
                CloseBackend();
                throw;
            }
        }

        #region Public methods
        /// <summary>
        /// Creates the templates control for row 0, column 0 of MainWindowGrid and fills it from
        /// DeviceDataModelsTemplates. Each call adds another instance to the grid.
        /// </summary>
        public Templates GetNewTemplates()
        {
            Templates templates = new Templates();
            Grid.SetColumn(templates, 0);
            Grid.SetRow(templates, 0);

            templates.UpdateUI(EmulatorFrontendManager.Instance.DeviceDataModels.DeviceDataModelsTemplates);
            MainWindowGrid.Children.Add(templates);
            return templates;
        }

        /// <summary>
        /// Creates a log control for grid row 2 spanning three columns and adds it to
        /// MainWindowGrid; repeated calls add further controls.
        /// </summary>
        public Log GetNewLog()
        {
            Log log = new Log();
            Grid.SetColumn(log, 0);
            Grid.SetColumnSpan(log, 3);
            Grid.SetRow(log, 2);
            MainWindowGrid.Children.Add(log);
            return log;
        }

        /// <summary>
        /// Creates a task list control for grid row 1 spanning three columns, between the templates
        /// in row 0 and the log in row 2.
        /// </summary>
        public TaskList GetNewTaskList()
        {
            TaskList taskList = new TaskList();
            Grid.SetColumn(taskList, 0);
            Grid.SetColumnSpan(taskList, 3);
            Grid.SetRow(taskList, 1);
            MainWindowGrid.Children.Add(taskList);
            return taskList;
        }

        /// <summary>
        /// Each of these window getters returns a new, unshown window; the caller decides when to
        /// show or close it.
        /// </summary>
        public Windows.LogWindow GetLogWindow()
        {
            Windows.LogWindow log = new Windows.LogWindow();
            return log;
        }

        public Windows.TaskListWindow GetTaskListWindow()
        {
            Windows.TaskListWindow taskList = new Windows.TaskListWindow();
            return taskList;
        }

        public Windows.MessageWindow GetMessageWindow()
        {
            Windows.MessageWindow messageWindow = new Windows.MessageWindow();
            return messageWindow;
        }

        public Windows.ProgressWindow GetProgressWindow()
        {
            Windows.ProgressWindow progressWindow = new Windows.ProgressWindow();
            return progressWindow;
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Connected devices are disconnected before the open tabs are saved, so the saved state
        /// reflects disconnected devices. The backend is shut down last, after the helper windows
        /// are closed. Once this window has closed the program ends (App.xaml ShutdownMode), also
        /// with hidden windows left.
        /// </summary>
        private void WindowClosing(object sender, CancelEventArgs e)
        {
            EmulatorFrontendManager efm = EmulatorFrontendManager.Instance;

            // Only models that report Connected get a DisconnectClick; the others in the open list
            // are left as they are.
            foreach(DeviceDataModel ddm in efm.DeviceDataModels.DeviceDataModelsOpen)
            {
                if (ddm.Connected)
                {
                    EmulatorFrontendManager.Instance.Actions.DeviceViewActions.DisconnectClick(ddm);
                }
            }

            // Save the opened tabs and which of them is active (true)
            DeviceDataModelUtils.SaveOpenedDeviceTabs(efm.DeviceDataModels, true);

            EmulatorFrontendManager.Instance.Actions.MainWindowActions.SaveAppState();
            // AppClosing is set after the app state is saved and before the helper windows are
            // closed.
            EmulatorFrontendManager.Instance.Status.AppClosing =  true;
            efm.MessageWindow.Close();
            efm.ProgressWindow.Close();
            efm.LogWindow.Close();
            CloseBackend();
        }

        /// <summary>
        /// Shuts the backend down in two steps: first a shutdown request, then a kill. When the
        /// manager and its MainWindow exist, the request runs through DoAction with a status text.
        /// Otherwise, as in a failure early in the constructor, it is called directly. Afterwards
        /// the launcher kills the backend process if the launcher exists.
        /// </summary>
        private void CloseBackend()
        {
            if (EmulatorFrontendManager.Instance != null && EmulatorFrontendManager.Instance.MainWindow != null)
            {
                EmulatorFrontendManager.Instance.DoAction(
                    (o, args) =>
                    {
                        ShutdownBackendGracefully();
                    },
                    "Shutting down backend server ...", false, EmulatorFrontendManager.Instance.MainWindow
                );
            }
            else
            {
                ShutdownBackendGracefully();
            }

            if (EmulatorFrontendManager.Instance != null && EmulatorFrontendManager.Instance.BackendLauncher != null)
            {
                EmulatorFrontendManager.Instance.BackendLauncher.KillBackendProcess();
            }
            else
            {
                // Without a launcher, the process list is scanned and only the first process whose
                // name equals this executing assembly's name is killed.
                var allProcesses = Process.GetProcesses();
                string name = Assembly.GetExecutingAssembly().GetName().Name;
                foreach (var process in allProcesses)
                {
                    if (process.ProcessName.CompareTo(name) == 0)
                    {
                        process.Kill();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Sends ShutdownBackend over a new proxy on the shared WebSocket client. It then blocks
        /// the calling thread for 500 ms before CloseBackend goes on to kill the process.
        /// </summary>
        private void ShutdownBackendGracefully()
        {
            FrontendServicesProxy cli = new FrontendServicesProxy(WSClients.Client());
            cli.ShutdownBackend();
            Thread.Sleep(500);
        }

        private void WindowLocationChanged(object sender, EventArgs e)
        {
            EmulatorFrontendManager.Instance.Actions.MainWindowActions.MainWindowLocationChanged();
        }

        /// <summary>
        /// Only a "SerialDevices" change is handled, by refreshing the serial device combo boxes;
        /// any other property name is ignored.
        /// </summary>
        private void EmulatorFrontendManagerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SerialDevices")
            {
                DeviceViewUtils.UpdateSerialDeviceComboboxes();
            }
        }

        /// <summary>
        /// Each menu handler here only forwards the click to MainWindowActions.
        /// </summary>
        private void OptionMenuItem_Click(object sender, RoutedEventArgs e)
        {
            EmulatorFrontendManager.Instance.Actions.MainWindowActions.Options_Click();
        }

        private void AboutMenuItem_Click(object sender, RoutedEventArgs e)
        {
            EmulatorFrontendManager.Instance.Actions.MainWindowActions.OpenAboutWindow();
        }

        private void DebugTestSupportDataUpdate_Click(object sender, RoutedEventArgs e)
        {
            EmulatorFrontendManager.Instance.Actions.MainWindowActions.DebugTestSupportDataUpdate();
        }

        private void ManualMenuItem_Click(object sender, RoutedEventArgs e)
        {
            EmulatorFrontendManager.Instance.Actions.MainWindowActions.OpenManual();
        }
        #endregion // Event Handlers
    }
}
