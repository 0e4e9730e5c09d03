using System.Collections.Generic;
using System.Linq;
using EmulatorFrontendWpf.Manager;
using EmulatorFrontendWpf.Models;
using EmulatorFrontendWpf.Utils;
using JsonRPC.Shared.Models.EmulatedDevice;
using Newtonsoft.Json;
using Zats.Services;

namespace EmulatorFrontendWpf.ViewModels
{
    /// <summary>
    /// One end point of a device model: its configuration and one CommandClassModel for every
    /// command class the emulator supports, selected or not.
    /// </summary>
    public class EndPointViewModel
    {
        public EndPointConfig EndPointConfig { get; set; }

        [JsonIgnore]
        public DeviceDataModel Parent { get; set; }

        /// <summary>
        /// Built from the configuration (DeviceDataModelUtils.SetCommandClassViewModels), so it is
        /// not saved with the open tabs.
        /// </summary>
        [JsonIgnore]
        public List<CommandClassModel> SupportedCommandClasses { get; set; } = new List<CommandClassModel>();

        public bool IsRootDevice => EndPointConfig != null && EndPointConfig.EndPointId == 0;

        public string Name => IsRootDevice ? "Root Device" : "End Point " + EndPointConfig?.EndPointId;

        /// <summary>
        /// The end point part of the support data keys ("Root", "Ep1", ...).
        /// </summary>
        public string CCConfigEPString => IsRootDevice ? "Root" : "Ep" + EndPointConfig?.EndPointId;

        public EndPointViewModel()
        {
        }

        public EndPointViewModel(EndPointConfig endPointConfig, DeviceDataModel parent)
        {
            EndPointConfig = endPointConfig;
            Parent = parent;
        }

        public CommandClassModel GetCommandClassModel(byte commandClassId)
        {
            return SupportedCommandClasses.Find(cc => cc.CommandClassId == commandClassId);
        }

        public bool IsCommandClassUsed(byte commandClassId)
        {
            return SupportedCommandClasses.Any(cc => cc.CommandClassId == commandClassId && cc.Selected);
        }

        public void AddCommandClass(CommandClassModel commandClassModel)
        {
            commandClassModel.Parent = this;
            SupportedCommandClasses.Add(commandClassModel);
        }

        /// <summary>
        /// Deselects the command class; the selection handler removes its configuration.
        /// </summary>
        public void RemoveCommandClass(byte commandClassId)
        {
            CommandClassModel commandClassModel = GetCommandClassModel(commandClassId);
            if (commandClassModel != null)
            {
                commandClassModel.Selected = false;
            }
        }

        /// <summary>
        /// Puts an edited model in place of the one with its id, with its configuration entry, its
        /// support data and its root mapping in the device configuration.
        /// </summary>
        public void ReplaceCommandClassModel(CommandClassModel commandClassModel)
        {
            int index = SupportedCommandClasses.FindIndex(cc => cc.CommandClassId == commandClassModel.CommandClassId);
            if (index < 0)
            {
                return;
            }
            commandClassModel.Parent = this;
            commandClassModel.PropertyChanged -= EmulatorFrontendManager.Instance.Actions.DeviceViewActions.CommandClassSelectionChanged;
            commandClassModel.PropertyChanged += EmulatorFrontendManager.Instance.Actions.DeviceViewActions.CommandClassSelectionChanged;
            SupportedCommandClasses[index] = commandClassModel;

            List<CommandClassConfig> configs = EndPointConfig.CommandClassConfigs;
            int configIndex = configs?.FindIndex(ccc => ccc.CommandClassId == commandClassModel.CommandClassId) ?? -1;
            if (configIndex >= 0 && commandClassModel.CommandClassConfig != null)
            {
                configs[configIndex] = commandClassModel.CommandClassConfig;
            }
            Parent?.UpdateCommandClassDictionary(commandClassModel);
            // The edit window may have changed which end point maps the class to the root.
            Parent?.SetRootMappingToConfig(commandClassModel);
        }

        public void SetSupportData(CommandClassModel commandClassModel, CommandClassSupportData commandClassSupportData)
        {
            if (commandClassModel != null)
            {
                commandClassModel.CommandClassSupportData = commandClassSupportData;
            }
        }

        /// <summary>
        /// After the end point got a new id: every support data key of its command classes is
        /// renamed to the new id, in the models, the configuration and the device's data.
        /// </summary>
        public void ResetCommandClassConfigDatas()
        {
            Dictionary<string, string> renamed = new Dictionary<string, string>();
            IDictionary<string, CommandClassSupportData> supportData = Parent?.EmulatedDeviceConfig?.CommandClassSupportData;
            foreach (CommandClassModel commandClassModel in SupportedCommandClasses)
            {
                if (commandClassModel.CommandClassId == CommandClasses.Basic.CommandClass.Id
                    || commandClassModel.CommandClassConfig == null || commandClassModel.CommandClassSupportData == null)
                {
                    continue;
                }
                string oldKey = commandClassModel.CommandClassConfig.DataKey;
                string newKey = CCSupportUtils.GetCommandClassSupportDataKey(commandClassModel);
                if (!string.IsNullOrEmpty(oldKey) && oldKey != newKey)
                {
                    renamed[oldKey] = newKey;
                }
                commandClassModel.CommandClassConfig.DataKey = newKey;
            }
            foreach (KeyValuePair<string, string> key in renamed)
            {
                if (supportData != null && supportData.Remove(key.Key, out CommandClassSupportData data))
                {
                    supportData[key.Value] = data;
                }
            }
            foreach (CommandClassConfig config in EndPointConfig.CommandClassConfigs ?? new List<CommandClassConfig>())
            {
                if (config.DataKey != null && renamed.TryGetValue(config.DataKey, out string newKey))
                {
                    config.DataKey = newKey;
                }
            }
            foreach (CommandClassModel commandClassModel in SupportedCommandClasses)
            {
                if (commandClassModel.CommandClassConfig?.DataKey != null && renamed.TryGetValue(commandClassModel.CommandClassConfig.DataKey, out string newKey))
                {
                    commandClassModel.CommandClassConfig.DataKey = newKey;
                }
            }
        }
    }
}
