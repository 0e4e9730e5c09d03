/*
 * Builds the editor for one meter's support data: its meter type, its supported rate types and its
 * list of meter values. Each value appears as a ValueDisplay in ConfiguredValuesList, and the
 * selected one is edited in the ValueConfig child. That child calls back into AddValue,
 * RemoveValue and UpdateValue, and each rebuilds the list through UpdateValueDisplays. Each
 * configured value holds its own scale number, so GetAvailableScaleNames offers a new or edited
 * value only the scales the other values do not use. Changing the meter type clears every value,
 * and the command class version limits which rate types can be picked.
 */
using EmulatorFrontendWpf.Models;
using EmulatorFrontendWpf.Utils;
using EmulatorFrontendWpf.Utils.ControlUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Zats.Services;

namespace EmulatorFrontendWpf.Controls.CommandParameters.Meter
{
    /// <summary>
    /// Interaction logic for MeterConfig.xaml
    /// </summary>
    public partial class MeterConfig : NestedControlBase
    {
        private NestedControlUtils.ControlMode _mode;
        /// <summary>
        /// The setter refreshes bindings because EditEnabled is derived from Mode.
        /// </summary>
        public override NestedControlUtils.ControlMode Mode 
        { 
            get => _mode;
            set 
            {
                _mode = value;
                RefreshBindings();
            }
        }
        public override CommandClassModel CommandClassModel { get; set; }
        /// <summary>
        /// Assigning new support data rebuilds the value list and selects its first value, or
        /// nothing if MeterValues is empty, before refreshing bindings.
        /// </summary>
        public MeterSupportData ConfiguredSupportData
        {
            get => (MeterSupportData)SupportDataInstance;
            set
            {
                SupportDataInstance = value;
                UpdateValueDisplays(selectedValue: ConfiguredSupportData.MeterValues.FirstOrDefault());
                RefreshBindings();
            }
        }
        /// <summary>
        /// Versions below 4 cannot offer Both, so it is filtered out; version 1 is further forced
        /// to Import in the constructor.
        /// </summary>
        public IEnumerable<RateTypeNames> RateTypes
        {
            get
            {
                var types = Enum.GetValues(typeof(RateTypeNames)).Cast<RateTypeNames>();
                if (CommandClassModel.Version < 4)
                {
                    types = types.Where(r => r != RateTypeNames.Both).ToList();
                }
                return types;
            }
        }
        public static IEnumerable<MeterTypeNames> MeterTypes => Enum.GetValues(typeof(MeterTypeNames)).Cast<MeterTypeNames>();
        public Visibility V2Plus => CommandClassModel.Version >= 2 ? Visibility.Visible : Visibility.Collapsed;
        /// <summary>
        /// Only electric meters show the value list; a null ConfiguredSupportData compares unequal
        /// to Electric and so also collapses it.
        /// </summary>
        public Visibility ValuesVisibility => ConfiguredSupportData?.MeterType != MeterTypeNames.Electric ? Visibility.Collapsed : Visibility.Visible;
        public override Visibility ChildControlDetailVisibility => ConfiguredSupportData?.MeterType != MeterTypeNames.Electric ? Visibility.Collapsed : base.ChildControlDetailVisibility;
        public override bool EditEnabled => Mode == NestedControlUtils.ControlMode.Configure;
        /// <summary>
        /// Both counts as supporting import and export, so Both makes ImportRate and ExportRate
        /// true together.
        /// </summary>
        public bool ImportRate => ConfiguredSupportData.SupportedRateTypes == RateTypeNames.Import || ConfiguredSupportData.SupportedRateTypes == RateTypeNames.Both;
        public bool ExportRate => ConfiguredSupportData.SupportedRateTypes == RateTypeNames.Export || ConfiguredSupportData.SupportedRateTypes == RateTypeNames.Both;
        /// <summary>
        /// Adding also needs at least one unused scale: if every scale of the enum is already taken
        /// by a value, the add is disabled.
        /// </summary>
        public override bool AddChildEnabled => base.AddChildEnabled && GetAvailableScaleNames().Any();
        /// <summary>
        /// The add button is also disabled while the child editor is already filling in a new
        /// value.
        /// </summary>
        public override bool AddChildButtonEnabled => AddChildEnabled && ValueConfig != null && !ValueConfig.AddMode;

        public MeterConfig(MeterSupportData configuredMeter, CommandClassModel commandClassModel, NestedControlUtils.ControlMode mode = NestedControlUtils.ControlMode.Configure)
        {
            // CommandClassModel is assigned first because V2Plus and RateTypes read its Version.
            CommandClassModel = commandClassModel;
            Mode = mode;
            InitializeComponent();
            // Registers MeterValue as the child type, shown in ConfiguredValuesList and edited by
            // ValueConfig.
            ChildControls.Add(new NestedChildDefinition(typeof(MeterValue), ConfiguredValuesList, ValueConfig, inputList: true));
            SetAsParent();
            DataboundControlProperties.Add("RateTypes");
            DataboundControlProperties.Add("MeterTypes");
            DataboundControlProperties.Add("V2Plus");
            DataboundControlProperties.Add("ValuesVisibility");

            Tag = "Meter Values";
            // Assigned only after InitializeComponent, since its setter fills
            // ConfiguredValuesList.
            ConfiguredSupportData = configuredMeter;
            // Version 1 supports only import rates, whatever the incoming data held.
            if (CommandClassModel.Version == 1)
            {
                ConfiguredSupportData.SupportedRateTypes = RateTypeNames.Import;
            }
            // Syncs both combo boxes with the data; the selection handlers return early when the
            // selected value already matches.
            MeterTypesList.SelectedValue = ConfiguredSupportData.MeterType;
            RateTypesList.SelectedValue = ConfiguredSupportData.SupportedRateTypes;
        }

        // INTERNAL API
        public void RemoveValue(MeterValue value)
        {
            // The value is removed through RemoveItemAdjustIds and the list is then rebuilt with
            // default event handling and no chosen selection.
            NestedControlUtils.RemoveItemAdjustIds(ConfiguredSupportData.MeterValues, value);
            UpdateValueDisplays();
        }

        public void AddValue(MeterValue configuredValue, bool switchToInstance)
        {
            // With switchToInstance false, the list is rebuilt with events suppressed and no value
            // selected, so the editor does not jump to the new item.
            ConfiguredSupportData.MeterValues.Add(configuredValue);
            UpdateValueDisplays(
                noEvents: !switchToInstance, 
                selectedValue: switchToInstance ? configuredValue : null);
        }

        public void UpdateValue()
        {
            // Used after an Apply: rebuilds the labels with events suppressed so no selection
            // handling reruns.
            UpdateValueDisplays(noEvents: true);
        }

        // EVENT HANDLER
        private void RateTypeSelected(object sender, EventArgs e)
        {
            RateTypeNames selectedType = (RateTypeNames)RateTypesList.SelectedValue;
            // Returning on an unchanged value avoids a redundant refresh when the selection is set
            // from code.
            if (ConfiguredSupportData.SupportedRateTypes == selectedType)
            {
                return;
            }
            ConfiguredSupportData.SupportedRateTypes = selectedType;
            RefreshBindings();
        }

        private void MeterTypeSelected(object sender, EventArgs e)
        {
            MeterTypeNames selectedType = (MeterTypeNames)MeterTypesList.SelectedValue;
            if (ConfiguredSupportData.MeterType == selectedType)
            {
                return;
            }
            // Values are cleared on a type change, so the user must confirm when any exist; on
            // refusal the combo box is reverted, and the handler then returns early because the
            // types match again.
            if (ConfiguredSupportData.MeterValues.Any() && !Confirm("Changing meter type will remove all configured values."))
            {
                MeterTypesList.SelectedValue = ConfiguredSupportData.MeterType;
                return;
            }
            ConfiguredSupportData.MeterType = selectedType;
            ConfiguredSupportData.MeterValues.Clear();
            RefreshBindings();
            UpdateValueDisplays();
        }

        // EVENT HANDLER (inherited)
        public void ChildAdd_Click(object sender, RoutedEventArgs e)
        {
            // Selecting the creator item leads ValueSelected into its IsCreator branch, which
            // prepares a new value.
            ConfiguredValuesList.SelectedItem = GetInstanceCreator<ValueDisplay>(ConfiguredValuesList);
        }

        private void ValueSelected(object sender, EventArgs e)
        {
            // A null selection, such as while the list is rebuilt, is ignored.
            ValueDisplay value = (ValueDisplay)ConfiguredValuesList.SelectedItem;
            if (value != null)
            {
                ValueDisplay previousSelectedDisplay = GetLoadedDisplay<ValueDisplay>(ValueConfig, ConfiguredValuesList);
                // Switching away is refused while the editor's inputs fail validation; restoring
                // the previous item re-enters this handler with value equal to the previous
                // display, which passes this check.
                if (previousSelectedDisplay != null && value != previousSelectedDisplay && !ValueConfig.InputValidationRecursive())
                {
                    Notify("Please fix any validation errors in child instances before switching instances!");
                    ConfiguredValuesList.SelectedItem = previousSelectedDisplay;
                }
                else if (value.IsCreator)
                {
                    ValueConfig.InitializeNewValue(GetAvailableScaleNames());
                }
                else if (value.IsPlaceholder)
                {
                    ValueConfig.SetAsPlaceholder();
                }
                else
                {
                    // The value's own scale is passed so it stays selectable: with values on
                    // scales 0 and 2, editing the one on 2 offers every scale except 0.
                    ValueConfig.SetValue(value.Value, GetAvailableScaleNames((byte)value.Value.ScaleNumber));
                }
                RefreshBindings();
            }
        }

        /// <summary>
        /// Starts from the set of scales of the current meter type and removes those used by
        /// configured values, except selectedScale. A null support data yields an empty dictionary.
        /// </summary>
        private Dictionary<string, byte> GetAvailableScaleNames(byte? selectedScale = null)
        {
            Dictionary<string, byte> scaleNames = new Dictionary<string, byte>();
            if (ConfiguredSupportData == null)
            {
                return scaleNames;
            }
            List<byte> selectedScaleNumbers = ConfiguredSupportData.MeterValues.Select(mv => (byte)mv.ScaleNumber).ToList();
            if (selectedScale != null)
            {
                // Remove drops only one occurrence, so the value being edited keeps its own scale
                // available.
                selectedScaleNumbers.Remove((byte)selectedScale);
            }
            foreach (object scaleName in Enum.GetValues(ConfiguredSupportData.GetAvailableScaleNamesEnumType()))
            {
                if (!selectedScaleNumbers.Contains((byte)scaleName))
                {
                    // Keys are the enum descriptions, so two scales with the same description
                    // would make Add throw.
                    scaleNames.Add(scaleName.GetDescription(), (byte)scaleName);
                }
            }
            return scaleNames;
        }

        /// <summary>
        /// Unlike GetAvailableScaleNames, it includes used scales, so every display can be labelled
        /// whatever scale it holds.
        /// </summary>
        private Dictionary<string, byte> GetTotalScaleNames()
        {
            Dictionary<string, byte> scaleNames = new Dictionary<string, byte>();
            foreach (object scaleName in Enum.GetValues(ConfiguredSupportData.GetAvailableScaleNamesEnumType()))
            {
                scaleNames.Add(scaleName.GetDescription(), (byte)scaleName);
            }
            return scaleNames;
        }

        private void UpdateValueDisplays(bool noEvents = false, MeterValue selectedValue = null)
        {
            // AddChildEnabled decides whether the list gets a creator entry for new values.
            UpdateDisplays<ValueDisplay, MeterValue>(ConfiguredValuesList, 
                ConfiguredSupportData.MeterValues, AddChildEnabled, ValueSelected, noEvents, selectedValue, GetTotalScaleNames());
        }

        private void Panel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            base.Panel_SizeChanged(sender, e);
        }
    }
}
