/*
 * Holds one emulated device's editable state: its name, COM port, RF region, connection flags, the
 * EmulatedDeviceConfig sent to the backend and one EndPointViewModel per endpoint config. Command
 * class edits arrive through the view models or from the backend via UpdateCommandClassData. The
 * methods then push versions, selection and support data back into EmulatedDeviceConfig, whose
 * CommandClassSupportData is shared state keyed by each command class config's DataKey.
 * UpdateCommandClassDictionary is the single place where that shared data is written or removed.
 * The endpoint config lists and the view model list are kept in step by endpoint id through
 * UpdateEndPointViewModels.
 */
using EmulatorFrontendWpf.Enums;
using EmulatorFrontendWpf.Manager;
using EmulatorFrontendWpf.Utils;
using EmulatorFrontendWpf.ViewModels;
using JsonRPC.Shared.Classes;
using JsonRPC.Shared.Models.EmulatedDevice;
using Newtonsoft.Json;
using System.Collections.Generic;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Zats.Services;

namespace EmulatorFrontendWpf.Models
{
    [Serializable]
    public class DeviceDataModel : DeviceDataModelVersioning, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Command class id checked by IsAntiTheftCommandClassRequired;
        /// UpdateCommandClassDictionary keeps this class's support data when the class is
        /// deselected.
        /// </summary>
        private const byte AntiTheftUnlockCommandClassId = 0x7E;

        [JsonIgnore]
        public static Version CurrentObjectTypeVersion = new(0, 8, 0, 0);
        private string name;
        [Required]
        public string Name
        {
            get { return name; }
            set { name = value; OnPropertyChanged(); }
        }
        [JsonIgnore]
        public bool ConfigurationMode => !Connected;
        private string comPort;
        [Required]
        public string ComPort
        {
            get { return comPort; }
            set { comPort = value; }
        }
        public string RfRegion { get; set; }
        private bool connected;
        [JsonIgnore]
        public bool Connected
        {
            get { return connected; }
            // ConfigurationMode is derived from Connected, so its change is raised here as well,
            // letting bound controls re-evaluate.
            set { connected = value; OnPropertyChanged(); OnPropertyChanged("ConfigurationMode"); }
        }
        private bool connecting;
        [JsonIgnore]
        public bool Connecting
        {
            get { return connecting; }
            set { connecting = value; OnPropertyChanged("ConfigurationMode"); }
        }
        private EmulatedDeviceConfig emulatedDeviceConfig;
        [Required]
        public EmulatedDeviceConfig EmulatedDeviceConfig
        {
            get { return emulatedDeviceConfig; }
            set { emulatedDeviceConfig = value; OnPropertyChanged(); }
        }

        private List<EndPointViewModel> endPoints = new List<EndPointViewModel>();
        [Required]
        public List<EndPointViewModel> EndPoints
        {
            get { return endPoints; }
            set { endPoints = value; OnPropertyChanged(); }
        }
        public DeviceTemplateType DeviceTemplateType { get; set; }
        [Required]
        public SecurityVersions SecurityVersions { get; set; }

        /// <summary>
        /// Static initializers run on first use of the type, so Application.Current and these
        /// resources must exist by then; FindResource throws if a key is not found.
        /// </summary>
        [JsonIgnore]
        public static readonly ImageSource DefaultTemplateImage = (ImageSource)Application.Current.FindResource("fa_lock_small_solidDrawingImage");
        [JsonIgnore]
        public static readonly ImageSource UserTemplateImage = (ImageSource)Application.Current.FindResource("fa_user_small_solidDrawingImage");
        [JsonIgnore]
        public static readonly ImageSource ConnectedImage = (ImageSource)Application.Current.FindResource("fa_link_medium_solidDrawingImage");
        [JsonIgnore]
        public static readonly ImageSource DisconnectedImage = (ImageSource)Application.Current.FindResource("fa_link_slash_medium_solidDrawingImage");
        [JsonIgnore]
        private DeviceDataManager manager;
        [JsonIgnore]
        public DeviceDataManager Manager
        {
            get
            {
                // Created on first access and never serialized.
                if (manager == null)
                    manager = new DeviceDataManager();
                return manager;
            }
        }
        private NetworkIds networkIds;
        public NetworkIds NodeIds
        {
            get
            {
                return networkIds;
            }
            set
            {
                networkIds = value;
                OnPropertyChanged();
            }
        }

        public ImageSource ConnectionStateImage
        {
            get
            {
                // Has no change notification of its own and is re-read by bindings only when they
                // refresh.
                if (!Connected)
                    return DisconnectedImage;
                return ConnectedImage;
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public DeviceDataModel() : base()
        {
            ObjectTypeVersion = CurrentObjectTypeVersion;
        }
        public DeviceDataModel(string name, DeviceTemplateType type, EmulatedDeviceConfig deviceConfig) : this()
        {
            Name = name;
            DeviceTemplateType = type;
            EmulatedDeviceConfig = deviceConfig;
            // Builds one view model per endpoint already present in the supplied config.
            UpdateEndPointViewModels();
        }

        [JsonIgnore]
        public EndPointViewModel Root => EndPoints.FirstOrDefault(ep => ep.IsRootDevice);

        #region [Methods]
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Applies support data pushed from the backend. It locates the stored entries of the same
        /// runtime type, then the first command class config on the given endpoint whose DataKey is
        /// among them, skipping Association. That config's model receives the data, which is
        /// written back to the dictionary.
        /// </summary>
        public void UpdateCommandClassData(byte endPointId, CommandClassSupportData updatedSupportData)
        {
            // Find the matching keys in CommandClassSupportData
            var matchingKeys = EmulatedDeviceConfig.CommandClassSupportData
                .Where(x => x.Value.GetType() == updatedSupportData.GetType())
                .Select(x => x.Key);

            var endPointConfig = EmulatedDeviceConfig.EndPoints.FirstOrDefault(x => x.EndPointId == endPointId);

            // Update the CommandClassSupportData for the first matching key
            if (endPointConfig != null && matchingKeys.Count() > 0)
            {
                var matchCommandClassConfig = endPointConfig.CommandClassConfigs.FirstOrDefault(x => matchingKeys.Contains(x.DataKey) && x.CommandClassId != (byte)ClassId.Association);
                if (matchCommandClassConfig != null)
                {
                    var ccSupportData = EmulatedDeviceConfig.CommandClassSupportData[matchCommandClassConfig.DataKey];

                    var foundViewModel = EndPoints.Find(ep => ep.EndPointConfig.EndPointId == endPointId);
                    if (foundViewModel != null)
                    {
                        CommandClassModel ccModel = null;
                        // On the root endpoint, a model mapped to root from another endpoint owns
                        // the data, so it takes precedence over the root's own model.
                        if (foundViewModel.IsRootDevice)
                            ccModel = IsCommandClassMappedToRoot(matchCommandClassConfig.CommandClassId);

                        if (ccModel == null)
                            ccModel = foundViewModel.GetCommandClassModel(matchCommandClassConfig.CommandClassId);
                        foundViewModel.SetSupportData(ccModel, updatedSupportData);
                        UpdateCommandClassDictionary(ccModel);
                        if (EmulatorFrontendManager.Instance.EditCommandClassWindow != null)
                        {
                            EmulatorFrontendManager.Instance.EditCommandClassWindow.Dispatcher.Invoke(() =>
                            {
                                // The window is refreshed on its own UI thread, using the endpoint
                                // that owns the model, which differs from endPointId when a mapped
                                // model was chosen.
                                EmulatorFrontendManager.Instance.EditCommandClassWindow.UpdateCommandClassSupportDataFromBackend(ccModel.Parent.EndPointConfig.EndPointId);
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps CommandClassSupportData in step with selection. A selected command class writes
        /// its data under its key. A deselected one removes it, except Association, AntiTheftUnlock and
        /// command classes that require Association, which keep their data.
        /// </summary>
        public void UpdateCommandClassDictionary(CommandClassModel commandClassModel)
        {
            // Models without a DataKey have nothing in the dictionary to sync.
            if (commandClassModel.CommandClassConfig.DataKey == null)
                return;

            if (commandClassModel.CommandClassId == (byte)ClassId.Association)
                return;

            if (commandClassModel.Selected)
            {
                // Overwrites an existing entry or adds a new one, so a key already present is
                // replaced, not added again.
                if (EmulatedDeviceConfig.CommandClassSupportData.ContainsKey(commandClassModel.CommandClassConfig.DataKey))
                {
                    EmulatedDeviceConfig.CommandClassSupportData[commandClassModel.CommandClassConfig.DataKey] = commandClassModel.CommandClassSupportData;
                }
                else
                {
                    EmulatedDeviceConfig.CommandClassSupportData.Add(commandClassModel.CommandClassConfig.DataKey, commandClassModel.CommandClassSupportData);
                }
            }
            else
            {
                if (!EmulatorFrontendManager.Instance.CommandClassesRequiringAssociationCC.Contains(commandClassModel.CommandClassId)
                    && commandClassModel.CommandClassId != AntiTheftUnlockCommandClassId)
                {
                    EmulatedDeviceConfig.CommandClassSupportData.Remove(commandClassModel.CommandClassConfig.DataKey);
                }
            }
        }
        public bool IsCommandClassUsed(byte commandClassId)
        {
            // True as soon as any endpoint reports the class; false for an empty endpoint list.
            foreach (EndPointViewModel endPointVM in EndPoints)
            {
                if (endPointVM.IsCommandClassUsed(commandClassId))
                    return true;
            }
            return false;
        }

        public bool IsCommandClassSelectedOnRoot(byte commandClassId)
        {
            var rootEndPointVM = EndPoints.FirstOrDefault(ep => ep.IsRootDevice);

            if (rootEndPointVM != null)
            {
                return rootEndPointVM.IsCommandClassUsed(commandClassId);
            }

            return false;
        }

        public CommandClassModel IsCommandClassMappedToRoot(byte commandClassId)
        {
            // Searches every endpoint, not only the root, and returns the first model with
            // MapToRoot set, or null.
            return GetCommandClassModelsFromAllEndPoints(commandClassId).FirstOrDefault(cc => cc.MapToRoot);
        }

        /// <summary>
        /// Writes the version into each endpoint's model, into that model's config and into the
        /// matching entry of the endpoint's config list, so all three copies agree.
        /// </summary>
        public void SetCommandClassVersions(byte commandClassId, byte version)
        {
            foreach (CommandClassModel ccModel in GetCommandClassModelsFromAllEndPoints(commandClassId))
            {
                ccModel.Version = version;
                ccModel.CommandClassConfig.Version = version;

                var endPointViewModel = ccModel.Parent;

                if(endPointViewModel != null)
                {
                    var commandClassConfig = endPointViewModel.EndPointConfig.CommandClassConfigs.Find(ccc => ccc.CommandClassId == commandClassId);

                    if (commandClassConfig != null)
                        commandClassConfig.Version = version;
                }
            }
        }

        /// <summary>
        /// Applies a global choice for one command class across all endpoints: only the root
        /// endpoint's model becomes selected when isSelected is true, and every other model with a
        /// parent is deselected.
        /// </summary>
        public void SetCommandClass(byte ccId, byte version, bool isSelected)
        {
            foreach (CommandClassModel ccModel in GetCommandClassModelsFromAllEndPoints(ccId))
            {
                ccModel.Version = version;
                ccModel.CommandClassConfig.Version = version;
                // The data key is refreshed before the dictionary sync below, which writes or
                // removes by that key.
                ccModel.SetSupportDataKey();
                var endPointViewModel = ccModel.Parent;

                if (endPointViewModel != null)
                {
                    if (isSelected && endPointViewModel.IsRootDevice)
                        ccModel.Selected = true;
                    else
                    {
                        ccModel.Selected = false;

                        if (version == 0)
                        {
                            // With version 0, a deselected model gets a clone of the global
                            // template's support data, so it does not share that instance with the
                            // template.
                            CommandClassModel templateModel = EmulatorFrontendManager.Instance.CommandClasses.Find(cc => cc.CommandClassId == ccId);
                            if (templateModel != null)
                                ccModel.CommandClassSupportData = ObjectCopier.Clone(templateModel.CommandClassSupportData);
                        }
                    }
                }

                // Runs for every model, including those without a parent, whose Selected flag was
                // left unchanged.
                UpdateCommandClassDictionary(ccModel);
            }
        }

        public CommandClassModel GetCommandClassModelFromRoot(byte ccId)
        {
            foreach (CommandClassModel ccModel in GetCommandClassModelsFromAllEndPoints(ccId))
            {
                // Uses the model's IsOnRoot flag rather than the endpoint's IsRootDevice.
                if (ccModel.IsOnRoot)
                    return ccModel;
            }
            return null;
        }

        public List<CommandClassModel> GetCommandClassModelsFromAllEndPoints(byte ccId)
        {
            List<CommandClassModel> ccModels = new();
            // Collects at most one model per endpoint, in endpoint list order; endpoints lacking
            // the class are skipped, so the list can be empty.
            foreach (EndPointViewModel endPointVM in EndPoints)
            {
                CommandClassModel ccModel = endPointVM.GetCommandClassModel(ccId);
                if (ccModel != null)
                    ccModels.Add(ccModel);
            }
            return ccModels;
        }

        public void AddOrUpdateEndPoint(EndPointConfig endPoint)
        {
            // Endpoints are matched by EndPointId only.
            var existingEndPointConfig = EmulatedDeviceConfig.EndPoints.FirstOrDefault(ep => ep.EndPointId == endPoint.EndPointId);

            if(existingEndPointConfig != null)
            {
                // For a known id only the device classes and supervision flag are copied; command
                // class configs of the existing entry are untouched.
                existingEndPointConfig.GenericDeviceClass = endPoint.GenericDeviceClass;
                existingEndPointConfig.SpecificDeviceClass = endPoint.SpecificDeviceClass;
                existingEndPointConfig.SupervisionSupport = endPoint.SupervisionSupport;
            }
            else {
                // Adding any endpoint turns on multi-channel support in the config.
                EmulatedDeviceConfig.MultiChannelSupport = true;
                EmulatedDeviceConfig.EndPoints.Add(endPoint);
            }
            UpdateEndPointViewModels();
        }
        public void UpdateEndPointViewModels()
        {
            // Copies the same three fields into matching view models and creates view models for
            // new ids; view models whose id has no config entry are left in the list.
            foreach (var deviceEndPoint in EmulatedDeviceConfig.EndPoints)
            {
                var foundEp = EndPoints.FirstOrDefault(ep => ep.EndPointConfig.EndPointId == deviceEndPoint.EndPointId);

                if (foundEp != null)
                {
                    foundEp.EndPointConfig.GenericDeviceClass = deviceEndPoint.GenericDeviceClass;
                    foundEp.EndPointConfig.SpecificDeviceClass = deviceEndPoint.SpecificDeviceClass;
                    foundEp.EndPointConfig.SupervisionSupport = deviceEndPoint.SupervisionSupport;
                }
                else
                {
                    var newEndPointViewModel = new EndPointViewModel(deviceEndPoint, this);
                    // The new endpoint's command class view models are filled in before it joins
                    // EndPoints.
                    DeviceDataModelUtils.SetCommandClassViewModels(newEndPointViewModel);
                    EndPoints.Add(newEndPointViewModel);
                }
            }
        }

        public byte GetNewEndPointId()
        {
            // One above the highest id in use, e.g. ids 0, 1 and 3 give 4; gaps are not reused,
            // and an empty list gives 0.
            if (EndPoints.Any())
                return (byte)(EndPoints.Max(ep => ep.EndPointConfig.EndPointId) + 1);
            else return 0;
        }

        /// <summary>
        /// Clears MapToRoot on the same command class in every other endpoint, so only the given
        /// endpoint can keep the mapping.
        /// </summary>
        public void SetRootMapping(EndPointViewModel endPointViewModel, CommandClassModel commandClassModel)
        {
            foreach (EndPointViewModel endPoint in EndPoints)
            {
                if (endPoint == endPointViewModel) // skip selected model
                    continue;

                var cc = endPoint.GetCommandClassModel(commandClassModel.CommandClassId);

                if (cc != null)
                {
                    cc.MapToRoot = false;
                }
            }
        }

        /// <summary>
        /// Mirrors an endpoint's root mapping into the root's configs. Root endpoints and
        /// Association are ignored.
        /// </summary>
        public void SetRootMappingToConfig(CommandClassModel commandClassModel)
        {
            if (commandClassModel.Parent.IsRootDevice)
                return;

            var rootCC = Root.GetCommandClassModel(commandClassModel.CommandClassId);

            if (commandClassModel.CommandClassId == (byte)ClassId.Association)
                return;

            if (commandClassModel.MapToRoot)
            {
                // Mapping on: the root's own support data entry is dropped and the root model
                // takes a clone of the endpoint's config, so it points at the endpoint's DataKey.
                EmulatedDeviceConfig.CommandClassSupportData.Remove(CCSupportUtils.GetCommandClassSupportDataKey(rootCC));
                rootCC.CommandClassConfig = ObjectCopier.Clone(commandClassModel.CommandClassConfig);
                // The root's config for this class is replaced by a clone, both in the view
                // model's endpoint config and in the device config's endpoint 0, so the two lists
                // match.
                var ccConfigFromRoot = Root.EndPointConfig.CommandClassConfigs.Find(ccc => ccc.CommandClassId == commandClassModel.CommandClassId);
                if (ccConfigFromRoot != null)
                    Root.EndPointConfig.CommandClassConfigs.Remove(ccConfigFromRoot);
                Root.EndPointConfig.CommandClassConfigs.Add(ObjectCopier.Clone(commandClassModel.CommandClassConfig));
                var rootEp = EmulatedDeviceConfig.EndPoints.Find(ep => ep.EndPointId == 0);
                if (rootEp != null)
                {
                    var ccConfig = rootEp.CommandClassConfigs.Find(ccc => ccc.CommandClassId == commandClassModel.CommandClassId);

                    if (ccConfig != null)
                    {
                        rootEp.CommandClassConfigs.Remove(ccConfig);
                    }
                    rootEp.CommandClassConfigs.Add(ObjectCopier.Clone(commandClassModel.CommandClassConfig));
                }
            }
            else
            {
                // Mapping off: the root is restored only when it has this class and no endpoint
                // still maps it.
                if (rootCC != null && IsCommandClassMappedToRoot(commandClassModel.CommandClassId) == null)
                {
                    // Re-derives the root model's own key in place of the endpoint key it had
                    // taken over.
                    rootCC.CommandClassConfig.DataKey = CCSupportUtils.GetCommandClassSupportDataKey(rootCC);
                    if (rootCC.Selected)
                    {
                        // Re-adds the root's data only when missing, so existing data under that
                        // key is kept.
                        if (!EmulatedDeviceConfig.CommandClassSupportData.ContainsKey(rootCC.CommandClassConfig.DataKey))
                        {
                            EmulatedDeviceConfig.CommandClassSupportData.Add(rootCC.CommandClassConfig.DataKey, rootCC.CommandClassSupportData);
                        }

                        var ccConfigFromRoot = Root.EndPointConfig.CommandClassConfigs.Find(ccc => ccc.CommandClassId == commandClassModel.CommandClassId);
                        if (ccConfigFromRoot != null)
                            ccConfigFromRoot.DataKey = rootCC.CommandClassConfig.DataKey;

                        var AssociationCcConfigFromRoot = Root.EndPointConfig.CommandClassConfigs.Find(ccc => ccc.CommandClassId == (byte)ClassId.Association);
                        // If the root's Association config still pointed at the endpoint's key,
                        // the key is cleared to an empty string.
                        if (AssociationCcConfigFromRoot != null && AssociationCcConfigFromRoot.DataKey == commandClassModel.CommandClassConfig.DataKey)
                            AssociationCcConfigFromRoot.DataKey = "";
                    }
                }
            }
        }

        public bool IsAssociationCommandClassRequired()
        {
            // True when any class in the shared requiring-Association list is used on any
            // endpoint.
            foreach (byte ccId in EmulatorFrontendManager.Instance.CommandClassesRequiringAssociationCC)
            {
                if (IsCommandClassUsed(ccId))
                    return true;
            }
            return false;
        }

        public bool IsMultiChannelCommandClassRequired()
        {
            // A root endpoint alone does not need multi-channel; a second endpoint does.
            return EndPoints.Count() > 1;
        }

        public bool IsAntiTheftCommandClassRequired()
        {
            return IsCommandClassUsed(AntiTheftUnlockCommandClassId);
        }

        public void SetEndPointIds()
        {
            // Renumbers endpoints to their list positions, e.g. ids 0, 2, 5 become 0, 1, 2, but
            // only when more than one endpoint exists.
            if (EndPoints.Count() > 1)
            {
                for (byte i = 0; i < EndPoints.Count(); i++)
                {
                    var endPointViewModel = EndPoints[i];
                    if (endPointViewModel.EndPointConfig.EndPointId != i)
                    {
                        endPointViewModel.EndPointConfig.EndPointId = i;
                        // Only endpoints whose id changed reset their command class config data;
                        // an endpoint already at its position keeps its data.
                        endPointViewModel.ResetCommandClassConfigDatas();
                    }
                }
            }
        }
        #endregion
    }
}
