/*
 * Loads, saves and arranges device models for the WPF front end. Device templates are read from
 * JSON files in a default and a user directory, and the list of open device tabs is round-tripped
 * through the application's user settings as one JSON string. LoadDeviceDataModels is the startup
 * entry point: it falls back to two generated sample templates when no template file loads, then
 * rebuilds endpoint and command-class view models for every open tab through SetEndPointViewModels
 * and SetCommandClassViewModels. Template files must pass a version check, schema validation
 * against EmulatedDeviceConfig and an ObjectType check before they become models. The tab helpers
 * build and label TabItems, keep header text unique among open tabs and push connection-state
 * updates through the main window's dispatcher. Most members read shared state from
 * EmulatorFrontendManager.Instance, so its main window, directories and command class catalogue
 * must exist before they are called.
 */
using System.Collections.ObjectModel;
using System.Configuration;
using System.IO;
using System.Windows.Controls;
using EmulatorFrontendWpf.Controls;
using EmulatorFrontendWpf.Enums;
using EmulatorFrontendWpf.Manager;
using EmulatorFrontendWpf.Models;
using EmulatorFrontendWpf.Properties;
using EmulatorFrontendWpf.ViewModels;
using JsonRPC.Shared.Enums;
using JsonRPC.Shared.Models.EmulatedDevice;
using JsonRPC.Shared.Utils;
using Newtonsoft.Json;
using NJsonSchema;
using NJsonSchema.Generation;
using NJsonSchema.NewtonsoftJson.Generation;
using Utils;
using Zats.Services;
using ZWave.Enums;

namespace EmulatorFrontendWpf.Utils
{
    /// <summary>
    /// Holds no fields of its own; all state it reads or writes lives in
    /// EmulatorFrontendManager.Instance, Settings.Default and the template directories on disk.
    /// </summary>
    public static class DeviceDataModelUtils
    {
        /// <summary>
        /// Builds the full model set at startup. RestoreActiveTab later reads
        /// EmulatorFrontendManager.Instance.DeviceDataModels, not this local object, so the caller
        /// must store the result there before the tab control raises Loaded.
        /// </summary>
        public static DeviceDataModels LoadDeviceDataModels()
        {
            DeviceDataModels deviceDataModels = new DeviceDataModels();
            // Default templates are added before user templates, so the templates list keeps that
            // order.
            deviceDataModels.DeviceDataModelsTemplates.AddRange(LoadTemplates(EmulatorFrontendManager.Instance.DefaultTemplatesDirectory, DeviceTemplateType.Default));
            deviceDataModels.DeviceDataModelsTemplates.AddRange(LoadTemplates(EmulatorFrontendManager.Instance.UserTemplatesDirectory, DeviceTemplateType.User));

            // Only when neither directory yields a single valid template are the generated samples
            // used.
            if (deviceDataModels.DeviceDataModelsTemplates.Count == 0)
            {
                // Replacing the whole object loses nothing, because the templates list is empty
                // here. SaveTemplates writes each sample to the folder for its type: the first to
                // the default directory, the second to the user directory, so the next start finds
                // real files.
                deviceDataModels = CreateTestDevices();
                SaveTemplates(deviceDataModels);
            }

            // Open tabs come from the settings string, not from the template files, so they are
            // independent of what loaded above.
            deviceDataModels.DeviceDataModelsOpen = LoadOpenedDeviceTabs();

            // A null result is replaced by an empty collection so the loop below and later tab
            // code always have a collection to work with.
            if (deviceDataModels.DeviceDataModelsOpen == null)
            {
                deviceDataModels.DeviceDataModelsOpen = new ObservableCollection<DeviceDataModel>();
            }

            // Each restored model is passed to SetEndPointViewModels, which creates or re-links
            // endpoint and command-class view models and attaches the selection-changed handler,
            // since event subscriptions are not part of the JSON.
            foreach (DeviceDataModel deviceDataModel in deviceDataModels.DeviceDataModelsOpen)
            {
                SetEndPointViewModels(deviceDataModel);
            }

            // The saved tab selection can only be applied once the tab control has loaded, so it
            // is deferred to the Loaded event.
            EmulatorFrontendManager.Instance.MainWindow.DevicesTabControl.Loaded += RestoreActiveTab;

            return deviceDataModels;
        }

        /// <summary>
        /// Applies Settings.Default.ActiveTabsIndex only when it is below the number of open tabs;
        /// a stored index 3 with two open tabs is ignored and the default selection stays. A stored
        /// -1 passes the check and leaves no tab selected.
        /// </summary>
        private static void RestoreActiveTab(object o, System.Windows.RoutedEventArgs e)
        {
            int index = Settings.Default.ActiveTabsIndex;
            if (index < EmulatorFrontendManager.Instance.DeviceDataModels.DeviceDataModelsOpen.Count)
            {
                EmulatorFrontendManager.Instance.MainWindow.DevicesTabControl.SelectedIndex = index;
            }

            // The handler removes itself, so later Loaded events, which WPF can raise again when a
            // control re-enters the visual tree, do not override the user's current selection.
            EmulatorFrontendManager.Instance.MainWindow.DevicesTabControl.Loaded -= RestoreActiveTab;
        }

        /// <summary>
        /// Reads the OpenedDeviceTabs setting in two passes: first as DeviceDataModelVersioning
        /// entries to inspect each ObjectTypeVersion, then as the full DeviceDataModel list. Any
        /// exception, malformed JSON or a rejected version alike, is logged, the user settings file
        /// is copied aside by BackupUserConfig and the empty collection created below is returned,
        /// so startup continues with no open tabs.
        /// </summary>
        private static ObservableCollection<DeviceDataModel> LoadOpenedDeviceTabs()
        {
            ObservableCollection<DeviceDataModelVersioning>? baseSetting = null;
            ObservableCollection<DeviceDataModel> deviceDataModels = new ObservableCollection<DeviceDataModel>();
            string fileContent = Settings.Default.OpenedDeviceTabs;

            try
            {
                // The first pass reads only version information, so it can succeed on content
                // whose full shape would not deserialize yet.
                baseSetting = JsonUtils.JsonStr2Obj<ObservableCollection<DeviceDataModelVersioning>>(fileContent);

                if (baseSetting != null)
                {
                    // We found a setting file that does not match the minimum expected version we have to update to the expected one:
                    foreach (DeviceDataModelVersioning deviceDataModelVersioning in baseSetting)
                    {
                        // Versions are compared with Version.CompareTo: an entry at 1.0 against a
                        // current 1.1 gives a negative result and triggers the upgrade. The
                        // upgrade works on the whole settings string, so only the first older
                        // entry is used and the scan stops there.
                        if (deviceDataModelVersioning.ObjectTypeVersion.CompareTo(DeviceDataModel.CurrentObjectTypeVersion) < 0)
                        {
                            fileContent = UpdateDeviceDataModelsFromSettings(fileContent, deviceDataModelVersioning.ObjectTypeVersion);
                            break;
                        }

                        // An entry with a newer object type version is rejected; the exception is
                        // caught below, so it ends in the same backup-and-empty path as corrupt
                        // JSON.
                        if (deviceDataModelVersioning.ObjectTypeVersion.CompareTo(DeviceDataModel.CurrentObjectTypeVersion) > 0)
                        {
                            ConsoleLogger.Instance.Error("Unsupported ObjectTypeVersion!");
                            throw new JsonSerializationException();
                        }
                    }
                }

                // Deserializes the possibly upgraded string into full models; only this assignment
                // replaces the empty default.
                deviceDataModels = JsonUtils.JsonStr2Obj<ObservableCollection<DeviceDataModel>>(fileContent);
            }
            catch (Exception e)
            {
                ConsoleLogger.Instance.Error(GlobalMessages.Utils.DeviceDataModelUtils.DeviceDataModelsErrorMessage);
                // The settings file is copied before anything writes OpenedDeviceTabs again, so
                // the unreadable content survives the next SaveOpenedDeviceTabs in
                // backup_user.config.
                BackupUserConfig();
            }

            return deviceDataModels;
        }

        /// <summary>
        /// Returns the templates from every .json file directly inside the directory, each tagged
        /// with templateType; a missing directory gives an empty list. Subdirectories are not
        /// searched, and the extension comparison is case-sensitive, so a file ending in .JSON is
        /// skipped.
        /// </summary>
        public static List<DeviceDataModel> LoadTemplates(string directory, DeviceTemplateType templateType)
        {
            List<DeviceDataModel> devices = new List<DeviceDataModel>();
            // pathTo lives outside the try so the catch can report which file was being loaded
            // when it failed.
            string pathTo = "";

            if (Directory.Exists(directory))
            {
                foreach (string filePath in Directory.EnumerateFiles(directory))
                {
                    pathTo = Path.Combine(directory, filePath);

                    // Each file has its own try, so one bad file is logged and skipped while the
                    // remaining files still load.
                    try
                    {
                        if (Path.GetExtension(filePath) == ".json")
                        {
                            DeviceDataModel deviceDataModel1 = LoadFromFile(pathTo);

                            if (deviceDataModel1 != null)
                            {
                                // LoadFromFile tags every model as User, so the type is
                                // overwritten with the one for the directory being scanned;
                                // SaveTemplate and RemoveModel pick the folder from this value.
                                deviceDataModel1.DeviceTemplateType = templateType;
                                devices.Add(deviceDataModel1);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ConsoleLogger.Instance.Error(string.Format(GlobalMessages.Utils.DeviceDataModelUtils.FailedToLoadTemplatesErrorMessage, templateType));
                        if (pathTo != "")
                        {
                            ConsoleLogger.Instance.Error(
                                string.Format(GlobalMessages.Utils.DeviceDataModelUtils.InvalidTemplatePathErrorMessage, pathTo));
                        }
                    }
                }
            }

            return devices;
        }

        /// <summary>
        /// Writes every template; a null argument or a null template list is ignored. Write errors
        /// are logged inside SaveToFile, so one failed write does not stop the loop.
        /// </summary>
        public static void SaveTemplates(DeviceDataModels deviceDataModels)
        {
            if (deviceDataModels != null && deviceDataModels.DeviceDataModelsTemplates != null)
            {
                foreach (DeviceDataModel deviceDataModel in deviceDataModels.DeviceDataModelsTemplates)
                {
                    SaveTemplate(deviceDataModel);
                }
            }
        }

        /// <summary>
        /// The file name is the model name with spaces turned into underscores, so "Power Strip" of
        /// type User becomes Power_Strip.json in the user directory; LoadFromFile reverses the
        /// replacement to get the name back. Only EmulatedDeviceConfig is written, so name and
        /// template type are carried solely by file name and folder.
        /// </summary>
        public static void SaveTemplate(DeviceDataModel deviceDataModel)
        {
            string directory = deviceDataModel.DeviceTemplateType == DeviceTemplateType.Default ? EmulatorFrontendManager.Instance.DefaultTemplatesDirectory : EmulatorFrontendManager.Instance.UserTemplatesDirectory;

            SaveToFile(deviceDataModel.EmulatedDeviceConfig, Path.Combine(directory, deviceDataModel.Name.Replace(" ", "_") + ".json"));
        }

        /// <summary>
        /// Stores the whole open-tabs list as one JSON string in the OpenedDeviceTabs setting, the
        /// same string LoadOpenedDeviceTabs reads at the next start.
        /// </summary>
        public static void SaveOpenedDeviceTabs(DeviceDataModels deviceDataModels, bool saveActiveTab = false)
        {
            Settings.Default.OpenedDeviceTabs = JsonUtils.Obj2JsonStr(deviceDataModels.DeviceDataModelsOpen, false);

            // A call without saveActiveTab leaves the stored ActiveTabsIndex unchanged.
            if (saveActiveTab)
            {
                Settings.Default.ActiveTabsIndex = EmulatorFrontendManager.Instance.MainWindow.DevicesTabControl.SelectedIndex;
            }

            // Save persists both settings to the user settings file; until then they exist only in
            // memory.
            Settings.Default.Save();
        }

        /// <summary>
        /// Removes the template from the shared list and deletes its file, building the path the
        /// same way SaveTemplate does. If no file exists at that path, for instance because the
        /// model's name changed since it was saved, only the in-memory entry is removed.
        /// </summary>
        public static void RemoveModel(DeviceDataModel deviceDataModel)
        {
            EmulatorFrontendManager.Instance.DeviceDataModels.DeviceDataModelsTemplates.Remove(deviceDataModel);

            string filepath = Path.Combine((deviceDataModel.DeviceTemplateType == DeviceTemplateType.Default ? EmulatorFrontendManager.Instance.DefaultTemplatesDirectory : EmulatorFrontendManager.Instance.UserTemplatesDirectory),deviceDataModel.Name.Replace(" ", "_") + ".json");

            if (File.Exists(filepath))
            {
                File.Delete(filepath);
            }
        }

        /// <summary>
        /// Turns one template file into a DeviceDataModel through four checks: read the versioning
        /// header, upgrade or reject by ObjectTypeVersion, validate the text against a schema
        /// generated from EmulatedDeviceConfig, then deserialize and require ObjectType to equal
        /// "EmulatedDeviceConfig". Any failure throws, which LoadTemplates catches per file.
        /// Power_Strip.json yields the name "Power Strip"; the model is always tagged User and
        /// callers set the real type.
        /// </summary>
        public static DeviceDataModel LoadFromFile(string filePath)
        {
            string deviceName = Path.GetFileNameWithoutExtension(filePath).Replace("_", " ");
            string fileContent = File.ReadAllText(filePath);
            EmulatedDeviceConfigVersioning emulatedDeviceConfigVersioning = JsonUtils.JsonStr2Obj<EmulatedDeviceConfigVersioning>(fileContent);
            // AlwaysAllowAdditionalObjectProperties lets files carry properties the class does not
            // declare without failing validation; mistyped declared properties still produce
            // errors.
            JsonSchemaGeneratorSettings jsonSchemaGeneratorSettings = new NewtonsoftJsonSchemaGeneratorSettings
            {
                AlwaysAllowAdditionalObjectProperties = true,
            };

            // Only older files go through UpdateEmulatedDeviceConfigFile; a file at the current
            // version skips both branches and is validated as it is.
            if (emulatedDeviceConfigVersioning.ObjectTypeVersion.CompareTo(EmulatedDeviceConfig.CurrentObjectTypeVersion) < 0)
            {
                // We found a device that does not match the minimum expected version we have to update to the expected one:
                fileContent = UpdateEmulatedDeviceConfigFile(fileContent, emulatedDeviceConfigVersioning.ObjectTypeVersion);
            }
            else if (emulatedDeviceConfigVersioning.ObjectTypeVersion.CompareTo(EmulatedDeviceConfig.CurrentObjectTypeVersion) > 0)
            {
                ConsoleLogger.Instance.Error("Unsupported ObjectTypeVersion!");
                throw new JsonSerializationException();
            }

            // The schema is generated by reflection on each call, so loading many templates
            // repeats this work once per file.
            JsonSchema jsonSchema = new JsonSchemaGenerator(jsonSchemaGeneratorSettings).Generate(typeof(EmulatedDeviceConfig));

            // Validation runs on the text after any upgrade, so an upgraded file must match the
            // current class shape; a single reported error rejects the whole file.
            if (jsonSchema.Validate(fileContent).Count > 0)
            {
                throw new JsonSerializationException();
            }

            EmulatedDeviceConfig emulatedDevice = JsonUtils.JsonStr2Obj<EmulatedDeviceConfig>(fileContent);

            // This catches JSON that fits the schema but was written for another object type.
            if (emulatedDevice.ObjectType != "EmulatedDeviceConfig")
            {
                ConsoleLogger.Instance.Error("Wrong ObjectType!");
                throw new JsonSerializationException();
            }

            return new DeviceDataModel(deviceName, DeviceTemplateType.User, emulatedDevice);
        }

        /// <summary>
        /// Serializes the config and writes it, replacing any existing file. The directory is
        /// created first, so saving works on a fresh setup without a template folder. Errors are
        /// logged with the file's base name and the exception text rather than thrown, so callers
        /// such as SaveTemplates carry on after a failure.
        /// </summary>
        public static void SaveToFile(EmulatedDeviceConfig config, string filePath)
        {
            try
            {
                string data = JsonUtils.Obj2JsonStr(config);

                Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                File.WriteAllText(filePath, data);
            }
            catch (Exception e)
            {
                ConsoleLogger.Instance.Error(string.Format(GlobalMessages.Utils.DeviceDataModelUtils.FailedToSaveTemplateErrorMessage, Path.GetFileNameWithoutExtension(filePath)) + Environment.NewLine + e);
            }
        }

        /// <summary>
        /// Builds the fallback template set: two models with the same generated configuration, one
        /// Default and one User, each with its endpoint and command-class view models already
        /// built.
        /// </summary>
        public static DeviceDataModels CreateTestDevices()
        {
            return new DeviceDataModels()
            {
                DeviceDataModelsTemplates =
                {
                    GetTestDeviceDataModel("Power Strip Default", DeviceTemplateType.Default),
                    GetTestDeviceDataModel("Power Strip", DeviceTemplateType.User),
                }
            };
        }

        /// <summary>
        /// Each call builds a fresh configuration through CreateTestDevice, so the two sample
        /// templates share no configuration objects.
        /// </summary>
        public static DeviceDataModel GetTestDeviceDataModel(string name, DeviceTemplateType deviceTemplateType)
        {
            var deviceDataModel = new DeviceDataModel
            {
                Name = name,
                DeviceTemplateType = deviceTemplateType,
                EmulatedDeviceConfig = CreateTestDevice(),
            };

            // View models are built immediately, so a sample template is usable without going
            // through the restore path in LoadDeviceDataModels.
            SetEndPointViewModels(deviceDataModel);

            return deviceDataModel;
        }

        /// <summary>
        /// Brings the model's EndPoints view-model list in line with
        /// EmulatedDeviceConfig.EndPoints, matched by EndPointId. A missing id gets a new view
        /// model; a found one is re-linked. Running it twice adds no duplicate endpoints, because
        /// the second run finds each id. View models whose id is no longer in the config stay in
        /// the list.
        /// </summary>
        public static void SetEndPointViewModels(DeviceDataModel deviceDataModel)
        {
            foreach (EndPointConfig endPointConfig in deviceDataModel.EmulatedDeviceConfig.EndPoints)
            {
                EndPointViewModel? endPointViewModel = deviceDataModel.EndPoints.Find(ep => ep.EndPointConfig.EndPointId == endPointConfig.EndPointId);

                if (endPointViewModel == null)
                {
                    endPointViewModel = new EndPointViewModel(endPointConfig, deviceDataModel);
                    deviceDataModel.EndPoints.Add(endPointViewModel);
                }
                else
                {
                    // Parent and config are reassigned even for a found view model, so it refers
                    // to this model and to the config instance now in EmulatedDeviceConfig rather
                    // than an earlier one.
                    endPointViewModel.Parent = deviceDataModel;
                    endPointViewModel.EndPointConfig = endPointConfig;
                }
                
                // Command classes are synchronized for every endpoint, whether its view model is
                // new or found.
                SetCommandClassViewModels(endPointViewModel);
            }
        }

        // Note: this method makes sure that all CommandClassModels are part of the supported command classes from their corresponding EndPointModel.
        // This is needed, because we only save command classes from a source device model that are selected, but a target device model that is
        // loaded afterward might have more CommandClassModels than the source device has CommandClasses selected.
        // Those CommandClassModels have to be added to the device model list otherwise they will never show up in the UI and not be selectable.
        public static void SetCommandClassViewModels(EndPointViewModel endPointViewModel)
        {
            // Walks the global command class catalogue for this endpoint; each entry ends in one
            // of three states: already present (re-linked), listed in the endpoint config (added
            // selected with that config and its support data), or not listed (added unselected
            // with a fresh config). With a catalogue of 0x25 and 0x26 and a config listing only
            // 0x25, 0x25 becomes selected and 0x26 unselected.
            foreach (CommandClassModel commandClassModel in EmulatorFrontendManager.Instance.CommandClasses)
            {
                // Both lookups use null-conditional access, so an endpoint without configs or
                // supported classes counts as having none instead of throwing.
                CommandClassConfig? commandClassConfig = endPointViewModel?.EndPointConfig?.CommandClassConfigs?.Find(ccc => ccc.CommandClassId == commandClassModel.CommandClassId);
                CommandClassModel? supportedCommandClass = endPointViewModel?.SupportedCommandClasses?.Find(cc => cc.CommandClassConfig.CommandClassId == commandClassModel.CommandClassId);

                if (supportedCommandClass == null)
                {
                    if (commandClassConfig != null)
                    {
                        // Create a new command class and check all the predefined command classes.
                        supportedCommandClass = ObjectCopier.Clone(commandClassModel);
                        // The catalogue entry is cloned, and the clone, not the catalogue entry,
                        // gets this endpoint's parent, config and selection.
                        supportedCommandClass.Parent = endPointViewModel;
                        supportedCommandClass.CommandClassConfig = commandClassConfig;
                        // The stored config version wins over the catalogue default: a config at
                        // version 2 of a class whose catalogue entry says 4 shows as 2.
                        supportedCommandClass.Version = commandClassConfig.Version; // Make sure it is set to the correct version
                        supportedCommandClass.Selected = true;
                        // The handler is attached after Selected is set, so this initial true does
                        // not reach DeviceViewActions; only later toggles do.
                        supportedCommandClass.PropertyChanged += EmulatorFrontendManager.Instance.Actions.DeviceViewActions.CommandClassSelectionChanged;

                        // Every class except id 0x20 takes its support data from the device's
                        // CommandClassSupportData dictionary under the config's DataKey. A null
                        // DataKey, a key missing from the dictionary or a null entry leaves the
                        // clone's support data as it came from the catalogue.
                        if (commandClassModel.CommandClassId != 0x20)
                        {
                            DeviceDataModel? deviceDataModel = endPointViewModel.Parent;
                            if (deviceDataModel != null && supportedCommandClass.CommandClassConfig.DataKey != null 
                                && deviceDataModel.EmulatedDeviceConfig.CommandClassSupportData.ContainsKey(supportedCommandClass.CommandClassConfig.DataKey))
                            {
                                CommandClassSupportData? commandClassSupportData = 
                                    deviceDataModel.EmulatedDeviceConfig.CommandClassSupportData[supportedCommandClass.CommandClassConfig.DataKey];
                                if (commandClassSupportData != null)
                                {
                                    supportedCommandClass.CommandClassSupportData = commandClassSupportData;
                                }
                                
                            }
                        }
                        // Both helpers run only after Parent, config and support data are in
                        // place, since they are given the configured object and its device.
                        CCSupportUtils.CheckForRootMaping(supportedCommandClass, endPointViewModel.Parent);

                        CCSupportUtils.SetHasParameters(supportedCommandClass);

                        endPointViewModel.AddCommandClass(supportedCommandClass);
                    }
                    else
                    {
                        // Create a new command class and uncheck all the predefined command classes.
                        // Get the determined version that was saved before from different device configs.
                        byte cachedSupportedVersion = 0;
                        // Scans every endpoint of the device for a config of this class; the last
                        // match wins, so endpoint 0 at version 2 and endpoint 3 at version 4 give
                        // 4. Without a parent, or when the cached version is 0, the catalogue
                        // version is kept.
                        if (endPointViewModel.Parent != null)
                        {
                            foreach (var endpoint in endPointViewModel.Parent.EmulatedDeviceConfig.EndPoints)
                            {
                                var cc = endpoint?.CommandClassConfigs?.Find(ccc => ccc.CommandClassId == commandClassModel.CommandClassId);

                                if (cc != null)
                                {
                                    cachedSupportedVersion = cc.Version;
                                }
                            }
                        }

                        supportedCommandClass = ObjectCopier.Clone(commandClassModel);
                        supportedCommandClass.Parent = endPointViewModel;
                        supportedCommandClass.Version = cachedSupportedVersion == 0 ? supportedCommandClass.Version : cachedSupportedVersion;
                        // The fresh config mirrors the chosen version, gets its DataKey from
                        // CCSupportUtils and has Secure set to true; it is not added to
                        // EndPointConfig.CommandClassConfigs here.
                        supportedCommandClass.CommandClassConfig = new CommandClassConfig
                        {
                            CommandClassId = supportedCommandClass.CommandClassId,
                            Version = cachedSupportedVersion == 0 ? supportedCommandClass.Version : cachedSupportedVersion,
                            DataKey = CCSupportUtils.GetCommandClassSupportDataKey(supportedCommandClass),
                            Secure = true,
                        };
                        // Selected is set before the handler is attached, as in the configured
                        // branch, so building the list fires no selection change.
                        supportedCommandClass.Selected = false;
                        supportedCommandClass.PropertyChanged += EmulatorFrontendManager.Instance.Actions.DeviceViewActions.CommandClassSelectionChanged;

                        CCSupportUtils.SetHasParameters(supportedCommandClass);

                        endPointViewModel.AddCommandClass(supportedCommandClass);
                    }
                }
                else
                {
                    // An entry already present keeps its selection, config and version; only its
                    // parent, the selection handler and the parameter flag are refreshed.
                    supportedCommandClass.Parent = endPointViewModel;
                    supportedCommandClass.PropertyChanged += EmulatorFrontendManager.Instance.Actions.DeviceViewActions.CommandClassSelectionChanged;
                    CCSupportUtils.SetHasParameters(supportedCommandClass);
                }
            }
        }

        /// <summary>
        /// Builds a tab for the model with a DeviceView as content and a DeviceTabHeader as header.
        /// The header text is computed before the tab exists, so GetTabHeaderText compares only
        /// against tabs already in the control.
        /// </summary>
        public static TabItem GetDeviceTab(DeviceDataModel deviceDataModel)
        {
            DeviceView deviceView = new DeviceView(deviceDataModel);
            string tabHeaderText = GetTabHeaderText(deviceDataModel);
            DeviceTabHeader deviceTabHeader = new DeviceTabHeader(tabHeaderText);

            TabItem newTab = new TabItem()
            {
                Header = deviceTabHeader,
                Content = deviceView,
            };

            // UpdateTabConnectionState queues its work on the dispatcher, so the icon and port
            // text are set when that queued call runs, not before this method returns.
            UpdateTabConnectionState(deviceView);

            return newTab;
        }

        /// <summary>
        /// Recomputes the unique header text for the model; a null header or model is ignored. The
        /// tab's own current text is skipped in the uniqueness check because it belongs to the same
        /// model.
        /// </summary>
        public static void RenameTab(DeviceTabHeader deviceTabHeader, DeviceDataModel deviceDataModel)
        {
            if (deviceTabHeader != null && deviceDataModel != null)
            {
                deviceTabHeader.TabName.Text = GetTabHeaderText(deviceDataModel);
            }
        }

        /// <summary>
        /// The header is changed inside BeginInvoke on the main window's dispatcher, so callers on
        /// other threads can use this. A view not hosted in a TabItem, or a tab whose header is not
        /// a DeviceTabHeader, is left alone.
        /// </summary>
        public static void UpdateTabConnectionState(DeviceView deviceView)
        {
            if (deviceView != null && deviceView.DeviceDataModel != null)
            {
                EmulatorFrontendManager.Instance.MainWindow.Dispatcher.BeginInvoke(() =>
                {
                    TabItem tabItem = deviceView.Parent as TabItem;

                    if (tabItem != null)
                    {
                        DeviceTabHeader deviceTabHeader = tabItem.Header as DeviceTabHeader;
                        if (deviceTabHeader != null)
                        {
                            // A connected device shows a full-opacity icon and its port in
                            // brackets, so a ComPort of COM3 shows "[COM3]"; a disconnected one
                            // gets an icon dimmed to 0.3 and empty port text.
                            deviceTabHeader.Icon.Opacity = deviceView.DeviceDataModel.Connected ? 1.0 : 0.3;
                            deviceTabHeader.Icon.Source = deviceView.DeviceDataModel.ConnectionStateImage;
                            deviceTabHeader.SerialPort.Text = deviceView.DeviceDataModel.Connected ? "[" + deviceView.DeviceDataModel.ComPort + "]" : "";
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Returns every RfRegions value except the five listed, sorted by enum name rather than
        /// numeric value, so a name starting with A comes first whatever its number. Except also
        /// drops duplicate values.
        /// </summary>
        public static List<RfRegions> GetAllSupportedRfRegions()
        {
            var supportedRfRegions = new List<RfRegions>();

            supportedRfRegions.AddRange(((RfRegions[])Enum.GetValues(typeof(RfRegions))).Except(new List<RfRegions>()
            {
                RfRegions.MY, // My 908.42 MHz It's Z-wave RF_ZWAVE_868_42LR with MAX_CALC_RSSI_VALUES == 3
                RfRegions.NORMAL_TX_POWER_MODE, // Normal Tx Power Mode | Normal Transmit Power Level 211<->215 - test setting (Use for performance tests) 
                RfRegions.REDUCE_TX_POWER_MODE, // Reduce Tx Power Mode| LR measurement target Tx Power Level 216<->220 - test setting (Use for performance tests)
                RfRegions.EXTREME_TX_POWER_MODE, // Extreme Tx Power Mode | Maximum allowed Tx Power Level 228 (used in EU) - test setting(Use for performance tests)
                RfRegions.PREFERRED_SAW_TX_POWER_MODE, // Preferred Tx Power Mode |Adviced Tx Power Level 235 - test setting(Use for performance tests)
            }));

            return supportedRfRegions.OrderBy(
                    x => x.ToString())
                .ToList();
        }

        /// <summary>
        /// Finds the first free header text: the plain name, then name (1), name (2) and so on.
        /// Every tab must hold a DeviceView with a DeviceTabHeader, or the casts below throw.
        /// </summary>
        private static string GetTabHeaderText(DeviceDataModel deviceDataModel)
        {
            int deviceTabCount = 0;
            bool found = false;
            string tabHeaderText = "";
            ItemCollection tabItems = EmulatorFrontendManager.Instance.MainWindow.DevicesTabControl.Items;

            // Each candidate is checked against every tab; a clash with a tab of a different model
            // bumps the counter and restarts the scan. Tabs from other models titled "Power Strip"
            // and "Power Strip (1)" make the new tab "Power Strip (2)". The loop ends because
            // there are only so many tabs to clash with.
            while (found == false)
            {
                tabHeaderText = deviceDataModel.Name + (deviceTabCount == 0 ? "" : " (" + deviceTabCount + ")");
                found = true;

                foreach (TabItem tabItem in tabItems)
                {
                    DeviceView deviceView = (DeviceView)tabItem.Content;

                    // Tabs of the same model are ignored, so renaming a tab never clashes with its
                    // own current text.
                    if (((DeviceTabHeader)tabItem.Header).TabName.Text == tabHeaderText && deviceView.DeviceDataModel != deviceDataModel)
                    {
                        found = false;
                        deviceTabCount++;
                        break;
                    }
                }
            }

            return tabHeaderText;
        }

        // for testing only
        private static EmulatedDeviceConfig CreateTestDevice()
        {
            // Builds the sample configuration used for both fallback templates: a root endpoint 0
            // and endpoints 1 to 4, whose command class configs point by DataKey into one shared
            // CommandClassSupportData dictionary.
            EmulatedDeviceConfig newDevice = new EmulatedDeviceConfig();
            VersionSupportData versionSupportDataRoot = new VersionSupportData();
            BinarySwitchSupportData binarySwitchSupportDataEp1 = new BinarySwitchSupportData
            {
                Duration = 0x0a,
                CurrentState = 0x00,
                TargetState = 0x00,
            };
            ZWavePlusInfoSupportData zWavePlusInfoSupportDataRoot = new ZWavePlusInfoSupportData
            {
                ZWaveVersion = 2,
                RoleType = ZPIRoleTypes.CentralStaticController,
                NodeType = ZPINodeTypes.Node,
                InstallerIconType = new byte[] { 0x07, 0x00 }, // Generic Device
                UserIconType = new byte[] { 0x07, 0x00 }, // Generic Device
            };
            ZWavePlusInfoSupportData zWavePlusInfoSupportDataEp1 = new ZWavePlusInfoSupportData
            {
                ZWaveVersion = 2,
                RoleType = ZPIRoleTypes.CentralStaticController,
                NodeType = ZPINodeTypes.Node,
                InstallerIconType = new byte[] { 0x07, 0x00 }, // Generic Device
                UserIconType = new byte[] { 0x07, 0x00 }, // Generic Device
            };
            ZWavePlusInfoSupportData zWavePlusInfoSupportDataEp2 = new ZWavePlusInfoSupportData
            {
                ZWaveVersion = 2,
                RoleType = ZPIRoleTypes.CentralStaticController,
                NodeType = ZPINodeTypes.Node,
                InstallerIconType = new byte[] { 0x17, 0x00 }, // AC Plug
                UserIconType = new byte[] { 0x07, 0x00 }, // Generic Device
            };
            ZWavePlusInfoSupportData zWavePlusInfoSupportDataEp3 = new ZWavePlusInfoSupportData
            {
                ZWaveVersion = 2,
                RoleType = ZPIRoleTypes.CentralStaticController,
                NodeType = ZPINodeTypes.Node,
                InstallerIconType = new byte[] { 0x17, 0x00 }, // AC Plug
                UserIconType = new byte[] { 0x07, 0x00 }, // Generic Device
            };
            ZWavePlusInfoSupportData zWavePlusInfoSupportDataEp4 = new ZWavePlusInfoSupportData
            {
                ZWaveVersion = 2,
                RoleType = ZPIRoleTypes.CentralStaticController,
                NodeType = ZPINodeTypes.Node,
                InstallerIconType = new byte[] { 0x07, 0x00 }, // Generic Device
                UserIconType = new byte[] { 0x07, 0x00 }, // Generic Device
            };
            MultilevelSwitchSupportData multilevelSwitchSupportDataEp4 = new MultilevelSwitchSupportData
            {
                FactoryDefaultLevelDuration = 50,
                FactoryDefaultSetDuration = 0,
            };
            MultiChannelSupportData multiChannelSupportDataRoot = new MultiChannelSupportData();
            // Root association data lists the lifeline plus one group per alarm endpoint; each
            // endpoint below has its own two-group list. The AssociationGroupEx arguments are used
            // as they stand.
            AssociationSupportData associationSupportDataRoot = new AssociationSupportData
            {
                AssociationGroups = new List<AssociationGroupEx>()
                {
                    new AssociationGroupEx(0x01, 0x05, "Lifeline", AgiProfile.GeneralLifeline, new byte[] { 0x5a, 0x01 }), // DeviceResetLocally::Notification
                    new AssociationGroupEx(0x02, 0x05, "alarm EP 1", AgiProfile.AccessControlAlarm, new byte[] { 0x71, 0x05 }), // Alarm::Report
                    new AssociationGroupEx(0x03, 0x05, "alarm EP 2", AgiProfile.AccessControlAlarm, new byte[] { 0x71, 0x05 }), // Alarm::Report
                    new AssociationGroupEx(0x04, 0x05, "alarm EP 3", AgiProfile.AccessControlAlarm, new byte[] { 0x71, 0x05 }), // Alarm::Report
                    new AssociationGroupEx(0x05, 0x05, "alarm EP 4", AgiProfile.AccessControlAlarm, new byte[] { 0x71, 0x05 }), // Alarm::Report
                },
            };
            AssociationSupportData associationSupportDataEp1 = new AssociationSupportData
            {
                AssociationGroups = new List<AssociationGroupEx>()
                {
                    new AssociationGroupEx(0x01, 0x00, "Lifeline", AgiProfile.GeneralLifeline, new byte[] { 0x5a, 0x01 }), // DeviceResetLocally::Notification
                    new AssociationGroupEx(0x02, 0x05, "alarm EP 1", AgiProfile.AccessControlAlarm, new byte[] { 0x71, 0x05 }), // Alarm::Report
                },
            };
            AssociationSupportData associationSupportDataEp2 = new AssociationSupportData
            {
                AssociationGroups = new List<AssociationGroupEx>()
                {
                    new AssociationGroupEx(0x01, 0x00, "Lifeline", AgiProfile.GeneralLifeline, new byte[] { 0x5a, 0x01 }), // DeviceResetLocally::Notification
                    new AssociationGroupEx(0x02, 0x05, "alarm EP 2", AgiProfile.AccessControlAlarm, new byte[] { 0x71, 0x05 }), // Alarm::Report
                },
            };
            AssociationSupportData associationSupportDataEp3 = new AssociationSupportData
            {
                AssociationGroups = new List<AssociationGroupEx>()
                {
                    new AssociationGroupEx(0x01, 0x00, "Lifeline", AgiProfile.GeneralLifeline, new byte[] { 0x5a, 0x01 }), // DeviceResetLocally::Notification
                    new AssociationGroupEx(0x02, 0x05, "alarm EP 3", AgiProfile.AccessControlAlarm, new byte[] { 0x71, 0x05 }), // Alarm::Report
                },
            };
            AssociationSupportData associationSupportDataEp4 = new AssociationSupportData
            {
                AssociationGroups = new List<AssociationGroupEx>()
                {
                    new AssociationGroupEx(0x01, 0x00, "Lifeline", AgiProfile.GeneralLifeline, new byte[] { 0x5a, 0x01 }), // DeviceResetLocally::Notification
                    new AssociationGroupEx(0x02, 0x05, "alarm EP 4", AgiProfile.AccessControlAlarm, new byte[] { 0x71, 0x05 }), // Alarm::Report
                },
            };
            MeterSupportData meterSupportDataEp2 = new MeterSupportData
            {
                MeterType = MeterTypeNames.Electric,
            };
            // Endpoints 2 and 3 get separate but identical meter settings, so changing one
            // endpoint's meter values does not touch the other.
            meterSupportDataEp2.MeterValues.Add(new MeterValue()
            {
                ScaleNumber = ScaleNames.kWh,
                SizeConsuming = 2,
                SizeProducing = 2,
                PrecisionConsuming = 2,
                PrecisionProducing = 2,
                ValueConsuming = 20,
                ValueProducing = 0,
                PreviousValueConsuming = 0,
                PreviousValueProducing = 0,
                DeltaTimeConsuming = 0,
                DeltaTimeProducing = 0,
            });
            MeterSupportData meterSupportDataEp3 = new MeterSupportData
            {
                MeterType = MeterTypeNames.Electric,
            };
            meterSupportDataEp3.MeterValues.Add(new MeterValue()
            {
                ScaleNumber = ScaleNames.kWh,
                SizeConsuming = 2,
                SizeProducing = 2,
                PrecisionConsuming = 2,
                PrecisionProducing = 2,
                ValueConsuming = 20,
                ValueProducing = 0,
                PreviousValueConsuming = 0,
                PreviousValueProducing = 0,
                DeltaTimeConsuming = 0,
                DeltaTimeProducing = 0,
            });
            // Keys here must match the DataKey strings in the endpoint configs below exactly,
            // because SetCommandClassViewModels looks support data up by that key and skips a key
            // it cannot find. One key can serve several configs: each association entry is used by
            // three class configs of its endpoint, and the root's binary switch config reuses
            // endpoint 1's entry, so both share one object.
            newDevice.CommandClassSupportData = new Dictionary<string, CommandClassSupportData>
            {
                { "VersionSupportDataRoot", versionSupportDataRoot},
                { "BinarySwitchSupportDataEp1", binarySwitchSupportDataEp1},
                { "AssociationSupportDataRoot", associationSupportDataRoot},
                { "AssociationSupportDataEp1", associationSupportDataEp1},
                { "AssociationSupportDataEp2", associationSupportDataEp2},
                { "AssociationSupportDataEp3", associationSupportDataEp3},
                { "AssociationSupportDataEp4", associationSupportDataEp4},
                { "MeterSupportDataEp2", meterSupportDataEp2},
                { "MeterSupportDataEp3", meterSupportDataEp3},
                { "ZWavePlusInfoSupportDataRoot", zWavePlusInfoSupportDataRoot },
                { "ZWavePlusInfoSupportDataEp1", zWavePlusInfoSupportDataEp1 },
                { "ZWavePlusInfoSupportDataEp2", zWavePlusInfoSupportDataEp2 },
                { "ZWavePlusInfoSupportDataEp3", zWavePlusInfoSupportDataEp3 },
                { "ZWavePlusInfoSupportDataEp4", zWavePlusInfoSupportDataEp4 },
                { "MultilevelSwitchSupportDataEp4", multilevelSwitchSupportDataEp4 },
                { "MultiChannelSupportDataRoot", multiChannelSupportDataRoot },
            };
            // EndPointConfig arguments are positional, and endpoint 0 is the root. The root's 0x72
            // config has no DataKey, so no support data is attached to it.
            List<EndPointConfig> endPoints = new List<EndPointConfig>()
            {
                new EndPointConfig(0x00, 0x10, 0x00, 2, false, true, new List<CommandClassConfig>()
                {
                    new CommandClassConfig() { CommandClassId = 0x5e, Version = 2, Secure = false, DataKey = "ZWavePlusInfoSupportDataRoot" }, // ZWavePlusInfo::Get
                    new CommandClassConfig() { CommandClassId = 0x86, Version = 3, Secure = true, DataKey = "VersionSupportDataRoot" }, // Version::CommandClassGet
                    new CommandClassConfig() { CommandClassId = 0x85, Version = 2, Secure = true, DataKey = "AssociationSupportDataRoot" }, // Association::Remove
                    new CommandClassConfig() { CommandClassId = 0x59, Version = 3, Secure = true, DataKey = "AssociationSupportDataRoot" }, // AssociationGrpInfo::NameGet
                    new CommandClassConfig() { CommandClassId = 0x8e, Version = 4, Secure = true, DataKey = "AssociationSupportDataRoot" }, // MultiChannelAssociation::InstanceGroupingsGet
                    new CommandClassConfig() { CommandClassId = 0x25, Version = 2, Secure = true, DataKey = "BinarySwitchSupportDataEp1" }, // SwitchBinary::Get
                    new CommandClassConfig() { CommandClassId = 0x72, Version = 2, Secure = true }, // ManufacturerSpecific::Get
                    new CommandClassConfig() { CommandClassId = 0x60, Version = 4, Secure = true, DataKey = "MultiChannelSupportDataRoot" }, // MultiChannel::EncapsV4
                }),
                new EndPointConfig(0x01, 0x10, 0x00, 2, false, true, new List<CommandClassConfig>()
                {
                    new CommandClassConfig() { CommandClassId = 0x5e, Version = 2, Secure = false, DataKey = "ZWavePlusInfoSupportDataEp1" }, // ZWavePlusInfo::Get
                    new CommandClassConfig() { CommandClassId = 0x85, Version = 2, Secure = true, DataKey = "AssociationSupportDataEp1" }, // Association::Remove
                    new CommandClassConfig() { CommandClassId = 0x59, Version = 3, Secure = true, DataKey = "AssociationSupportDataEp1" }, // AssociationGrpInfo::NameGet
                    new CommandClassConfig() { CommandClassId = 0x8e, Version = 4, Secure = true, DataKey = "AssociationSupportDataEp1" }, // MultiChannelAssociation::InstanceGroupingsGet
                    new CommandClassConfig() { CommandClassId = 0x25, Version = 2, Secure = true, DataKey = "BinarySwitchSupportDataEp1" }, // SwitchBinary::Get
            }),
                new EndPointConfig(0x02, 0x31, 0x00, 2, false, true, new List<CommandClassConfig>()
                {
                    new CommandClassConfig() { CommandClassId = 0x5e, Version = 2, Secure = false, DataKey = "ZWavePlusInfoSupportDataEp2" }, // ZWavePlusInfo::Get
                    new CommandClassConfig() { CommandClassId = 0x85, Version = 2, Secure = true, DataKey = "AssociationSupportDataEp2" }, // Association::Remove
                    new CommandClassConfig() { CommandClassId = 0x59, Version = 3, Secure = true, DataKey = "AssociationSupportDataEp2" }, // AssociationGrpInfo::NameGet
                    new CommandClassConfig() { CommandClassId = 0x8e, Version = 4, Secure = true, DataKey = "AssociationSupportDataEp2" }, // MultiChannelAssociation::InstanceGroupingsGet
                    new CommandClassConfig() { CommandClassId = 0x32, Version = 4, Secure = true, DataKey = "MeterSupportDataEp2" }
                }),
                new EndPointConfig(0x03, 0x31, 0x00, 2, false, true, new List<CommandClassConfig>()
                {
                    new CommandClassConfig() { CommandClassId = 0x5e, Version = 2, Secure = false, DataKey = "ZWavePlusInfoSupportDataEp3" }, // ZWavePlusInfo::Get
                    new CommandClassConfig() { CommandClassId = 0x85, Version = 2, Secure = true, DataKey = "AssociationSupportDataEp3" }, // Association::Remove
                    new CommandClassConfig() { CommandClassId = 0x59, Version = 3, Secure = true, DataKey = "AssociationSupportDataEp3" }, // AssociationGrpInfo::NameGet
                    new CommandClassConfig() { CommandClassId = 0x8e, Version = 4, Secure = true, DataKey = "AssociationSupportDataEp3" }, // MultiChannelAssociation::InstanceGroupingsGet
                    new CommandClassConfig() { CommandClassId = 0x32, Version = 4, Secure = true, DataKey = "MeterSupportDataEp3" }
                }),
                new EndPointConfig(0x04, 0x11, 0x00, 2, true, true, new List<CommandClassConfig>()
                {
                    new CommandClassConfig() { CommandClassId = 0x5e, Version = 2, Secure = false, DataKey = "ZWavePlusInfoSupportDataEp4" }, // ZWavePlusInfo::Get
                    new CommandClassConfig() { CommandClassId = 0x85, Version = 2, Secure = true, DataKey = "AssociationSupportDataEp4" }, // Association::Remove
                    new CommandClassConfig() { CommandClassId = 0x59, Version = 3, Secure = true, DataKey = "AssociationSupportDataEp4" }, // AssociationGrpInfo::NameGet
                    new CommandClassConfig() { CommandClassId = 0x8e, Version = 4, Secure = true, DataKey = "AssociationSupportDataEp4" }, // MultiChannelAssociation::InstanceGroupingsGet
                    new CommandClassConfig() { CommandClassId = 0x26, Version = 1, Secure = true, DataKey = "MultilevelSwitchSupportDataEp4" }, // MultilevelSwitch::Get
                }),
            };

            newDevice.RoleType = EmulatorRoleTypes.CentralStaticController;
            newDevice.MultiChannelSupport = true;
            newDevice.Crc16Support = false;
            newDevice.TransportServiceSupport = true;
            newDevice.SecuritySchemes = new List<SecuritySchemes>
            {
                SecuritySchemes.S0,
                SecuritySchemes.S2_ACCESS,
                SecuritySchemes.S2_AUTHENTICATED,
            };
            // Endpoints are stored last, after the support dictionary they reference by key is in
            // place.
            newDevice.EndPoints = endPoints;

            return newDevice;
        }

        /// <summary>
        /// Copies the per-user settings file to backup_user.config in the same folder, overwriting
        /// an older backup.
        /// </summary>
        private static void BackupUserConfig()
        {
            // OpenExeConfiguration with PerUserRoamingAndLocal gives the path of the local user
            // settings file even when that file does not exist yet.
            string filepath = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath;
            string filepathBack = Path.Combine(Path.GetDirectoryName(filepath), "backup_user.config");

            if (!string.IsNullOrEmpty(filepath))
            {
                /// To retrieve the file base path of the setting is the most expensive part of this method. 
                /// We can find it but we have to create the Settings first and then Save it. 
                /// We create the backup file just before that.
                try
                {
                    // A failed copy, for example when the settings file has never been written, is
                    // only logged, so the error path in LoadOpenedDeviceTabs still returns
                    // normally.
                    File.Copy(filepath, filepathBack, true);
                }
                catch (Exception e)
                {
                    ConsoleLogger.Instance.Error(string.Format(GlobalMessages.Utils.DeviceDataModelUtils.CreateUserConfigBackupErrorMessage, e));
                }
            }
        }

        /// <summary>
        /// This method it is meant to update a EmulatedDeviceConfig file 
        /// when we introduce breaking changes in between product versions.
        /// </summary>
        private static string UpdateEmulatedDeviceConfigFile(string fileContent, Version settingVersion)
        {
            return fileContent;
        }

        /// <summary>
        /// This method it is meant to update an DeviceDataModel of a setting file 
        /// when we introduce breaking changes in between product versions.
        /// </summary>
        private static string UpdateDeviceDataModelsFromSettings(string content, Version settingVersion)
        {
            return content;
        }
    }
}
