/*
 * Edits the firmware targets kept in VersionSupportData.FirmwareVersions through a list of entries
 * and one child editor, TargetConfig. The constructor registers TargetConfig as the child for
 * ConfiguredTargetsList and calls SetAsParent before assigning the support data, whose setter
 * builds the entries. Choosing an entry runs TargetSelected, which starts a new target, loads an
 * existing one or unloads the child. The public add, remove and update methods change the list and
 * rebuild its entries.
 */
using System;
using System.Linq;
using System.Windows;
using EmulatorFrontendWpf.Models;
using Zats.Services;
using static EmulatorFrontendWpf.Utils.ControlUtils.NestedControlUtils;

namespace EmulatorFrontendWpf.Controls.CommandParameters.Version
{
    /// <summary>
    /// Editor of the Version support data's firmware targets (firmware 1..n); each target is
    /// edited by a VersionTargetFirmwareVersionConfig.
    /// </summary>
    public partial class VersionConfig : NestedControlBase
    {
        private ControlMode _mode = ControlMode.Configure;

        public override ControlMode Mode { get => _mode; set { _mode = value; RefreshBindings(); } }
        public override CommandClassModel CommandClassModel { get; set; }

        public VersionSupportData ConfiguredSupportData
        {
            get => (VersionSupportData)SupportDataInstance;
            set
            {
                SupportDataInstance = value;
                // Makes sure the list exists, so adding and the Max over ids work for support data
                // without targets.
                ConfiguredSupportData.FirmwareVersions ??= new();
                // Selects the first target, or the placeholder when there are none; events stay on
                // so TargetSelected can load it.
                UpdateTargetDisplays(selectedTarget: ConfiguredSupportData.FirmwareVersions.FirstOrDefault());
                RefreshBindings();
            }
        }

        /// <summary>
        /// Only one new target is edited at a time.
        /// </summary>
        public override bool AddChildButtonEnabled => AddChildEnabled && TargetConfig != null && !TargetConfig.AddMode;

        public VersionConfig(VersionSupportData configuredVersion, CommandClassModel commandClassModel, ControlMode mode = ControlMode.Configure)
        {
            // Model and mode are set first because SetAsParent hands both to TargetConfig.
            CommandClassModel = commandClassModel;
            Mode = mode;

            InitializeComponent();

            // The list and TargetConfig come from the XAML, so this must follow
            // InitializeComponent.
            ChildControls.Add(new NestedChildDefinition(typeof(TargetFirmwareVersion), ConfiguredTargetsList, TargetConfig));
            SetAsParent();
            Tag = "Firmware Targets";

            ConfiguredSupportData = configuredVersion;
        }

        public void RemoveTargetFirmwareVersion(TargetFirmwareVersion target)
        {
            RemoveItemAdjustIds(ConfiguredSupportData.FirmwareVersions, target);
            // Rebuilt with events on and nothing to select, so the placeholder is chosen and
            // TargetConfig unloads.
            UpdateTargetDisplays();
        }

        public void AddTargetFirmwareVersion(TargetFirmwareVersion target, bool switchToInstance)
        {
            ConfiguredSupportData.FirmwareVersions.Add(target);
            // Without switching, the entries rebuild silently; the creator entry was selected
            // while adding, so nothing counted as shown and the placeholder is selected without
            // TargetConfig being told.
            UpdateTargetDisplays(!switchToInstance, switchToInstance ? target : null);
        }

        public void UpdateTargetFirmwareVersion()
        {
            // A silent rebuild keeps the shown target selected and refreshes the entry texts.
            UpdateTargetDisplays(true);
        }

        public void ChildAdd_Click(object sender, RoutedEventArgs e)
        {
            ConfiguredTargetsList.SelectedItem = GetInstanceCreator<TargetVersionDisplay>(ConfiguredTargetsList);
        }

        private void TargetSelected(object sender, EventArgs e)
        {
            if (ConfiguredTargetsList.SelectedItem is not TargetVersionDisplay selected)
            {
                return;
            }
            TargetVersionDisplay loaded = GetLoadedDisplay<TargetVersionDisplay>(TargetConfig, ConfiguredTargetsList);
            // Leaving a loaded target requires its inputs to validate; on failure the previous
            // entry is selected again.
            if (loaded != null && selected != loaded && !TargetConfig.InputValidationRecursive(true))
            {
                Notify("Please fix any validation errors in child instances before switching instances!");
                ConfiguredTargetsList.SelectedItem = loaded;
                return;
            }

            if (selected.IsCreator)
            {
                // The new id is one above the highest: ids 1, 2 and 4 give 5, and no targets give
                // 1.
                TargetConfig.InitializeNewTargetFirmwareVersion(ConfiguredSupportData.FirmwareVersions.Any() ? ConfiguredSupportData.FirmwareVersions.Max(x => x.NestedId) + 1 : 1);
            }
            else if (selected.IsPlaceholder)
            {
                TargetConfig.SetAsPlaceholder();
            }
            else
            {
                TargetConfig.SetTargetFirmwareVersion(selected.Target);
            }
            RefreshBindings();
        }

        private void UpdateTargetDisplays(bool noEvents = false, TargetFirmwareVersion selectedTarget = null)
        {
            UpdateDisplays<TargetVersionDisplay, TargetFirmwareVersion>(ConfiguredTargetsList, ConfiguredSupportData.FirmwareVersions, AddChildEnabled, TargetSelected, noEvents, selectedTarget);
        }

        private new void Panel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            base.Panel_SizeChanged(sender, e);
        }
    }

    public class TargetVersionDisplay : NestedDisplayBase
    {
        public TargetFirmwareVersion Target => (TargetFirmwareVersion)BaseItem;

        public override string DisplayName { get; set; } = "Firmware Target";
    }
}
