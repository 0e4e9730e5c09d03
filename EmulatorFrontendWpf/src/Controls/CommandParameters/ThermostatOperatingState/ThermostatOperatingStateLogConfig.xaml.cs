using EmulatorFrontendWpf.Models;
using EmulatorFrontendWpf.Utils;
using EmulatorFrontendWpf.Utils.ControlUtils;
using static EmulatorFrontendWpf.Utils.ControlUtils.NestedControlUtils;
using System.Windows;
using System.Windows.Controls;
using Zats.Services;

namespace EmulatorFrontendWpf.Controls.CommandParameters.ThermostatOperatingState
{
    public partial class ThermostatOperatingStateLogConfig : NestedControlBase, INestedControlWithButtons
    {
        /// <summary>
        /// The parent is always a ThermostatOperatingStateConfig; the cast fails if this control is
        /// hosted elsewhere.
        /// </summary>
        public override ThermostatOperatingStateConfig ParentControl => (ThermostatOperatingStateConfig)base.ParentControl;
        public NestedControlDefaultButtons DefaultButtons => Buttons;

        // The actual instance data corresponding to the inputs above
        public OperatingStateLog ConfiguredLog { get => (OperatingStateLog)ConfiguredNestedInstance; set { ConfiguredNestedInstance = value; WorkingLog = ConfiguredLog; } }

        // The instance data that is associated with the inputs of the user control above.
        // This handles separating AddMode instances and changes without approvals from the actual parent data.
        public OperatingStateLog WorkingLog { get => (OperatingStateLog)WorkingNestedInstance; set { WorkingNestedInstance = ObjectCopier.Clone(value); GenerateLogControls(); RefreshBindings(); } }

        /// <summary>
        /// The state ComboBox is only editable in Configure mode.
        /// </summary>
        public bool IsConfigMode => Mode == ControlMode.Configure;

        public List<ThermostatOperatingStateNames> AvailableStates { get; set; } = new();

        public ThermostatOperatingStateLogConfig()
        {
            InitializeComponent();
            DefaultButtons.ParentControl = this;

            // These names are refreshed by RefreshBindings so the XAML bindings update.
            DataboundControlProperties.Add(nameof(AvailableStates));
            DataboundControlProperties.Add(nameof(WorkingLog));
            DataboundControlProperties.Add(nameof(IsConfigMode));
        }

        /// <summary>
        /// Update the config panel to edit an existing log
        /// </summary>
        public void SetLog(OperatingStateLog configuredLog, List<ThermostatOperatingStateNames> availableStates)
        {
            // AvailableStates is set before ConfiguredLog because the ConfiguredLog setter
            // refreshes bindings and the ComboBox must already have the right states.
            AddMode = false;
            AvailableStates = availableStates;
            ConfiguredLog = configuredLog;
        }

        /// <summary>
        /// Update the config panel to create a new log
        /// </summary>
        public void InitializeNewLog(List<ThermostatOperatingStateNames> availableStates)
        {
            AddMode = true;
            AvailableStates = availableStates;
            ConfiguredLog = new();
            if (AvailableStates.Any())
            {
                // Preselect the first free state so a new log never starts without a state.
                AvailableStatesList.SelectedIndex = 0;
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
            if (ConfirmDeletion("Operating State Log"))
            {
                // The parent removes the log by reference, so ConfiguredLog must still be the
                // instance held in the parent's list.
                ParentControl.RemoveLog(ConfiguredLog);
            }
        }

        public void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // When editing, cancel reloads a fresh copy of the saved log; in add mode nothing was
            // saved, so the selection is reset instead.
            if (!AddMode)
            {
                WorkingLog = ConfiguredLog;
            }
            else
            {
                DiscardChanges = true;
                ParentControl.ResetItemSelection(InstanceType);
            }
        }


        /// <summary>
        /// Generates a <see cref="GenericParameterList"/> re-initialized with the <see cref="WorkingLog"/>'s parameters
        /// </summary>
        private void GenerateLogControls()
        {
            LogConfigParams.Children.Clear();
            // The parameter list edits WorkingLog, a clone, so inputs never touch the parent's
            // data until Add or Apply copies them back.
            LogConfigParams.Children.Insert(0, new GenericParameterList<OperatingStateLog>(WorkingLog, CommandClassModel, Mode));
            GenericParameters = (IParameterList)LogConfigParams.Children[0];
        }

        /// <summary>
        /// Add a new log to the parent's child list
        /// </summary>
        /// <param name="switchToInstance">Display back button if false</param>
        protected override void AddInstance(bool switchToInstance = true)
        {
            // Copy values into ConfiguredLog rather than replacing it, so the instance added to
            // the parent stays the one this panel refers to.
            ObjectCopier.CopyProperties(WorkingLog, ConfiguredLog);
            AddMode = false;
            ParentControl.AddLog(ConfiguredLog, switchToInstance);
        }

        /// <summary>
        /// Applies the <see cref="WorkingLog"/> changes to the <see cref="ConfiguredLog"/> logs list
        /// </summary>
        protected override void ApplyInstance()
        {
            // Copies in place so the parent list keeps the same object; UpdateLog then only
            // refreshes display text.
            ObjectCopier.CopyProperties(WorkingLog, ConfiguredLog);
            ParentControl.UpdateLog();
        }
    }
}
