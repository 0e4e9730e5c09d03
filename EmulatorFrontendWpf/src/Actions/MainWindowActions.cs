/*
 * Carries out the main window's user actions through EmulatorFrontendManager: the window layout
 * saved to and restored from Settings.Default, the tabs of open devices kept in step with
 * DeviceDataModelsOpen, creating, importing, exporting and deleting device templates, sending
 * options to the back end, and moving log and task list in and out of their own windows. The
 * template and options actions open modal dialogs and act only on a confirmed result. The pop-out
 * state lives in logPoppedOut and dockedLogRowHeight, which PopLog toggles and SaveAppState reads
 * so that the saved layout is always the docked one.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using EmulatorFrontendWpf.Controls;
using EmulatorFrontendWpf.Enums;
using EmulatorFrontendWpf.Manager;
using EmulatorFrontendWpf.Models;
using EmulatorFrontendWpf.Properties;
using EmulatorFrontendWpf.Utils;
using EmulatorFrontendWpf.Windows;
using JsonRPC.Frontend.Proxies;
using JsonRPC.Shared.Classes;
using JsonRPC.Shared.Connections;
using JsonRPC.Shared.Utils;
using Microsoft.Win32;

namespace EmulatorFrontendWpf.Actions
{
    public class MainWindowActions : ActionBase
    {
        /// <summary>
        /// True while log and task list are shown in their own windows; only PopLog changes it.
        /// </summary>
        private bool logPoppedOut;
        /// <summary>
        /// The log row height before PopLog collapsed it to 0; meaningful only while logPoppedOut
        /// is true, and used to restore the row and by SaveAppState in place of the collapsed 0.
        /// </summary>
        private GridLength dockedLogRowHeight;

        public MainWindowActions(EmulatorFrontendManager emulatorFrontendManager)
            : base(emulatorFrontendManager)
        {
        }

        private EmulatorFrontend_MainWindow MainWindow => EmulatorFrontendManager.MainWindow;

        /// <summary>
        /// Window position, size and state and the pane sizes as they were saved on closing.
        /// </summary>
        public void RestoreAppState()
        {
            Settings settings = Settings.Default;
            // A saved width or height of zero or less leaves the window at its own placement.
            if (settings.MainWindowWidth > 0 && settings.MainWindowHight > 0)
            {
                MainWindow.Left = settings.MainWindowLocationLeft;
                MainWindow.Top = settings.MainWindowLocationTop;
                MainWindow.Width = settings.MainWindowWidth;
                MainWindow.Height = settings.MainWindowHight;
            }
            // Only Maximized is restored; any other saved state leaves the window as opened, and
            // SaveAppState never stores Minimized.
            if (settings.MainFormState == (int)WindowState.Maximized)
            {
                MainWindow.WindowState = WindowState.Maximized;
            }
            if (settings.LogRowHeight > 0)
            {
                // The saved height is in pixels, as a fixed-size row.
                MainWindow.LogRow.Height = new GridLength(settings.LogRowHeight);
            }
            // The template column's width is kept as its share of the two columns (0.25 a quarter).
            if (settings.TemplateColumnWidth > 0)
            {
                // Both columns become star widths in the ratio s to 1 − s; 0.3 gives 0.3* and
                // 0.7*, so the split keeps its proportion whatever the window width.
                MainWindow.TemplateColumnWidth.Width = new GridLength(settings.TemplateColumnWidth, GridUnitType.Star);
                MainWindow.DeviceColumnWidth.Width = new GridLength(1 - settings.TemplateColumnWidth, GridUnitType.Star);
            }
        }

        public void SaveAppState()
        {
            Settings settings = Settings.Default;
            // In a maximized or minimized window Left, Top, Width and Height do not describe the
            // normal window, so RestoreBounds is used instead and the next start gets the normal
            // size back.
            Rect bounds = MainWindow.WindowState == WindowState.Normal
                ? new Rect(MainWindow.Left, MainWindow.Top, MainWindow.Width, MainWindow.Height)
                : MainWindow.RestoreBounds;
            settings.MainWindowLocationLeft = bounds.Left;
            settings.MainWindowLocationTop = bounds.Top;
            settings.MainWindowWidth = bounds.Width;
            settings.MainWindowHight = bounds.Height;
            // Minimized is saved as Normal so the program does not start minimized.
            settings.MainFormState = (int)(MainWindow.WindowState == WindowState.Minimized ? WindowState.Normal : MainWindow.WindowState);
            // While popped out the log row is 0 high, so the height it had when docked is saved
            // instead.
            settings.LogRowHeight = (logPoppedOut ? dockedLogRowHeight : MainWindow.LogRow.Height).Value;
            // Stores the share RestoreAppState reads, e.g. 300 and 900 pixels give 0.25; with both
            // actual widths 0 the division gives NaN, which RestoreAppState's test for a value
            // above 0 rejects.
            settings.TemplateColumnWidth = MainWindow.TemplateColumnWidth.ActualWidth / (MainWindow.TemplateColumnWidth.ActualWidth + MainWindow.DeviceColumnWidth.ActualWidth);
            settings.Save();
        }

        /// <summary>
        /// Shows the tabs that were open when the program was closed, docks the task list and
        /// saves the open tabs whenever they change.
        /// </summary>
        public void OpenDevices()
        {
            _ = EmulatorFrontendManager.TaskListView;
            // Adding tabs does not change DeviceDataModelsOpen; the handler attached afterwards
            // sees only later changes, such as those from OpenDeviceTemplate and
            // CloseDeviceViewTab. A second call would add the tabs and the handler again.
            foreach (DeviceDataModel deviceDataModel in EmulatorFrontendManager.DeviceDataModels.DeviceDataModelsOpen)
            {
                MainWindow.DevicesTabControl.Items.Add(DeviceDataModelUtils.GetDeviceTab(deviceDataModel));
            }
            EmulatorFrontendManager.DeviceDataModels.DeviceDataModelsOpen.CollectionChanged +=
                EmulatorFrontendManager.Actions.DeviceViewActions.DeviceDataModelsOpenChangedMethod;
        }

        /// <summary>
        /// Opens a copy of the template in a new tab; the copy's name is made unique among the open
        /// devices.
        /// </summary>
        public void OpenDeviceTemplate(DeviceDataModel template)
        {
            string name = template.Name;
            // Suffixes start at 2 and are appended to the template's name, not to the previous
            // try: with 'Lamp' and 'Lamp (2)' taken, the copy becomes 'Lamp (3)'.
            for (int i = 2; EmulatorFrontendManager.DeviceModelNameUsed(name, true); i++)
            {
                name = template.Name + " (" + i + ")";
            }
            // The new model gets the result of Clone() rather than the template's config object,
            // and RfRegion is set apart from the constructor's arguments.
            DeviceDataModel deviceDataModel = new DeviceDataModel(name, template.DeviceTemplateType, template.EmulatedDeviceConfig.Clone())
            {
                RfRegion = template.RfRegion
            };

            TabItem tab = DeviceDataModelUtils.GetDeviceTab(deviceDataModel);
            // The tab is added and selected before the model joins DeviceDataModelsOpen, whose
            // change handler from OpenDevices then sees it.
            MainWindow.DevicesTabControl.Items.Add(tab);
            MainWindow.DevicesTabControl.SelectedItem = tab;
            EmulatorFrontendManager.DeviceDataModels.DeviceDataModelsOpen.Add(deviceDataModel);
        }

        public void CloseDeviceViewTab(DeviceView deviceView)
        {
            // A connected device is disconnected before its tab goes away.
            if (deviceView.DeviceDataModel.Connected)
            {
                EmulatorFrontendManager.Actions.DeviceViewActions.DisconnectClick(deviceView.DeviceDataModel);
            }
            // Only a view hosted directly in a TabItem has its tab removed; the model leaves the
            // open list either way.
            if (deviceView.Parent is TabItem tab)
            {
                MainWindow.DevicesTabControl.Items.Remove(tab);
            }
            EmulatorFrontendManager.DeviceDataModels.DeviceDataModelsOpen.Remove(deviceView.DeviceDataModel);
        }

        /// <summary>
        /// A new device: name, root device type and security in the device dialog, saved as a
        /// user template and opened.
        /// </summary>
        public void DeviceTemplateAddClick()
        {
            DeviceEndPointWindow window = new DeviceEndPointWindow { Owner = MainWindow };
            if (window.ShowDialog() == true)
            {
                // Saved as a User template before the manager is handed the new model.
                DeviceDataModel deviceDataModel = new DeviceDataModel(window.EndPointControl.DeviceName, DeviceTemplateType.User, window.NewDeviceConfig());
                DeviceDataModelUtils.SaveTemplate(deviceDataModel);
                EmulatorFrontendManager.AddNewDeviceModel(deviceDataModel, true);
            }
        }

        public void DeviceTemplateDeleteClick(DeviceDataModel deviceDataModel)
        {
            MessageWindow messageWindow = EmulatorFrontendManager.MessageWindow.Setup("Delete the template '" + deviceDataModel.Name + "'?", MessageBoxButton.YesNo);
            messageWindow.ShowDialog();
            // Any result other than Yes leaves the template in place.
            if (messageWindow.MessageBoxResult == MessageBoxResult.Yes)
            {
                DeviceDataModelUtils.RemoveModel(deviceDataModel);
            }
        }

        /// <summary>
        /// Exports the template to a file of the user's choice.
        /// </summary>
        public void DeviceTemplateSaveClick(DeviceDataModel deviceDataModel)
        {
            // Spaces in the name become underscores in the suggested file name, e.g. 'Door Lock'
            // gives Door_Lock.json; a last export folder that no longer exists falls back to an
            // empty initial directory.
            SaveFileDialog dialog = new SaveFileDialog
            {
                Filter = "Device templates (*.json)|*.json",
                FileName = deviceDataModel.Name.Replace(" ", "_") + ".json",
                InitialDirectory = Directory.Exists(Settings.Default.LastExportPath) ? Settings.Default.LastExportPath : ""
            };
            if (dialog.ShowDialog(MainWindow) == true)
            {
                DeviceDataModelUtils.SaveToFile(deviceDataModel.EmulatedDeviceConfig, dialog.FileName);
                // The folder is remembered only after a confirmed save.
                Settings.Default.LastExportPath = Path.GetDirectoryName(dialog.FileName);
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Imports a template file as a user template; a name already in use is asked anew.
        /// </summary>
        public void DeviceTemplateLoadClick()
        {
            OpenFileDialog dialog = new OpenFileDialog
            {
                Filter = "Device templates (*.json)|*.json",
                InitialDirectory = Directory.Exists(Settings.Default.LastImportPath) ? Settings.Default.LastImportPath : ""
            };
            if (dialog.ShowDialog(MainWindow) != true)
            {
                return;
            }
            // The folder is remembered even if the file then fails to load.
            Settings.Default.LastImportPath = Path.GetDirectoryName(dialog.FileName);
            Settings.Default.Save();

            DeviceDataModel deviceDataModel;
            try
            {
                // Any exception while loading is logged and shown to the user; nothing is saved or
                // listed then.
                deviceDataModel = DeviceDataModelUtils.LoadFromFile(dialog.FileName);
            }
            catch (Exception e)
            {
                ConsoleLogger.Instance.Error("Invalid template file " + dialog.FileName + ": " + e.Message);
                EmulatorFrontendManager.MessageWindow.Setup("The file is no valid device template.", MessageBoxButton.OK).ShowDialog();
                return;
            }

            // A new name is asked for only on a clash; the check returns a message for a blank or
            // used name and an empty string otherwise.
            if (EmulatorFrontendManager.DeviceModelNameUsed(deviceDataModel.Name))
            {
                TextInputWindow nameWindow = new TextInputWindow("Load Template", "A device with this name exists already. New name:", deviceDataModel.Name,
                    name => string.IsNullOrWhiteSpace(name) ? "Please enter a name." : EmulatorFrontendManager.DeviceModelNameUsed(name) ? "The name is in use." : string.Empty)
                { Owner = MainWindow };
                // Cancelling the name dialog drops the import; nothing has been saved yet.
                if (nameWindow.ShowDialog() != true)
                {
                    return;
                }
                deviceDataModel.Name = nameWindow.InputText;
            }
            // The model is saved as a template before it is listed, under the new name if one was
            // given.
            DeviceDataModelUtils.SaveTemplate(deviceDataModel);
            EmulatorFrontendManager.DeviceDataModels.DeviceDataModelsTemplates.Add(deviceDataModel);
        }

        /// <summary>
        /// The options dialog; its settings are sent to the back end at once.
        /// </summary>
        public void Options_Click()
        {
            OptionsWindow window = new OptionsWindow { Owner = MainWindow };
            if (window.ShowDialog() == true)
            {
                // The values are read back from Settings.Default after the dialog closes, not from
                // the window.
                EmulatorFrontendManager.DoAction(delegate
                {
                    FrontendServicesProxy proxy = new FrontendServicesProxy(WSClients.Client());
                    // UnsolicitedReports is stored as a number and cast to ReportDestinationTypes,
                    // so the stored value has to be one of that enum's numbers.
                    proxy.SetBackendOptions(new BackendOptions(
                        (Zats.Services.ReportDestinationTypes)Settings.Default.UnsolicitedReports,
                        Settings.Default.ReportingNodeId,
                        Settings.Default.EndPointReporting,
                        Settings.Default.ReportingEndPoint,
                        Settings.Default.SimplicityCommanderPath));
                }, "Sending options to the backend ...", false, MainWindow);
            }
        }

        public void OpenAboutWindow()
        {
            AboutWindow window = new AboutWindow { Owner = MainWindow };
            // Positioned relative to the main window before being shown modally.
            window.SetPosition(MainWindow);
            window.ShowDialog();
        }

        public void OpenManual()
        {
            string manual = EmulatorFrontendManager.ManualPath;
            // A missing file is reported in a message before Process.Start is reached.
            if (!File.Exists(manual))
            {
                EmulatorFrontendManager.MessageWindow.Setup("The manual was not found: " + manual, MessageBoxButton.OK).ShowDialog();
                return;
            }
            // UseShellExecute lets the system open the file with its associated program instead of
            // running it as an executable.
            Process.Start(new ProcessStartInfo(manual) { UseShellExecute = true });
        }

        /// <summary>
        /// Moves log and task list between the main window and their own windows; closing one of
        /// those windows docks both again.
        /// </summary>
        public void PopLog()
        {
            Log log = EmulatorFrontendManager.LogView;
            TaskList taskList = EmulatorFrontendManager.TaskListView;
            LogWindow logWindow = EmulatorFrontendManager.LogWindow;
            TaskListWindow taskListWindow = EmulatorFrontendManager.TaskListWindow;

            // The flag flips first, so the branch below handles the new state: true means moving
            // out.
            logPoppedOut = !logPoppedOut;
            if (logPoppedOut)
            {
                // The docked height is remembered before the row collapses to 0, for the way back
                // and for SaveAppState.
                dockedLogRowHeight = MainWindow.LogRow.Height;
                MainWindow.LogRow.Height = new GridLength(0);
                log.Visibility = Visibility.Collapsed;
                taskList.Visibility = Visibility.Collapsed;
                // Log output and task list are rebound to the controls in the separate windows;
                // the else branch binds new ones to the docked controls.
                ConsoleLogger.Instance.LogWriter = logWindow.LogWriter;
                RpcTaskList.Instance.TaskListView = new TaskListView(taskListWindow.lvTasks);
                logWindow.Show();
                taskListWindow.Show();
            }
            else
            {
                // Restores the height remembered when popping out.
                MainWindow.LogRow.Height = dockedLogRowHeight;
                log.Visibility = Visibility.Visible;
                taskList.Visibility = Visibility.Visible;
                ConsoleLogger.Instance.LogWriter = new TextBoxLog(log.tbxLogOutput);
                RpcTaskList.Instance.TaskListView = new TaskListView(taskList.lvTasks);
                // Hidden rather than closed, since a closed WPF window cannot be shown again.
                logWindow.Hide();
                taskListWindow.Hide();
            }
        }

        /// <summary>
        /// Keeps the position of the normal (not maximized) window for the next start.
        /// </summary>
        public void MainWindowLocationChanged()
        {
            // Moves of a maximized or minimized window are ignored, so the stored position stays
            // that of the normal window; the settings are only set here, not saved.
            if (MainWindow.WindowState == WindowState.Normal)
            {
                Settings.Default.MainWindowLocationLeft = MainWindow.Left;
                Settings.Default.MainWindowLocationTop = MainWindow.Top;
            }
        }

        /// <summary>
        /// Debug: sends the test support data updates to the device of the selected tab.
        /// </summary>
        public void DebugTestSupportDataUpdate()
        {
            // Acts only when the selected tab's content is a DeviceView; any other selection logs
            // an error instead.
            if ((MainWindow.DevicesTabControl.SelectedItem as TabItem)?.Content is DeviceView deviceView)
            {
                EmulatorFrontendManager.Actions.DeviceViewActions.DebugUpdateSupportData(deviceView.DeviceDataModel);
            }
            else
            {
                ConsoleLogger.Instance.Error("No device selected!");
            }
        }
    }
}
