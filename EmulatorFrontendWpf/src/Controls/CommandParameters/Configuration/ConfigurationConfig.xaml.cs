/*
 * Keeps the configuration parameters in a ConfigurationSupportData and pairs their list with one
 * editor, ParameterConfig, which shows the selected list entry. UpdateParameterDisplays rebuilds
 * the list from ConfiguredSupportData.Params and hooks ParameterSelected to it. That handler loads
 * the editor with a new parameter, a placeholder or an existing one. AddParameter, UpdateParameter
 * and RemoveParameter are the public ways to change Params, and each rebuilds the list afterwards.
 * Params is the shared state, so ConfiguredSupportData must be assigned before any of them runs.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ZWave.CommandClasses;
using EmulatorFrontendWpf.Utils;
using EmulatorFrontendWpf.Utils.ControlUtils;
using Zats.Services;

using static EmulatorFrontendWpf.Utils.ControlUtils.NestedControlUtils;


namespace EmulatorFrontendWpf.Controls.CommandParameters.Configuration
{
    public partial class ConfigurationConfig : NestedControlBase
    {
        ControlMode _mode;
        public override ControlMode Mode
        {
            get => _mode;
            set
            {
                _mode = value;
                RefreshBindings();
            }
        }

        public override EmulatorFrontendWpf.Models.CommandClassModel CommandClassModel { get; set; }
        /// <summary>
        /// Assigning new support data rebuilds the list with selection events enabled and asks for
        /// the first parameter to be selected, which is null when Params is empty.
        /// </summary>
        public ConfigurationSupportData ConfiguredSupportData
        {
            get => ((ConfigurationSupportData)SupportDataInstance);
            set
            {
                SupportDataInstance = value;
                UpdateParameterDisplays(false, selectedParam: ConfiguredSupportData.Params.FirstOrDefault());
                RefreshBindings();
            }
        }
        /// <summary>
        /// False while ParameterConfig is null, because the property pattern fails on null, and
        /// false while the editor is in add mode, so no second new parameter can be started before
        /// the first is added or cancelled.
        /// </summary>
        public override bool AddChildButtonEnabled => AddChildEnabled && ParameterConfig is { AddMode: false };

        #region Initialization
        public ConfigurationConfig(ConfigurationSupportData configuredConfig, EmulatorFrontendWpf.Models.CommandClassModel commandClassModel, ControlMode mode = ControlMode.Configure)
        {
            CommandClassModel = commandClassModel;
            Mode = mode;
            InitializeComponent();
            
            // The child definition and SetAsParent run before ConfiguredSupportData is assigned,
            // so this wiring is in place when that setter rebuilds the list and picks the first
            // parameter.
            ChildControls.Add(new NestedChildDefinition(typeof(ConfigurationParam), ConfiguredParametersList, ParameterConfig));
            SetAsParent();
            Tag = "Configuration Parameters";
            ConfiguredSupportData = configuredConfig;
        }
        #endregion

        public void RemoveParameter(ConfigurationParam param)
        {
            RemoveItem(ConfiguredSupportData.Params, param);
            // Rebuilds the list with events enabled and without asking for any parameter to be
            // selected.
            UpdateParameterDisplays(selectedParam: null);
        }

        public void AddParameter(ConfigurationParam configuredParam, bool switchToInstance)
        {
            ConfiguredSupportData.Params.Add(configuredParam);
            // When switchToInstance is true, events stay enabled and the new parameter is
            // requested as the selection. When it is false, noEvents is true and no selection is
            // requested.
            UpdateParameterDisplays(!switchToInstance, switchToInstance ? configuredParam : null);
        }

        public void UpdateParameter()
        {
            // Rebuilds the list after an in-place edit with noEvents set and no selection
            // requested.
            UpdateParameterDisplays(true);
        }

        public void ChildAdd_Click(object sender, RoutedEventArgs e)
        {
            // No parameter is built here. The list's creator entry is selected instead, and the
            // creator branch of ParameterSelected sets up the new parameter.
            ConfiguredParametersList.SelectedItem = GetInstanceCreator<ParameterDisplay>(ConfiguredParametersList);
        }

        void ParameterSelected(object sender, EventArgs e)
        {

            // Selections that are not a ParameterDisplay are ignored, which includes null.
            if (ConfiguredParametersList.SelectedItem is ParameterDisplay selected)
            {
                // check if currently loaded display object has been changed and needs to be revalidated. If there are issues, communicate with the user
                if 
                (
                    GetLoadedDisplay<ParameterDisplay>(ParameterConfig, ConfiguredParametersList) is ParameterDisplay loadedDisplay && 
                    selected != loadedDisplay && 
                    !ParameterConfig.InputValidationRecursive()
                )
                {
                    Notify("Please fix any validation errors in child instances before switching instances!");
                    // Puts the selection back on the entry still loaded in the editor, so its
                    // unvalidated edits stay in view.
                    ConfiguredParametersList.SelectedItem = loadedDisplay;
                    return;
                }

                if (selected.IsCreator)
                {
                    // The new NestedId is one above the current maximum. For example, ids 1, 2 and
                    // 5 give 6, and an empty Params gives 1.
                    var newId = (ConfiguredSupportData.Params.Any() ? ConfiguredSupportData.Params.Max(x => x.NestedId) + 1 : 1);
                    // The editor receives the Number of every existing parameter together with the
                    // new id.
                    ParameterConfig.InitializeNewParameter(newId, ConfiguredSupportData.Params.Select(param => param.Number).ToList());
                }
                else if (selected.IsPlaceholder)
                {
                    ParameterConfig.SetAsPlaceholder();
                }
                else
                {
                    ParameterConfig.SetParameter(selected.Parameter, ConfiguredSupportData.Params.Select(param => param.Number).ToList());
                }

                // Refreshes after any branch, so buttons such as the add button see the editor's
                // new AddMode.
                RefreshBindings();
            }
        }

        private void UpdateParameterDisplays(
            bool noEvents = false,
            ConfigurationParam? selectedParam = null
        )
        {
            // ParameterSelected is passed in here as the selection handler for the rebuilt list,
            // and AddChildEnabled is passed along with it.
            UpdateDisplays<ParameterDisplay, ConfigurationParam>(
                ConfiguredParametersList,
                ConfiguredSupportData.Params,
                AddChildEnabled,
                ParameterSelected,
                noEvents,
                selectedSourceInstance: selectedParam
            );
        }

        private void Panel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            base.Panel_SizeChanged(sender, e);
        }
    }
}
