/*
 * Runs the toolbar and editor actions of a device tab: refreshing the serial device list,
 * connecting, disconnecting, resetting, learn mode, wake up, sending node info, and editing the
 * end points and command class configs of a device. Each remote operation builds a fresh
 * FrontendServicesProxy over WSClients.Client() inside a Manager.DoAction call, along with a
 * progress caption and the MainWindow as owner. Refresh, connect and learn mode set a waiting flag
 * on Status and poll it every 200 ms until it is cleared or the manager is canceled. Their cancel
 * delegate disables the Cancel button and starts a background ThreadContext thread that sends the
 * matching abort request. Configuration edits change both the view models and
 * EmulatedDeviceConfig, then persist the open tabs through SaveOpenedDeviceTabs.
 */
using EmulatorFrontendWpf.Controls;
using EmulatorFrontendWpf.Controls.Base;
using EmulatorFrontendWpf.Manager;
using EmulatorFrontendWpf.Models;
using EmulatorFrontendWpf.Utils;
using EmulatorFrontendWpf.ViewModels;
using EmulatorFrontendWpf.Windows;
using JsonRPC.Frontend.Proxies;
using JsonRPC.Shared.Classes;
using JsonRPC.Shared.Connections;
using JsonRPC.Shared.Models.EmulatedDevice;
using JsonRPC.Shared.Models.Task;
using JsonRPC.Shared.Utils;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Documents;
using Zats.Services;
using ZWave.Enums;

namespace EmulatorFrontendWpf.Actions
{
    /// <summary>
    /// Stateless action handler; all state lives in the DeviceDataModel passed in, its Manager, or
    /// the EmulatorFrontendManager held by ActionBase.
    /// </summary>
    public class DeviceViewActions : ActionBase
    {
        /// <summary>
        /// The manager is handed to ActionBase, which exposes it as EmulatorFrontendManager for the
        /// global actions here.
        /// </summary>
        public DeviceViewActions(EmulatorFrontendManager emulatorFrontendManager)
            : base(emulatorFrontendManager)
        {
        }

        /// <summary>
        /// Uses the global manager rather than the device's own manager, because the serial device
        /// list is not tied to one port.
        /// </summary>
        public void RefreshClick(DeviceDataModel deviceDataModel)
        {
            EmulatorFrontendManager.DoAction(delegate
            {
                // The flag is set before the request is sent, so a clearing of the flag during
                // response handling cannot happen before it is set and be overwritten.
                EmulatorFrontendManager.Status.SerialDevicesReportWaiting = true;
                FrontendServicesProxy proxy = new FrontendServicesProxy(WSClients.Client());
                proxy.SerialDeviceListGet();

                // There is no timeout: the loop ends only when the flag is cleared or isCanceled
                // becomes true, sleeping 200 ms between checks.
                while (EmulatorFrontendManager.Status.SerialDevicesReportWaiting && !EmulatorFrontendManager.isCanceled)
                {
                    Thread.Sleep(200);
                }

            }, "Getting Serial Devices ...", delegate
            {
                // Cancel path: disables further cancel presses and sends the list abort on its own
                // thread, so the abort RPC does not block the caller.
                var threadContext = new ThreadContext(deviceDataModel);

                // Queued asynchronously onto the progress window's dispatcher, since the button
                // belongs to the UI thread.
                EmulatorFrontendManager.ProgressWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    EmulatorFrontendManager.ProgressWindow.CancelButton.IsEnabled = false;
                }));


                // A background thread does not keep the process alive if the application closes
                // while the abort RPC is still pending.
                var thread = new Thread(threadContext.SerialDeviceListAbortThreaded) { IsBackground = true };
                thread.Start();
               
            }, EmulatorFrontendManager.MainWindow);
        }

        /// <summary>
        /// A null or empty ComPort is rejected with a console error before anything is saved or
        /// sent.
        /// </summary>
        public void ConnectClick(DeviceDataModel deviceDataModel)
        {
            if (deviceDataModel.ComPort == null || deviceDataModel.ComPort.Length == 0)
            {
                ConsoleLogger.Instance.Error("No COM port selected!");
                return;
            }

            // The open tabs are persisted before connecting, so the current configuration is
            // stored even if configuring fails.
            DeviceDataModelUtils.SaveOpenedDeviceTabs(EmulatorFrontendManager.DeviceDataModels);

            deviceDataModel.Manager.DoAction(delegate
            {
                deviceDataModel.Connecting = true;
                deviceDataModel.Manager.Status.EmulatedDeviceConfigureWaiting = true;
                FrontendServicesProxy proxy = new FrontendServicesProxy(WSClients.Client());
                // Sends the port, RF region and the whole emulated device config in one configure
                // request; completion is detected only through the waiting flag below.
                proxy.EmulatedDeviceConfigure(deviceDataModel.ComPort, deviceDataModel.RfRegion, deviceDataModel.EmulatedDeviceConfig);

                while (deviceDataModel.Manager.Status.EmulatedDeviceConfigureWaiting && !deviceDataModel.Manager.isCanceled)
                {
                    Thread.Sleep(200);
                }

                // Network ids are fetched only if Connected is true once the wait ends. If the
                // fetch reports an error, NodeIds keeps its previous value.
                if (deviceDataModel.Connected)
                {
                    (RpcTask task, NetworkIds nodeIds) = proxy.GetNetworkIds(deviceDataModel.ComPort);
                    if (!task.Error)
                    {
                        deviceDataModel.NodeIds = nodeIds;
                    }
                }
            }, "Connecting and Configuring Serial Device on " + deviceDataModel.ComPort + " ...", delegate
            {
                var threadContext = new ThreadContext(deviceDataModel);

                deviceDataModel.Manager.ProgressWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    deviceDataModel.Manager.ProgressWindow.CancelButton.IsEnabled = false;
                }));

                var thread = new Thread(threadContext.EmulatedDeviceConfigureAbortThreaded) { IsBackground = true };
                thread.Start();
               
            }, EmulatorFrontendManager.MainWindow);
        }

        /// <summary>
        /// Disconnect has no waiting loop: the RPC returns its status directly. It passes false
        /// instead of a cancel delegate to DoAction.
        /// </summary>
        public void DisconnectClick(DeviceDataModel deviceDataModel)
        {
            DeviceDataModelUtils.SaveOpenedDeviceTabs(EmulatorFrontendManager.DeviceDataModels);

            deviceDataModel.Manager.DoAction(delegate
            {
                FrontendServicesProxy proxy = new FrontendServicesProxy(WSClients.Client());
                (RpcTask task, CommunicationStatuses status) = proxy.SerialDeviceDisconnect(deviceDataModel.ComPort);
                // Connected is cleared only when the task has no error and the status is Done; any
                // other outcome leaves the model untouched and logs nothing here.
                if (!task.Error && status == CommunicationStatuses.Done)
                {
                    deviceDataModel.Connected = false;

                    ConsoleLogger.Instance.Info("Device has been successfully disconnected from " + deviceDataModel.ComPort + ".");
                }
                
            }, "Disconnecting Serial Device from " + deviceDataModel.ComPort + " ...", false, EmulatorFrontendManager.MainWindow);
        }

        /// <summary>
        /// CollectionChanged handler for the open device models: Add, Replace, Remove and Move each
        /// re-save the open tabs, while a Reset action saves nothing.
        /// </summary>
        public void DeviceDataModelsOpenChangedMethod(object sender, NotifyCollectionChangedEventArgs e)
        {
            if(e.Action == NotifyCollectionChangedAction.Add)
            {
                DeviceDataModelUtils.SaveOpenedDeviceTabs(EmulatorFrontendManager.DeviceDataModels);
            }

            if (e.Action == NotifyCollectionChangedAction.Replace)
            {
                DeviceDataModelUtils.SaveOpenedDeviceTabs(EmulatorFrontendManager.DeviceDataModels);
            }

            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                DeviceDataModelUtils.SaveOpenedDeviceTabs(EmulatorFrontendManager.DeviceDataModels);
            }

            if (e.Action == NotifyCollectionChangedAction.Move)
            {
                DeviceDataModelUtils.SaveOpenedDeviceTabs(EmulatorFrontendManager.DeviceDataModels);
            }
        }

        /// <summary>
        /// Looks up the view model and the config entry for the id separately. Nothing happens when
        /// the view model is missing, but a missing config entry only skips that one removal.
        /// </summary>
        public void RemoveEndPoint(DeviceView deviceView, byte endPointId)
        {
            EndPointViewModel removeEndPoint = deviceView.DeviceDataModel.EndPoints.Find(ep => ep.EndPointConfig.EndPointId == endPointId);
            EndPointConfig removeEndPointConfig = deviceView.DeviceDataModel.EmulatedDeviceConfig.EndPoints.Find(ep => ep.EndPointId == endPointId);

            if (removeEndPoint != null)
            {
                MessageWindow messageWindow = EmulatorFrontendManager.MessageWindow.Setup
                        (string.Format(EmulatorFrontendWpf.Utils.GlobalMessages.Actions.DeviceViewActions.RemoveEndPointQuestion,
                        removeEndPoint.Name),
                        MessageBoxButton.YesNo);
                // ShowDialog blocks until the user answers; only Yes changes anything.
                messageWindow.ShowDialog();

                if (messageWindow.MessageBoxResult == MessageBoxResult.Yes)
                {
                    deviceView.DeviceDataModel.EndPoints.Remove(removeEndPoint);

                    // Matching keys are collected first and removed afterwards, because removing
                    // from a Dictionary while enumerating its Keys throws
                    // InvalidOperationException.
                    List<string> removeConfigDataList = new List<string>();
                    foreach (string configKey in deviceView.DeviceDataModel.EmulatedDeviceConfig.CommandClassSupportData.Keys)
                    {
                        // Substring match: every support data key containing the end point's
                        // CCConfigEPString is removed.
                        if (configKey.Contains(removeEndPoint.CCConfigEPString))
                        {
                            removeConfigDataList.Add(configKey);
                        }
                    }

                    foreach (string removeConfigData in removeConfigDataList)
                    {
                        deviceView.DeviceDataModel.EmulatedDeviceConfig.CommandClassSupportData.Remove(removeConfigData);
                    }

                    if (removeEndPointConfig != null)
                    {
                        deviceView.DeviceDataModel.EmulatedDeviceConfig.EndPoints.Remove(removeEndPointConfig);
                    }

                    // When only one end point remains, Multi Channel is dropped from it and
                    // MultiChannelSupport is turned off. For example, removing one of two end
                    // points leaves only EndPoints[0].
                    if (deviceView.DeviceDataModel.EndPoints.Count == 1)
                    {
                        deviceView.DeviceDataModel.EndPoints[0].RemoveCommandClass(EmulatorFrontendWpf.CommandClasses.MultiChannel.CommandClass.Id);
                        deviceView.DeviceDataModel.EmulatedDeviceConfig.MultiChannelSupport = false;
                    }

                    // Ids are renumbered before the type and command class lists are rebuilt, so
                    // the lists reflect the new numbering before the tabs are saved.
                    deviceView.DeviceDataModel.SetEndPointIds();
                    DeviceViewUtils.UpdateDeviceTypeList(deviceView);
                    DeviceViewUtils.UpdateCommandClassList(deviceView);

                    DeviceDataModelUtils.SaveOpenedDeviceTabs(Manager.EmulatorFrontendManager.Instance.DeviceDataModels);
                }
            }
        }

        /// <summary>
        /// Opens the add dialog modally, centred relative to the main window; the window itself
        /// applies any additions.
        /// </summary>
        public void AddCommandClass(DeviceView deviceView)
        {
            AddCommandClassWindow addCommandClassWindow = new AddCommandClassWindow(deviceView);
            addCommandClassWindow.SetPosition(EmulatorFrontendManager.MainWindow);
            addCommandClassWindow.ShowDialog();
        }

        /// <summary>
        /// PropertyChanged handler for command class models. Senders of another type, or models
        /// without a parent end point, are ignored. The config list is created lazily when null.
        /// </summary>
        public void CommandClassSelectionChanged(object sender, PropertyChangedEventArgs e)
        {
            if(sender is CommandClassModel commandClassModel)
            {
                EndPointViewModel parent = commandClassModel.Parent;

                if (parent != null)
                {
                    if (parent.EndPointConfig.CommandClassConfigs == null)
                    {
                        parent.EndPointConfig.CommandClassConfigs = new List<CommandClassConfig>();
                    }

                    if (commandClassModel.Selected)
                    {
                        // Adding is idempotent per command class id: a config is added only if
                        // none with that id exists yet. Its DataKey is computed before it enters
                        // the list.
                        if (parent.EndPointConfig.CommandClassConfigs.Find(ccc => ccc.CommandClassId == commandClassModel.CommandClassId) == null)
                        {
                            commandClassModel.CommandClassConfig.DataKey = CCSupportUtils.GetCommandClassSupportDataKey(commandClassModel);
                            parent.EndPointConfig.CommandClassConfigs.Add(commandClassModel.CommandClassConfig);
                        }
                    }
                    else
                    {
                        // Deselecting removes the config with the same id, if any.
                        CommandClassConfig removeCommandClassConfig = parent.EndPointConfig.CommandClassConfigs.Find(ccc => ccc.CommandClassId == commandClassModel.CommandClassConfig.CommandClassId);
                        if (removeCommandClassConfig != null)
                        {
                            parent.EndPointConfig.CommandClassConfigs.Remove(removeCommandClassConfig);
                        }

                        // Delete Basic mapped Command Class config file configuration
                        CommandClassConfig basicConfig = parent.EndPointConfig.CommandClassConfigs.Find(ccc => ccc.CommandClassId == CommandClasses.Basic.CommandClass.Id);
                        // A Basic config whose DataKey points at the deselected class's data is
                        // unlinked by clearing the key to an empty string.
                        if(basicConfig != null && basicConfig.DataKey == commandClassModel.CommandClassConfig.DataKey)
                        {
                            basicConfig.DataKey = "";
                        }
                    }

                    // Both branches end by updating the device's command class dictionary and root
                    // mapping, so selection and deselection stay in sync with the device config.
                    parent.Parent.UpdateCommandClassDictionary(commandClassModel);
                    parent.Parent.SetRootMappingToConfig(commandClassModel);
                }
            }
        }

        /// <summary>
        /// While the dialog is open, the window is published on the manager Instance. It is reset
        /// to null afterwards whatever the dialog result.
        /// </summary>
        public void EditCommandClass(DeviceView deviceView, byte ccId, string ccName)
        {
            EditCommandClassWindow editCommandClassWindow = new EditCommandClassWindow(deviceView.DeviceDataModel, ccName, EmulatorFrontendManager.MainWindow);
            editCommandClassWindow.SetPosition(EmulatorFrontendManager.MainWindow);

            EmulatorFrontendManager.Instance.EditCommandClassWindow = editCommandClassWindow;

            // The property UI is built for the given id before the dialog is shown, because
            // ShowDialog blocks until it closes.
            editCommandClassWindow.CreateCommandClassPropertiesUi(ccId);
            editCommandClassWindow.ShowDialog();

            if (editCommandClassWindow.MessageBoxResult == MessageBoxResult.OK)
            {
                // Edits are applied only on OK and only in ConfigurationMode; otherwise the edited
                // copies are discarded.
                if(deviceView.DeviceDataModel.ConfigurationMode)
                {
                    foreach (EndPointViewModel endPointViewModel in deviceView.DeviceDataModel.EndPoints)
                    {
                        if (endPointViewModel.IsCommandClassUsed(ccId))
                        {
                            CommandClassModel commandClassModel = endPointViewModel.GetCommandClassModel(ccId);
                            // The edited model for this end point is found by reference equality
                            // on Parent, one edited model per end point.
                            CommandClassModel updatedCommandClassModel = editCommandClassWindow.ToEditCommandClassModels.Find(nCC => nCC.Parent == endPointViewModel);

                            CCSupportUtils.SetXmlDataParameterValuesToCCSupportData(updatedCommandClassModel);

                            // For Basic, the mapping target is read back from the combo box in the
                            // dialog's UI rather than from the model.
                            if (commandClassModel.CommandClassId == CommandClasses.Basic.CommandClass.Id)
                            {
                                SetBasicMapping(editCommandClassWindow, updatedCommandClassModel, endPointViewModel);
                            }

                            if (commandClassModel != null && commandClassModel.Selected && updatedCommandClassModel != null)
                            {
                                // A clone replaces the end point's model, so it does not share the
                                // instance owned by the dialog.
                                endPointViewModel.ReplaceCommandClassModel(updatedCommandClassModel.Clone());
                            }
                        }
                    }

                    DeviceViewUtils.UpdateCommandClassList(deviceView);
                    DeviceDataModelUtils.SaveOpenedDeviceTabs(Manager.EmulatorFrontendManager.Instance.DeviceDataModels);
                }
            }

            Manager.EmulatorFrontendManager.Instance.EditCommandClassWindow = null;
        }

        /// <summary>
        /// Pushes one command class's support data for a single end point. The dictionary has
        /// exactly one entry, keyed by the end point id.
        /// </summary>
        public void EmulatedDeviceUpdate(DeviceDataModel deviceDataModel, byte commandClassId, CommandClassSupportData commandClassSupportData, byte endPointId)
        {
            deviceDataModel.Manager.DoAction(delegate
            {
                FrontendServicesProxy proxy = new FrontendServicesProxy(WSClients.Client());
                proxy.EmulatedDeviceUpdate(deviceDataModel.ComPort, commandClassId, new Dictionary<byte, CommandClassSupportData>()
                {
                    // Per endpoint change
                    { endPointId, commandClassSupportData }
                });
            }, "Updating Command Class data on " + deviceDataModel.ComPort + " for End Point " + endPointId + "...", false, EmulatorFrontendManager.MainWindow);
        }

        /// <summary>
        /// Walks the dialog's UI tree: each PropertyStack child is cast to CommandClassProperties,
        /// and a child of another type would throw InvalidCastException. The panel whose Tag end
        /// point id matches is searched for the combo box named BasicMappingComboBox, and its
        /// selected model is applied as the Basic mapping.
        /// </summary>
        private void SetBasicMapping(EditCommandClassWindow editCommandClassWindow, CommandClassModel commandClassModel, EndPointViewModel endPointViewModel)
        {
            foreach (UIElement uIElement in editCommandClassWindow.PropertyStack.Children)
            {
                if(((CommandClassProperties)uIElement).Tag is EndPointViewModel endPointViewModelTag)
                {
                    if(endPointViewModelTag.EndPointConfig.EndPointId == endPointViewModel.EndPointConfig.EndPointId)
                    {
                        foreach (UIElement speUIElement in ((CommandClassProperties)uIElement).StackPanel.Children)
                        {
                            if(speUIElement is EmulatorFrontendWpfStackPanel emulatorFrontendWpfStackPanel)
                            {
                                foreach(UIElement spUIElemnt in emulatorFrontendWpfStackPanel.Grid.Children)
                                {
                                    if(spUIElemnt is CommandClassListCombobox commandClassListCombobox)
                                    {
                                        // Only the combo box with this exact Name counts; other
                                        // command class combo boxes in the same grid are skipped.
                                        if(commandClassListCombobox.Name == "BasicMappingComboBox")
                                        {
                                            if(commandClassListCombobox.ComboBox.SelectedItem is CommandClassModel comboBoxCommandClassModel)
                                            {
                                                CCSupportUtils.SetBasicData(commandClassModel, comboBoxCommandClassModel);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Requires a connected device. The reset result is not checked; the network ids are
        /// fetched afterwards, and an error leaves NodeIds unchanged.
        /// </summary>
        public void ResetClick(DeviceDataModel deviceDataModel) 
        {
            if(!deviceDataModel.Connected)
            {
                ConsoleLogger.Instance.Error("Device not connected!");
                return;
            }

            deviceDataModel.Manager.DoAction(delegate
            {
                FrontendServicesProxy proxy = new FrontendServicesProxy(WSClients.Client());
                proxy.DeviceResetLocally(deviceDataModel.ComPort);

                (RpcTask task, NetworkIds nodeIds) = proxy.GetNetworkIds(deviceDataModel.ComPort);

                if (!task.Error)
                {
                    deviceDataModel.NodeIds = nodeIds;
                }

            }, "Resetting Serial Device on " + deviceDataModel.ComPort + " ...", false, EmulatorFrontendManager.MainWindow);
        }

        /// <summary>
        /// Re-reads the node ids from the device without changing anything else; a task error
        /// leaves the old NodeIds in place.
        /// </summary>
        public void UpdateNetworkIds(DeviceDataModel deviceDataModel)
        {
            if (!deviceDataModel.Connected)
            {
                ConsoleLogger.Instance.Error("Device not connected!");
                return;
            }

            deviceDataModel.Manager.DoAction(delegate
            {
                FrontendServicesProxy proxy = new FrontendServicesProxy(WSClients.Client());
                (RpcTask task, NetworkIds nodeIds) = proxy.GetNetworkIds(deviceDataModel.ComPort);

                if (!task.Error)
                {
                    deviceDataModel.NodeIds = nodeIds;
                }

            }, "Updating Network Ids on " + deviceDataModel.ComPort + " ...", false, EmulatorFrontendManager.MainWindow);

        }

        /// <summary>
        /// The flag is set before LearnModeStart, like the refresh and connect waits. A non-null
        /// dsk string is shown in the progress window. A null one triggers ProgressFormOnCancel,
        /// and the wait loop then ends once isCanceled is set.
        /// </summary>
        public void LearnClick(DeviceDataModel deviceDataModel)
        {
            if (!deviceDataModel.Connected)
            {
                ConsoleLogger.Instance.Error("Device not connected!");
                return;
            }

            deviceDataModel.Manager.DoAction(delegate
            {
                deviceDataModel.Manager.Status.LearnModeWaiting = true;
                FrontendServicesProxy proxy = new FrontendServicesProxy(WSClients.Client());
                (RpcTask task, string dsk) = proxy.LearnModeStart(deviceDataModel.ComPort);
                if(dsk != null)
                {
                    deviceDataModel.Manager.ProgressWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        deviceDataModel.Manager.ProgressWindow.MessageTextLabel.Visibility = Visibility.Visible;
                        deviceDataModel.Manager.ProgressWindow.CopyButton.Visibility = Visibility.Visible;
                        deviceDataModel.Manager.ProgressWindow.MessageText.AppendText(dsk);
                        TextRange textRange = new TextRange(deviceDataModel.Manager.ProgressWindow.MessageText.Document.ContentStart, deviceDataModel.Manager.ProgressWindow.MessageText.Document.ContentEnd);
                        // Only when the text has at least five positions is the range from the
                        // document start to offset 5 selected. The underline below applies to
                        // whatever the selection is at that point.
                        if (textRange.Text.Length >= 5)
                        {
                            TextPointer charStart = textRange.Start.GetPositionAtOffset(0, LogicalDirection.Forward);
                            TextPointer charEnd = textRange.Start.GetPositionAtOffset(5, LogicalDirection.Backward);
                            deviceDataModel.Manager.ProgressWindow.MessageText.Selection.Select(charStart, charEnd);
                        }
                        // The underline applies to the current selection, so with shorter text it
                        // affects whatever was already selected.
                        deviceDataModel.Manager.ProgressWindow.MessageText.Selection.ApplyPropertyValue(Inline.TextDecorationsProperty, TextDecorations.Underline);
                    }));
                }
                else
                {
                    deviceDataModel.Manager.ProgressFormOnCancel();
                }

                while (deviceDataModel.Manager.Status.LearnModeWaiting && !deviceDataModel.Manager.isCanceled)
                {
                    Thread.Sleep(200);
                }

                (task, NetworkIds nodeIds) = proxy.GetNetworkIds(deviceDataModel.ComPort);

                if (!task.Error)
                {
                    deviceDataModel.NodeIds = nodeIds;
                }

            }, "Learn Mode", delegate
            {
                var threadContext = new ThreadContext(deviceDataModel);

                deviceDataModel.Manager.ProgressWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    deviceDataModel.Manager.ProgressWindow.CancelButton.IsEnabled = false;
                }));

                var thread = new Thread(threadContext.LearnModeAbortThreaded) { IsBackground = true };
                thread.Start();


            }, EmulatorFrontendManager.MainWindow);
        }

        /// <summary>
        /// Reads the Wake Up config from EndPoints[0] only; a missing config or missing support
        /// data entry logs an error and sends nothing.
        /// </summary>
        public void WakeupClick(DeviceDataModel deviceDataModel)
        {
            if (!deviceDataModel.Connected)
            {
                ConsoleLogger.Instance.Error("Device not connected!");
                return;
            }

            CommandClassConfig commandClassConfig = deviceDataModel.EmulatedDeviceConfig.EndPoints[0].CommandClassConfigs
                .FirstOrDefault(x => x.CommandClassId == EmulatorFrontendWpf.CommandClasses.WakeUp.CommandClass.Id);

            if(commandClassConfig == null)
            {
                ConsoleLogger.Instance.Error("Wake Up Command Class is not supported on root device!");
                return;
            }

            if (!deviceDataModel.EmulatedDeviceConfig.CommandClassSupportData.ContainsKey(commandClassConfig.DataKey))
            {
                ConsoleLogger.Instance.Error("No WakeUpSupportData object exists!");
                return;
            }

            // The stored support data object is cast to WakeUpSupportData and flagged in place, so
            // TriggerWakeUpNotification stays true in the device config after sending.
            CommandClassSupportData wakeUpSupportData = deviceDataModel.EmulatedDeviceConfig.CommandClassSupportData[commandClassConfig.DataKey];
            ((WakeUpSupportData)wakeUpSupportData).TriggerWakeUpNotification = true;

            deviceDataModel.Manager.DoAction(delegate
            {
                FrontendServicesProxy proxy = new FrontendServicesProxy(WSClients.Client());
                // Sent with end point key 0x00, the same root end point the config was read from.
                proxy.EmulatedDeviceUpdate(deviceDataModel.ComPort, EmulatorFrontendWpf.CommandClasses.WakeUp.CommandClass.Id, new Dictionary<byte, CommandClassSupportData>()
                {
                    { 0x00, wakeUpSupportData }
                });
            }, "Wake Up Device ...", false, EmulatorFrontendManager.MainWindow);
        }

        /// <summary>
        /// Requires a connected device and sends a single node information request for its port.
        /// </summary>
        public void SendNIFClick(DeviceDataModel deviceDataModel)
        {
            if (!deviceDataModel.Connected)
            {
                ConsoleLogger.Instance.Error("Device not connected!");
                return;
            }

            deviceDataModel.Manager.DoAction(delegate
            {
                FrontendServicesProxy proxy = new FrontendServicesProxy(WSClients.Client());
                proxy.SendNodeInfo(deviceDataModel.ComPort);
            }, "Sending Node Information Frame ...", false, EmulatorFrontendManager.MainWindow);
        }

        /// <summary>
        /// Maps model property changes to view notifications. A null view or model is ignored.
        /// Connected refreshes five bound properties, the tab connection state and the serial
        /// device list, while NodeIds refreshes only the network data string.
        /// </summary>
        public void OnDeviceDataModelChanges(DeviceView deviceView, string propertyName)
        {
            if(deviceView == null)
            {
                return;
            }

            DeviceDataModel deviceDataModel = deviceView.DeviceDataModel;
            if (deviceDataModel == null)
            {
                return;
            }

            if (propertyName == nameof(DeviceDataModel.Connected))
            {
                deviceView.OnPropertyChanged(nameof(DeviceView.NetworkDataString));

                deviceView.OnPropertyChanged(nameof(DeviceView.ConfigMode));
                deviceView.OnPropertyChanged(nameof(DeviceView.RuntimeMode));

                deviceView.OnPropertyChanged(nameof(DeviceView.WakeUpButtonVisibility));
                deviceView.OnPropertyChanged(nameof(DeviceView.OperatingModeString));

                DeviceDataModelUtils.UpdateTabConnectionState(deviceView);
                EmulatorFrontendManager.UpdateSerialDevices();
            }

            if (propertyName == nameof(DeviceDataModel.NodeIds))
            {
                deviceView.OnPropertyChanged(nameof(DeviceView.NetworkDataString));
            }
        }

        /// <summary>
        /// Runs the support data update test against the connected port through a fresh proxy; it
        /// requires Connected like the other runtime actions.
        /// </summary>
        public void DebugUpdateSupportData(DeviceDataModel deviceDataModel)
        {
            if (!deviceDataModel.Connected)
            {
                ConsoleLogger.Instance.Error("Device not connected!");
                return;
            }

            deviceDataModel.Manager.DoAction(delegate
            {
                FrontendServicesProxy proxy = new FrontendServicesProxy(WSClients.Client());
                CommandClassSupportTests.UpdateSupportDataTest(deviceDataModel.ComPort, proxy);
            }, "Test SupportDataUpdate (DEBUG) ...", false, EmulatorFrontendManager.MainWindow);
        }

        /// <summary>
        /// Captures the device model so the abort methods can serve as parameterless ThreadStart
        /// targets for the cancel threads.
        /// </summary>
        private class ThreadContext
        {
            private readonly DeviceDataModel DeviceDataModel;

            public ThreadContext(DeviceDataModel deviceDataModel)
            {
                DeviceDataModel = deviceDataModel;
            }

            /// <summary>
            /// Works on the global manager Instance, matching RefreshClick, which runs on the
            /// global manager rather than a device manager.
            /// </summary>
            public void SerialDeviceListAbortThreaded()
            {
                FrontendServicesProxy proxy = new FrontendServicesProxy(WSClients.Client());
                proxy.SerialDeviceListAbort();

                EmulatorFrontendManager.Instance.ProgressFormOnCancel();
            }

            /// <summary>
            /// Aborts configuration for the captured port, then closes the device manager's
            /// progress form through ProgressFormOnCancel.
            /// </summary>
            public void EmulatedDeviceConfigureAbortThreaded()
            {
                FrontendServicesProxy proxy = new FrontendServicesProxy(WSClients.Client());
                proxy.EmulatedDeviceConfigureAbort(DeviceDataModel.ComPort);

                DeviceDataModel.Manager.ProgressFormOnCancel();
            }

            /// <summary>
            /// Aborts learn mode on the captured port and then runs the device manager's cancel
            /// handling, which lets the learn mode wait loop end.
            /// </summary>
            public void LearnModeAbortThreaded()
            {
                FrontendServicesProxy proxy = new FrontendServicesProxy(WSClients.Client());
                proxy.LearnModeAbort(DeviceDataModel.ComPort);

                DeviceDataModel.Manager.ProgressFormOnCancel();
            }
        }
    }
}
