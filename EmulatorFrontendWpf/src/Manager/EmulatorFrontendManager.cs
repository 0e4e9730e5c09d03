/*
 * Central frontend state held in one lazily created instance: command-class id lists, cached
 * paths, loaded models and definitions, and windows obtained from MainWindow. Most members build
 * their value on first read and keep it, so MainWindow must be assigned before any window-backed
 * property is read. Long operations go through DoAction, which uses isBusy to refuse a second
 * action while one runs, shows a modal progress window and reports its exception afterwards. The
 * serial device list is loaded once, reconciled with open device models by UpdateSerialDevices,
 * and saved each time it is replaced.
 */
using EmulatorFrontendWpf.Actions;
using EmulatorFrontendWpf.Classes;
using EmulatorFrontendWpf.Controls;
using EmulatorFrontendWpf.Models;
using EmulatorFrontendWpf.Utils;
using EmulatorFrontendWpf.Windows;
using JsonRPC.Frontend.Services;
using Utils;
using ZWave;
using ZWave.Xml.Application;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Zats.Services;
using JsonRPC.Shared.Connections;

namespace EmulatorFrontendWpf.Manager
{
    public class EmulatorFrontendManager
    {
        /// <summary>
        /// Used to handle hight protocol version ccs encapsulation
        /// </summary>
        public readonly List<byte> CommandClassesRequiringAssociationCC = new List<byte>() { 0x8E, 0x59 /* additional hack to include additonal Association CC Group and Multichannel CC */};
        /// <summary>
        /// Built on first read as a copy of CommandClassesRequiringAssociationCC plus 0x85, giving
        /// 0x8E, 0x59, 0x85; later edits to the source list do not reach the cached copy.
        /// </summary>
        public List<byte> AssociationRelatedCCs
        {
            get
            {
                if(associationRelatedCCs == null)
                {
                    associationRelatedCCs = new(CommandClassesRequiringAssociationCC) { 0x85 };
                }
                return associationRelatedCCs;
            }
        } 
        private List<byte>? associationRelatedCCs = null;
        /// <summary>
        /// Read through ReleaseType; it only affects FrontendVersion if set before that is first
        /// read, because the version string is cached.
        /// </summary>
        public static bool IsBetaVersion = false;
        public static readonly List<byte> CommandClassesWithWideColumns = new List<byte>() { 
            0x33, // Color Switch
            0x31, // Sensor Multilevel
            0x79, // Sound switch
            0x5B, // Central Scene
            0x85, // Association
            0x8E, // Multi Channel Association
            0x59, // Association Group Info
            0x66, // Barrier operator
            0x42, // Thermostat Operating State:
            0x70, // Configuration
            0x87, // Indicator
            0x7A, // Firmware Update
            0x71, // Notification
            0x63, // User Code
            0x32, // Meter
            0x94, // Network Management Basic
            0x6A, // Window Covering:
            0x43  // Thermostat Setpoint
        };

        public static readonly List<byte> CommandClassesForbiddenOnEndPoints = new List<byte>() { 0x5D, 0x7E, 0x5A, 0x7A, 0x72, 0x60, 0x86, 0x84 };        

        /// <summary>
        /// Created on first access and returned for every later access; construction runs all
        /// instance field initializers, including the BackendLauncher.
        /// </summary>
        public static EmulatorFrontendManager Instance
        {
            get
            {
                if(instance == null)
                    instance = new EmulatorFrontendManager();
                return instance;
            }
        }
        private static EmulatorFrontendManager? instance = null;

        public string ReleaseType
        {
            get
            {
                return IsBetaVersion ? " (Beta)" : "";
            }
        }

        public string? FrontendVersion
        {
            get
            {
                if(frontEndVersion == null)
                {
                    frontEndVersion = System.Reflection.Assembly.GetEntryAssembly()?.GetName()?.Version?.ToString() + this.ReleaseType;
                }
                return frontEndVersion;
            }
        }

        private string? frontEndVersion = null;

        /// <summary>
        /// Created once with the type, holding a FrontendServices built on a new FrontendCallbacks.
        /// </summary>
        private static readonly object[] _jsonRpcservices = new object[]
        {
            new FrontendServices(new FrontendCallbacks()),
        };

        public BackendLauncher BackendLauncher = new BackendLauncher();

        public void InitJsonRpcFrontend()
        {
            WSServer tcpFrontend = new WSServer();
        }

        public ActionCollection Actions
        {
            get
            {
                if (actions == null)
                {
                    actions = new ActionCollection(this);
                }
                return actions;
            }
        }
        private ActionCollection? actions = null;

        public List<CommandClassModel> CommandClasses
        {
            get
            {
                if (commandClasses == null)
                {
                    // Command class models come from CCSupportUtils once and are then shared, so a
                    // caller that changes the returned list changes the cache.
                    commandClasses = CCSupportUtils.GetCommandClassModels();
                }
                return commandClasses;
            }
        }
        private List<CommandClassModel>? commandClasses = null;

        public DeviceDataModels DeviceDataModels
        {
            get
            {
                if (deviceDataModels == null)
                {
                    deviceDataModels = DeviceDataModelUtils.LoadDeviceDataModels();
                }
                return deviceDataModels;
            }
            // The setter replaces the cache, so the next read returns the assigned value;
            // assigning null makes the next read load from DeviceDataModelUtils again.
            set
            {
                deviceDataModels = value;
            }
        }
        private DeviceDataModels? deviceDataModels = null;

        public ZWaveDefinition? ZWaveDefinitions
        {
            get
            {
                if (zWaveDefinitions == null)
                {
                    // Loaded once from XmlFiles/ZWave_custom_cmd_classes.xml under the application
                    // base directory, not the current working directory, so launching from another
                    // folder still finds it.
                    zWaveDefinitions = ZWaveDefinition.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.Combine("XmlFiles", "ZWave_custom_cmd_classes.xml")));
                }
                return zWaveDefinitions;
            }
        }
        private ZWaveDefinition? zWaveDefinitions = null;

        public List<RfRegions> AvailableRfRegions
        {
            get
            {
                if(availableRfRegions == null)
                {
                    availableRfRegions = DeviceDataModelUtils.GetAllSupportedRfRegions();
                }
                return availableRfRegions;
            }
        }
        private List<RfRegions>? availableRfRegions = null;

        public string DefaultTemplatesDirectory
        {
            get
            {
                if (defaultTemplatesDirectory == null)
                {
                    // Sits next to the executing assembly, in a Default Templates folder.
                    defaultTemplatesDirectory = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Default Templates");
                }
                return defaultTemplatesDirectory;
            }
        }
        private string? defaultTemplatesDirectory = null;

        public string UserTemplatesDirectory
        {
            get
            {
                if (userTemplatesDirectory == null)
                {
                    userTemplatesDirectory = Path.Combine(UserUserDataDirectory, "Templates");
                }
                return userTemplatesDirectory;
            }
        }
        private string? userTemplatesDirectory = null;

        public string UserUserDataDirectory
        {
            get
            {
                if (userDataDirectory == null)
                {
                    // A fixed vendor and product folder under the user's My Documents;
                    // UserTemplatesDirectory and BackendLogDirectory are built beneath it.
                    userDataDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Example Vendor", "Z-Wave EDE");
                }
                return userDataDirectory;
            }
        }
        private string? userDataDirectory = null;

        public string BackendLogDirectory
        {
            get
            {
                if (backendLogDirectory == null)
                {
                    backendLogDirectory = Path.Combine(UserUserDataDirectory, "Backend Log");
                }
                return backendLogDirectory;
            }
        }
        private string? backendLogDirectory = null;

        public string ManualPath
        {
            get
            {
                // Unlike the neighbouring paths this is rebuilt on every read rather than cached.
                return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Manual", "index.html");
            }
        }

        public EmulatorFrontend_MainWindow MainWindow { get; set; }

        public Templates Templates
        {
            get
            {
                if (templates == null)
                {
                    // Like the log, task list and window properties below, this asks MainWindow
                    // for the instance on first read, so MainWindow must be set first or the read
                    // throws a NullReferenceException.
                    templates = MainWindow.GetNewTemplates();
                }
                return templates;
            }
        }
        private Templates ? templates = null;

        public EmulatorFrontendWpf.Classes.EmulatorFrontendStatus Status { get; } = new EmulatorFrontendWpf.Classes.EmulatorFrontendStatus();

        private Log ? logView { get; set; }
        public Log LogView
        {
            get
            {
                if (logView == null)
                {
                    logView = MainWindow.GetNewLog();
                }
                return logView;
            }
        }

        private TaskList? taskListView { get; set; }
        public TaskList TaskListView
        {
            get
            {
                if (taskListView == null)
                {
                    taskListView = MainWindow.GetNewTaskList();
                }
                return taskListView;
            }
        }

        public LogWindow LogWindow
        {
            get
            {
                if (logWindow == null)
                {
                    logWindow = MainWindow.GetLogWindow();
                }
                return logWindow;
            }
        }
        private LogWindow? logWindow = null;

        public TaskListWindow TaskListWindow
        {
            get
            {
                if (taskListWindow == null)
                {
                    taskListWindow = MainWindow.GetTaskListWindow();
                }
                return taskListWindow;
            }
        }
        private TaskListWindow? taskListWindow = null;

        public MessageWindow MessageWindow
        {
            get
            {
                if (messageWindow == null)
                {
                    messageWindow = MainWindow.GetMessageWindow();
                }
                return messageWindow;
            }
        }
        private MessageWindow? messageWindow = null;

        public ProgressWindow ProgressWindow
        {
            get
            {
                if (progressWindow == null)
                {
                    progressWindow = MainWindow.GetProgressWindow();
                }
                return progressWindow;
            }
            // The setter lets DoAction swap in a fresh window for each action; later reads return
            // that instance.
            set
            {
                progressWindow = value;
            }
        }
        private ProgressWindow? progressWindow = null;

        public EditCommandClassWindow? EditCommandClassWindow { get; set; } = null;

        public ObservableCollection<SerialDeviceEx> SerialDevices {
            get {
                if (serialDevices == null)
                {
                    serialDevices = SerialDeviceUtils.LoadSerialDevices();
                    // The field is assigned before this call, so the SerialDevices read inside
                    // UpdateSerialDevices returns the loaded list instead of loading again; the
                    // update then replaces and saves the list through the setter.
                    this.UpdateSerialDevices(serialDevices.Devices.ToList());

                }                
                return serialDevices.Devices;
            }
            // Requires serialDevices already loaded; every assignment is written out by
            // SerialDeviceUtils.Save and announced as SerialDevices through the caller-name
            // default of OnPropertyChanged.
            private set {
                serialDevices.Devices = value; // trigger the serialDevices.Devices.set + saving of serial devices
                SerialDeviceUtils.Save(serialDevices);
                OnPropertyChanged();
            }
        }
        private SerialDevices? serialDevices;

        public DeviceTypeList DeviceTypeList
        {
            get
            {
                // Lazy creates the DeviceTypeList with its parameterless constructor on first
                // read.
                return _deviceTypesList.Value;
            }
        }
        private Lazy<DeviceTypeList> _deviceTypesList = new Lazy<DeviceTypeList>();

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string? propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public ActionToken ActionToken { get; set; }

        /// <summary>
        /// isBusy blocks a second DoAction while one runs; isCanceled records that the current
        /// action was cancelled through ProgressFormOnCancel.
        /// </summary>
        public bool isBusy = false;
        public bool isCanceled = false;

        /// <summary>
        /// Runs eventHandler behind a modal progress window whose cancel button routes to
        /// ProgressFormOnCancel. If an action is already running the call returns at once and
        /// nothing runs. The window is only shown when parent is not null; with a null parent it is
        /// configured but not shown here. After the dialog closes, any exception the window
        /// recorded is reported with its stack trace, and isBusy is cleared.
        /// </summary>
        public void DoAction(EventHandler eventHandler,
                             string progressInfo,
                             bool canCancel,
                             Window parent)
        {
            // Avoid that two actions are shown at the same time
            if (isBusy)
            {
                return;
            }

            // Mark busy
            isBusy = true;
            isCanceled = false;

            // Do event while frame is rendered
            try
            {
                // Invoking an empty delegate synchronously at Render priority lets queued
                // dispatcher work of higher priority, such as layout, run first, so the UI is up
                // to date before the dialog opens.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Render, new ThreadStart(
                delegate ()
                {
                    return;
                }));

                // A new window is fetched for each action; removing the handler before adding it
                // keeps it from being attached twice if the same instance comes back.
                ProgressWindow = MainWindow.GetProgressWindow();
                ProgressWindow.OnCancel -= ProgressFormOnCancel;
                ProgressWindow.OnCancel += ProgressFormOnCancel;

                ProgressWindow.ProgressDelegate = eventHandler;
                ProgressWindow.ProgressInfo = progressInfo;
                ProgressWindow.CanCancel = canCancel;

                if (parent != null)
                {
                    ProgressWindow.Owner = parent;
                    // ShowDialog blocks until the window closes, after which focus is returned to
                    // the parent.
                    ProgressWindow.ShowDialog();
                    parent.Activate();
                }
            }
            catch
            {
            }

            if (ProgressWindow.ProgressException != null)
            {
                ShowMessage(ProgressWindow.ProgressException.Message + Environment.NewLine + Environment.NewLine + ProgressWindow.ProgressException.StackTrace, true);
            }

            isBusy = false;
        }

        /// <summary>
        /// Same flow as the overload above, but cancelling calls the caller's onCancel instead of
        /// ProgressFormOnCancel, so isCanceled is only set if that handler does it; cancel is
        /// always enabled, and with no try block, exceptions from showing the window reach the
        /// caller.
        /// </summary>
        public void DoAction(EventHandler eventHandler,
                             string progressInfo,
                             EventHandler onCancel,
                             Window parent)
        {
            // Avoid that two actions are shown at the same time
            if (isBusy)
            {
                return;
            }

            // Mark busy
            isBusy = true;
            isCanceled = false;

            // Do event while frame is rendered
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Render, new ThreadStart(
            delegate () 
            {
                return;
            }));

            ProgressWindow = MainWindow.GetProgressWindow();
            ProgressWindow.OnCancel -= onCancel;
            ProgressWindow.OnCancel += onCancel;

            ProgressWindow.ProgressDelegate = eventHandler;
            ProgressWindow.ProgressInfo = progressInfo;
            ProgressWindow.CanCancel = true;

            if (parent != null)
            {
                ProgressWindow.Owner = parent;
                ProgressWindow.ShowDialog();
                parent.Activate();
            }

            if (ProgressWindow.ProgressException != null)
            {
                ShowMessage(ProgressWindow.ProgressException.Message + Environment.NewLine + Environment.NewLine + ProgressWindow.ProgressException.StackTrace, true);
            }

            isBusy = false;
        }

        internal void ShowMessage(string message, bool isError)
        {
            // Posted with BeginInvoke, so this returns at once, may be called from any thread, and
            // the message shows once the UI thread gets to it; the shared MessageWindow is set up
            // with an OK button each time.
            MainWindow.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MessageWindow.Setup(message, MessageBoxButton.OK, null).ShowDialog();
                }));
        }

        public void ProgressFormOnCancel(object sender, EventArgs e)
        {
            ProgressFormOnCancel();
        }

        /// <summary>
        /// Also clears isBusy straight away, so DoAction can accept a new action before the
        /// cancelled work has finished.
        /// </summary>
        public void ProgressFormOnCancel()
        {
            isCanceled = true;
            isBusy = false;
        }

        public void ProgressFormAbort()
        {
            // Abort runs on the UI thread through the dispatcher and this call waits for it, so it
            // can be made from a worker thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                ProgressWindow.Abort();
            });

            isBusy = false;
            isCanceled = false;
        }

        public DeviceDataModel? GetOpenDeviceDataModel(string serialDevice)
        {
            // A model still connecting on the port wins over one already connected; if one model
            // on a port is connecting and another is connected, the connecting one is returned.
            // Null when neither exists.
            DeviceDataModel? dataModel = DeviceDataModels.DeviceDataModelsOpen.FirstOrDefault(dm => dm.ComPort == serialDevice && dm.Connecting == true);
            if(dataModel == null)
            {
                dataModel = DeviceDataModels.DeviceDataModelsOpen.FirstOrDefault(dm => dm.ComPort == serialDevice && dm.Connected == true);
            }
            return dataModel;
        }

        /// <summary>
        /// Names are compared exactly and case-sensitively; by default templates are checked as
        /// well as open devices.
        /// </summary>
        public bool DeviceModelNameUsed(string name, bool onlyOpenDevices = false)
        {
            if (onlyOpenDevices)
            {
                return DeviceDataModels.DeviceDataModelsOpen.Any(dm => dm.Name == name);
            }
            else
            {
                return DeviceDataModels.DeviceDataModelsOpen.Any(dm => dm.Name == name) || DeviceDataModels.DeviceDataModelsTemplates.Any(dm => dm.Name == name);
            }
        }

        public void AddNewDeviceModel(DeviceDataModel newModel, bool openDevice)
        {
            // The model is always added to the templates; opening it as a device is optional.
            DeviceDataModels.DeviceDataModelsTemplates.Add(newModel);
            if (openDevice == true)
            {
                Actions.MainWindowActions.OpenDeviceTemplate(newModel);
            }
        }

        /// <summary>
        /// Recomputes IsConnected for each listed device from the open device models, then replaces
        /// the list, which saves it. With no argument only the flags change. With a list, devices
        /// not connected are dropped and entries from the argument are appended when their name is
        /// not kept; kept [A connected, B not] and argument [A, B, C] gives [A, B, C], with B
        /// re-added from the argument.
        /// </summary>
        public void UpdateSerialDevices(List<SerialDeviceEx>? serialDevices = null)
        {
            List<SerialDeviceEx>? devList = SerialDevices?.ToList();
            devList ??= new List<SerialDeviceEx>();
            foreach (SerialDeviceEx serialDevice in devList)
            {
                if (serialDevice != null)
                {
                    // A device counts as connected when an open model uses its SName as ComPort
                    // and reports Connected; a model that is only connecting does not count.
                    serialDevice.IsConnected = DeviceDataModels.DeviceDataModelsOpen.Any(x => x != null && x.ComPort == serialDevice.SName && x.Connected);
                }
            }
            // Computed before the merge, so only the old entries can be removed. New entries are
            // appended unless a kept one has the same name.
            List<SerialDeviceEx>? removeLst = devList?.ToList().FindAll(x => x == null || x.IsConnected == false);
            if (serialDevices != null)
            {
                removeLst?.ForEach(x => devList?.Remove(x));
                devList?.AddRange(serialDevices.FindAll(x => !devList.Exists(kept => kept.SName == x?.SName)));
            }
            SerialDevices = new ObservableCollection<SerialDeviceEx>(devList);
        }
    }
}
