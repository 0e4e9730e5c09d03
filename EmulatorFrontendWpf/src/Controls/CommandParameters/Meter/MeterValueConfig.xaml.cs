/*
 * Edits a single meter value for the parent MeterConfig. The value being edited (ConfiguredValue)
 * is never changed directly: the setter stores a clone as WorkingValue, and the inputs and combo
 * boxes write to that clone. Add and Apply validate the inputs, copy WorkingValue's properties
 * back into ConfiguredValue and tell the parent to rebuild its list. Cancel either reloads the
 * clone from ConfiguredValue or, for a value still being added, discards it and resets the
 * parent's selection. Import and export fields follow the parent's rate type and version.
 */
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
    /// Interaction logic for MeterValueConfig.xaml
    /// </summary>
    public partial class MeterValueConfig : NestedControlBase, INestedControlWithButtons
    {
        public override MeterConfig ParentControl => (MeterConfig)base.ParentControl;
        public NestedControlDefaultButtons DefaultButtons => Buttons;
        public MeterValue ConfiguredValue 
        { 
            get => (MeterValue)ConfiguredNestedInstance;
            set
            {
                ConfiguredNestedInstance = value;
                // Every assignment of ConfiguredValue also replaces WorkingValue with a fresh
                // clone, dropping unsaved edits.
                WorkingValue = ConfiguredValue;
            }
        }
        public MeterValue WorkingValue 
        { 
            get => (MeterValue)WorkingNestedInstance;
            set
            {
                WorkingNestedInstance = ObjectCopier.Clone(value);
                RefreshBindings();
            }
        }
        /// <summary>
        /// Without a parent the import fields stay hidden; otherwise they show only when the
        /// parent's rate type covers import.
        /// </summary>
        public Visibility ImportVisibility => ParentControl == null || !ParentControl.ImportRate ? Visibility.Collapsed : Visibility.Visible;
        public Visibility ExportVisibility => ParentControl == null || !ParentControl.ExportRate ? Visibility.Collapsed : Visibility.Visible;
        public Visibility V2Plus => ParentControl == null ? Visibility.Collapsed : ParentControl.V2Plus;
        /// <summary>
        /// Fields that are only editable in configure mode also need an instance loaded.
        /// </summary>
        public bool ConfigOnlyEnabled => InstanceLoaded && Mode == NestedControlUtils.ControlMode.Configure;

        public static IEnumerable<NestedControlUtils.ByteSizes> ByteSizes => Enum.GetValues(typeof(NestedControlUtils.ByteSizes)).Cast<NestedControlUtils.ByteSizes>();
        public Dictionary<string, byte> AvailableScaleNames { get; set; } = new Dictionary<string, byte>();

        public MeterValueConfig()
        {
            InitializeComponent();
            DefaultButtons.ParentControl = this;
            // Each input is registered under a readable name for validation.
            ValidatedInputs.Add("Import Precision", importPrecision);
            ValidatedInputs.Add("Import Value", importValue);
            ValidatedInputs.Add("Import Previous Value", importPrevValue);
            ValidatedInputs.Add("Import Delta", importDelta);
            ValidatedInputs.Add("Export Precision", exportPrecision);
            ValidatedInputs.Add("Export Value", exportValue);
            ValidatedInputs.Add("Export Previous Value", exportPrevValue);
            ValidatedInputs.Add("Export Delta", exportDelta);
            DataboundControlProperties.Add("WorkingValue");
            DataboundControlProperties.Add("ImportVisibility");
            DataboundControlProperties.Add("ExportVisibility");
            DataboundControlProperties.Add("V2Plus");
            DataboundControlProperties.Add("ConfigOnlyEnabled");
            DataboundControlProperties.Add("AvailableScaleNames");
        }

        // INTERNAL API
        public void SetValue(MeterValue configuredValue, Dictionary<string, byte> availableScaleNames)
        {
            // AvailableScaleNames is set before ConfiguredValue, so the RefreshBindings call in
            // WorkingValue's setter runs with the new scale list already in place.
            AddMode = false;
            AvailableScaleNames = availableScaleNames;
            ConfiguredValue = configuredValue;
            // The combo boxes are synced to the working copy, casting the scale and sizes to the
            // types their items use.
            ScalesList.SelectedValue = (byte)WorkingValue.ScaleNumber;
            ImportSizeList.SelectedValue = (NestedControlUtils.ByteSizes)WorkingValue.SizeConsuming;
            ExportSizeList.SelectedValue = (NestedControlUtils.ByteSizes)WorkingValue.SizeProducing;
        }

        public void InitializeNewValue(Dictionary<string, byte> availableScaleNames)
        {
            AddMode = true;
            AvailableScaleNames = availableScaleNames;
            // A new value takes the first free scale; First() throws on an empty dictionary, and
            // the parent enables adding only when at least one scale is free.
            ConfiguredValue = new MeterValue
            {
                ScaleNumber = (ScaleNames)AvailableScaleNames.First().Value,
            };
            ScalesList.SelectedValue = (byte)WorkingValue.ScaleNumber;
            ImportSizeList.SelectedValue = (NestedControlUtils.ByteSizes)WorkingValue.SizeConsuming;
            ExportSizeList.SelectedValue = (NestedControlUtils.ByteSizes)WorkingValue.SizeProducing;
        }

        // EVENT HANDLERS
        public void Add_Click(object sender, RoutedEventArgs e)
        {
            // Add and Apply proceed only when every registered input validates; otherwise the
            // tooltip on the clicked button reports the problem.
            if (InputValidationWithToolTip((Button)sender))
            {
                AddInstance();
            }
        }

        public void Apply_Click(object sender, RoutedEventArgs e)
        {
            if (InputValidationWithToolTip((Button)sender))
            {
                ApplyInstance();
            }
        }

        public void Delete_Click(object sender, RoutedEventArgs e)
        {
            if (ConfirmDeletion("Meter Value"))
            {
                ParentControl.RemoveValue(ConfiguredValue);
            }
        }

        // EVENT HANDLER (same across INestedControl(s) except setting/clearing WorkingValue
        public void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // When editing an existing value, a fresh clone of ConfiguredValue replaces the edits
            // and the combo boxes are resynced.
            if (!AddMode)
            {
                WorkingValue = ConfiguredValue;
                ScalesList.SelectedValue = (byte)WorkingValue.ScaleNumber;
                ImportSizeList.SelectedValue = (NestedControlUtils.ByteSizes)WorkingValue.SizeConsuming;
                ExportSizeList.SelectedValue = (NestedControlUtils.ByteSizes)WorkingValue.SizeProducing;
                return;
            }
            // A value still being added is thrown away and the parent's list selection is reset.
            DiscardChanges = true;
            ParentControl.ResetItemSelection(InstanceType);
        }

        private void ScaleSelected(object sender, EventArgs e)
        {
            // SelectedValue is null while the scale list is being replaced, and that must not
            // overwrite the working scale.
            if (ScalesList.SelectedValue != null)
            {
                WorkingValue.ScaleNumber = (ScaleNames)ScalesList.SelectedValue;
            }
        }

        private void ImportSizeSelected(object sender, EventArgs e)
        {
            // Writing only on a real change keeps the programmatic syncs in SetValue and
            // Cancel_Click from touching the working copy.
            if (ImportSizeList.SelectedValue != null && (byte)ImportSizeList.SelectedValue != WorkingValue.SizeConsuming)
            {
                WorkingValue.SizeConsuming = (byte)ImportSizeList.SelectedValue;
            }
        }

        private void ExportSizeSelected(object sender, EventArgs e)
        {
            if (ExportSizeList.SelectedValue != null && (byte)ExportSizeList.SelectedValue != WorkingValue.SizeProducing)
            {
                WorkingValue.SizeProducing = (byte)ExportSizeList.SelectedValue;
            }
        }

        // INESTEDCONTROL IMPLEMENTATION
        protected override void AddInstance(bool switchToInstance = true)
        {
            // AddMode is cleared before the parent is told, since AddValue with switchToInstance
            // selects the new value and leads back into SetValue.
            ObjectCopier.CopyProperties(WorkingValue, ConfiguredValue);
            AddMode = false;
            ParentControl.AddValue(ConfiguredValue, switchToInstance);
        }

        protected override void ApplyInstance()
        {
            // The copy goes into the object already held in the parent's MeterValues, so
            // UpdateValue only needs to relabel the list.
            ObjectCopier.CopyProperties(WorkingValue, ConfiguredValue);
            ParentControl.UpdateValue();
        }
    }
}
