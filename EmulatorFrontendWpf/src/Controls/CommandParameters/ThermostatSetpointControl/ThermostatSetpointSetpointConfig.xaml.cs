/*
 * Edits one thermostat setpoint on behalf of the setpoint list control. The parent calls
 * SetSetpoint or InitializeNewSetpoint with the types the setpoint may take. Assigning
 * ConfiguredSetpoint also loads a clone into WorkingSetpoint, which rebuilds the parameter
 * controls and bindings. The buttons validate first, then copy the working values into the
 * configured object and report to the parent through AddSetpoint, UpdateSetpoint or
 * RemoveSetpoint. AddMode decides whether cancel reverts the edits or drops the new entry.
 */
using EmulatorFrontendWpf.Utils;
using EmulatorFrontendWpf.Utils.ControlUtils;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Zats.Services;

namespace EmulatorFrontendWpf.Controls.CommandParameters.ThermostatSetpointControl
{
    /// <summary>
    /// Interaction logic for ThermostatSetpointSetpointConfig.xaml
    /// </summary>
    public partial class ThermostatSetpointSetpointConfig : NestedControlBase, INestedControlWithButtons
    {
        /// <summary>
        /// The cast assumes the parent is the setpoint list control, whose add, update and remove
        /// methods this editor calls.
        /// </summary>
        public override ThermostatSetpointConfig ParentControl { get => (ThermostatSetpointConfig)base.ParentControl; }
        public NestedControlDefaultButtons DefaultButtons { get => Buttons; }

        public ThermostatSetpoint ConfiguredSetpoint
        {
            get => (ThermostatSetpoint)ConfiguredNestedInstance;
            set
            {
                ConfiguredNestedInstance = value;
                // Because the working copy is reloaded here, each new configured setpoint discards
                // any unsaved edits and regenerates the parameter controls.
                WorkingSetpoint = ConfiguredSetpoint;
            }
        }
        public ThermostatSetpoint WorkingSetpoint
        {
            get => (ThermostatSetpoint)WorkingNestedInstance;
            set
            {
                // The editor works on a clone, and edits reach ConfiguredSetpoint only through
                // AddInstance or ApplyInstance.
                WorkingNestedInstance = ObjectCopier.Clone(value);
                GenerateSetpointControls();
                RefreshBindings();
            }
        }

        public List<ThermostatSetpointTypes> AvailableTypes { get; set; } = new List<ThermostatSetpointTypes>();
        public bool IsConfigMode => Mode == NestedControlUtils.ControlMode.Configure;

        public ThermostatSetpointSetpointConfig()
        {
            InitializeComponent();
            DefaultButtons.ParentControl = this;
            // These strings must match the property names exactly, so renaming AvailableTypes,
            // WorkingSetpoint or IsConfigMode needs the matching string changed too.
            DataboundControlProperties.Add("AvailableTypes");
            DataboundControlProperties.Add("WorkingSetpoint");
            DataboundControlProperties.Add("IsConfigMode");
        }

        public void SetSetpoint(ThermostatSetpoint configuredSetpoint, List<ThermostatSetpointTypes> availableTypes)
        {
            AddMode = false;
            // AvailableTypes is set before the setpoint so the type list is already filled when
            // the bindings refresh.
            AvailableTypes = availableTypes;
            ConfiguredSetpoint = configuredSetpoint;
        }
        public void InitializeNewSetpoint(List<ThermostatSetpointTypes> availableTypes)
        {
            AddMode = true;
            AvailableTypes = availableTypes;
            ConfiguredSetpoint = new ThermostatSetpoint();
            // The first free type is preselected when there is one. With none free, nothing is
            // selected.
            if (AvailableTypes.Any())
            {
                AvailableTypesList.SelectedIndex = 0;
            }
        }

        public void Add_Click(object sender, RoutedEventArgs e)
        {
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
            if (ConfirmDeletion("Thermostat Setpoint"))
            {
                // The parent removes this object from its list by reference and rebuilds the
                // displays.
                ParentControl.RemoveSetpoint(ConfiguredSetpoint);
            }
        }

        public void Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (!AddMode)
            {
                // When editing an existing setpoint, cancel reverts to the saved values. In add
                // mode, the entry is dropped and the selection is reset.
                WorkingSetpoint = ConfiguredSetpoint;
            }
            else
            {
                DiscardChanges = true;
                ParentControl.ResetItemSelection(InstanceType);
            }
        }

        private void GenerateSetpointControls()
        {
            SetpointConfigParams.Children.Clear();
            // The list is built on WorkingSetpoint, so parameter edits change only the clone until
            // Add or Apply copies them back.
            SetpointConfigParams.Children.Insert(0, new GenericParameterList<ThermostatSetpoint>(WorkingSetpoint, CommandClassModel, Mode));
            // GenericParameters is repointed to the new list so it refers to the current working
            // copy, not the one just cleared away.
            GenericParameters = (IParameterList)SetpointConfigParams.Children[0];
        }

        protected override void AddInstance(bool switchToInstance = true)
        {
            // Copying into the existing object keeps the parent list's reference valid.
            ObjectCopier.CopyProperties(WorkingSetpoint, ConfiguredSetpoint);
            // AddMode is cleared before the parent is told, so the parent's list rebuild no longer
            // sees an unsaved new setpoint.
            AddMode = false;
            // With switchToInstance true the parent rebuilds with selection events on and selects
            // this setpoint; with false it rebuilds without events or a selection target.
            ParentControl.AddSetpoint(ConfiguredSetpoint, switchToInstance);
        }
        protected override void ApplyInstance()
        {
            ObjectCopier.CopyProperties(WorkingSetpoint, ConfiguredSetpoint);
            // The parent rebuilds the displays with events suppressed, so the selection handler
            // does not rerun and reload this editor.
            ParentControl.UpdateSetpoint();
        }
    }
}
