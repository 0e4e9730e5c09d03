/*
 * Manages the firmware targets stored in a FirmwareUpdateMdSupportData and drives one TargetConfig
 * editor from the selection in ConfiguredTargetFirmwareList. UpdateFirmwareTargetDisplay rebuilds
 * the list from FirmwareTargets and registers TargetFirmwareSelected as its selection handler.
 * That handler checks the editor's pending edits and then loads a new target, a placeholder or an
 * existing target into it. The editor reports back through AddFirmwareTarget, UpdateFirmwareTarget
 * and RemoveFirmwareTarget. Each of these changes FirmwareTargets and then rebuilds the list.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using EmulatorFrontendWpf.Utils;
using EmulatorFrontendWpf.Utils.ControlUtils;

using static EmulatorFrontendWpf.Utils.ControlUtils.NestedControlUtils;

using ZWave.CommandClasses;
using Zats.Services;


namespace EmulatorFrontendWpf.Controls.CommandParameters.FirmwareUpdateMd
{
    public partial class FirmwareUpdateMdConfig : NestedControlBase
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
        public FirmwareUpdateMdSupportData ConfiguredSupportData
        {
            get => ((FirmwareUpdateMdSupportData)SupportDataInstance);
            set
            {
                SupportDataInstance = value;
                // Replacing the support data rebuilds the list with events on and asks for the
                // first target to be selected. FirstOrDefault yields null when there are no
                // targets.
                UpdateFirmwareTargetDisplay(false, selectedTargetFirmware: ConfiguredSupportData.FirmwareTargets.FirstOrDefault());
                RefreshBindings();
            }
        }
        /// <summary>
        /// The null-safe property pattern makes this false when TargetConfig is missing. It is also
        /// false while a new target is being created, so only one unsaved new target can exist at a
        /// time.
        /// </summary>
        public override bool AddChildButtonEnabled => AddChildEnabled && TargetConfig is { AddMode: false };

        #region Initialization
        public FirmwareUpdateMdConfig(FirmwareUpdateMdSupportData configuredFirmwareUpdateMdSupportData, EmulatorFrontendWpf.Models.CommandClassModel commandClassModel, ControlMode mode = ControlMode.Configure)
        {
            CommandClassModel = commandClassModel;
            Mode = mode;
            InitializeComponent();
            
            // The list and editor are registered as the child pair, and the parent link is set,
            // before the support data is assigned, because that assignment immediately rebuilds
            // and selects.
            ChildControls.Add(new NestedChildDefinition(typeof(FirmwareTarget), ConfiguredTargetFirmwareList, TargetConfig));
            SetAsParent();
            Tag = "Firmware Targets";
            ConfiguredSupportData = configuredFirmwareUpdateMdSupportData;
        }
        #endregion

        public void RemoveFirmwareTarget(FirmwareTarget firmwareTarget)
        {
            // Unlike plain removal, this uses RemoveItemAdjustIds on the targets. Afterwards the
            // list is rebuilt with events on and no selection requested.
            RemoveItemAdjustIds(ConfiguredSupportData.FirmwareTargets, firmwareTarget);
            UpdateFirmwareTargetDisplay();
        }

        public void AddFirmwareTarget(FirmwareTarget configuredFirmwareTarget, bool switchToInstance)
        {
            ConfiguredSupportData.FirmwareTargets.Add(configuredFirmwareTarget);
            // switchToInstance decides the rebuild. If it is true, events run and the added target
            // becomes the requested selection. If it is false, noEvents is true and nothing is
            // requested.
            UpdateFirmwareTargetDisplay(!switchToInstance, switchToInstance ? configuredFirmwareTarget : null);
        }

        public void UpdateFirmwareTarget()
        {
            // Applied edits change the configured object in place, so only a silent rebuild of the
            // list is needed. No selection is requested.
            UpdateFirmwareTargetDisplay(true);
        }

        public void ChildAdd_Click(object sender, RoutedEventArgs e)
        {
            // Selecting the creator entry is what starts a new target; the creator branch of
            // TargetFirmwareSelected then initializes the editor.
            ConfiguredTargetFirmwareList.SelectedItem = GetInstanceCreator<FirmwareTargetDisplay>(ConfiguredTargetFirmwareList);
        }

        void TargetFirmwareSelected(object sender, EventArgs e)
        {

            // Only FirmwareTargetDisplay items are handled, so a null or foreign selection does
            // nothing.
            if (ConfiguredTargetFirmwareList.SelectedItem is FirmwareTargetDisplay selected)
            {
                // check if currently loaded display object has been changed and needs to be revalidated. If there are issues, communicate with the user
                if
                (
                    GetLoadedDisplay<FirmwareTargetDisplay>(TargetConfig, ConfiguredTargetFirmwareList) is FirmwareTargetDisplay loadedDisplay &&
                    selected != loadedDisplay &&
                    !TargetConfig.InputValidationRecursive()
                )
                {
                    Notify("Please fix any validation errors in child instances before switching instances!");
                    // Returns the selection to the entry the editor still holds, so a switch is
                    // refused until its validation passes.
                    ConfiguredTargetFirmwareList.SelectedItem = loadedDisplay;
                    return;
                }

                if (selected.IsCreator)
                {
                    // Ids continue after the highest existing NestedId. Targets with ids 2 and 3
                    // give 4, and no targets gives 1.
                    var newId = (ConfiguredSupportData.FirmwareTargets.Any() ? ConfiguredSupportData.FirmwareTargets.Max(x => x.NestedId) + 1 : 1);
                    TargetConfig.InitializeNewFirmwareTarget(newId);
                }
                else if (selected.IsPlaceholder)
                {
                    TargetConfig.SetAsPlaceholder();
                }
                else
                {
                    // Existing targets are loaded from the display's TargetObject.
                    TargetConfig.SetFirmwareTarget(selected.TargetObject);
                }

                // Runs for all three branches, so bindings that depend on TargetConfig.AddMode
                // pick up the mode just set.
                RefreshBindings();
            }
        }

        private void UpdateFirmwareTargetDisplay(
            bool noEvents = false,
            FirmwareTarget? selectedTargetFirmware = null
        )
        {
            UpdateDisplays<FirmwareTargetDisplay, FirmwareTarget>(
                ConfiguredTargetFirmwareList,
                ConfiguredSupportData.FirmwareTargets,
                AddChildEnabled,
                TargetFirmwareSelected,
                noEvents,
                selectedSourceInstance: selectedTargetFirmware
            );
        }
        private void Panel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            base.Panel_SizeChanged(sender, e);
        }
    }
}
