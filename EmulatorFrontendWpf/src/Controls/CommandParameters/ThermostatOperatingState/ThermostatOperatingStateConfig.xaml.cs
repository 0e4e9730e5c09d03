/*
 * Edits the operating-state logs of a ThermostatOperatingStateSupportData. ConfiguredLogsList
 * shows the logs, a selection loads a new, placeholder or existing log into LogConfig, and
 * LogConfig reports back through AddLog, RemoveLog and UpdateLog. The editor is offered only
 * operating states that no other log uses. GetAvailableStates works out those unused states from
 * the full supported list. It both gates adding and supplies the states the editor may offer.
 */
using EmulatorFrontendWpf.Models;
using EmulatorFrontendWpf.Utils;
using EmulatorFrontendWpf.Utils.ControlUtils;
using static EmulatorFrontendWpf.Utils.ControlUtils.NestedControlUtils;
using System.Windows;
using Zats.Services;

namespace EmulatorFrontendWpf.Controls.CommandParameters.ThermostatOperatingState
{
    public partial class ThermostatOperatingStateConfig : NestedControlBase
    {
        private ControlMode _mode = ControlMode.Configure;

        public override ControlMode Mode { get => _mode; set { _mode = value; RefreshBindings(); } }
        public override CommandClassModel CommandClassModel { get; set; }

        // The actual instance whose data is being configured
        public ThermostatOperatingStateSupportData ConfiguredSupportData { get => (ThermostatOperatingStateSupportData)SupportDataInstance; set { SupportDataInstance = value; UpdateLogDisplays(selectedLog: ConfiguredSupportData.OperatingStateLogs.FirstOrDefault()); RefreshBindings(); } }
        /// <summary>
        /// Adding is also blocked once every supported state already has a log.
        /// </summary>
        public override bool AddChildEnabled => base.AddChildEnabled && GetAvailableStates().Any();
        public override bool AddChildButtonEnabled => AddChildEnabled && LogConfig != null && !LogConfig.AddMode;

        /// <summary>
        /// Built once per control, and GetAvailableStates works on a clone, so this list stays
        /// complete.
        /// </summary>
        public List<ThermostatOperatingStateNames> TotalOperatingStateNames { get; } = OperatingStateLog.GetAllSupportedStates();


        public ThermostatOperatingStateConfig(ThermostatOperatingStateSupportData configuredSupportData, CommandClassModel commandClassModel, ControlMode mode = ControlMode.Configure)
        {
            CommandClassModel = commandClassModel;
            Mode = mode;

            InitializeComponent();

            ChildControls.Add(new(typeof(OperatingStateLog), ConfiguredLogsList, LogConfig, true));
            SetAsParent();
            Tag = "Thermostat Operating State Logs";

            // Assigned after the child pair is registered, because the setter rebuilds the list
            // and selects the first log.
            ConfiguredSupportData = configuredSupportData;
        }

        /// <summary>
        /// Remove a child log.
        /// </summary>
        public void RemoveLog(OperatingStateLog log)
        {
            NestedControlUtils.RemoveItem(ConfiguredSupportData.OperatingStateLogs, log);
            UpdateLogDisplays();
        }

        /// <summary>
        /// Adds a log after updating the ConfiguredSupportData and selects the new log in the ComboBox
        /// </summary>
        public void AddLog(OperatingStateLog configuredLog, bool switchToInstance)
        {
            ConfiguredSupportData.OperatingStateLogs.Add(configuredLog);
            this.UpdateLogDisplays(noEvents: !switchToInstance, selectedLog: switchToInstance ? configuredLog : null);
        }

        /// <summary>
        /// Updates a log without changing the ComboBox's selected item
        /// </summary>
        public void UpdateLog()
        {
            UpdateLogDisplays(noEvents: true);
        }

        public void ChildAdd_Click(object sender, RoutedEventArgs e)
        {
            // Selecting the creator entry leads LogSelected into its IsCreator branch.
            ConfiguredLogsList.SelectedItem = GetInstanceCreator<LogDisplay>(ConfiguredLogsList);
        }

        /// <summary>
        /// Get the log instance from the selected display and set it to the control panel to be edited
        /// </summary>
        private void LogSelected(object sender, EventArgs e)
        {
            var display = (LogDisplay)ConfiguredLogsList.SelectedItem;
            if (display != null)
            {
                var authorizedBackDisplay = GetLoadedDisplay<LogDisplay>(LogConfig, ConfiguredLogsList);
                // The handler refuses to switch away from the loaded log while its editor fails
                // recursive validation, and the selection snaps back.
                if (authorizedBackDisplay != null && display != authorizedBackDisplay && !LogConfig.InputValidationRecursive(true))
                {
                    Notify("Please fix any validation errors in child instances before switching instances!");
                    ConfiguredLogsList.SelectedItem = authorizedBackDisplay;
                    return;
                }

                if (display.IsCreator)
                {
                    // A new log is offered only the states that no existing log uses.
                    LogConfig.InitializeNewLog(GetAvailableStates());
                }
                else if (display.IsPlaceholder)
                {
                    LogConfig.SetAsPlaceholder();
                }
                else
                {
                    // The log's own state is passed so it stays in its choice list, while every
                    // other used state is removed.
                    LogConfig.SetLog(display.Log, GetAvailableStates(display.Log.OperatingState));
                }
                RefreshBindings();
            }
        }
        
        /// <summary>
        /// Gets all available states that are supported and can be added to the Configured Logs List
        /// </summary>
        private List<ThermostatOperatingStateNames> GetAvailableStates(ThermostatOperatingStateNames? selectedState = null)
        {
            // Returns an empty list while no support data is assigned, as in the constructor
            // before its last line.
            if (ConfiguredSupportData == null)
            {
                return new();
            }
            // Worked example: with supported states A, B and C, logs for A and B, and
            // selectedState B, this returns B and C. With no selectedState it returns only C.
            var availableStates = ObjectCopier.Clone(TotalOperatingStateNames);
            foreach (var state in ConfiguredSupportData.OperatingStateLogs)
            {
                if (state.OperatingState != selectedState)
                {
                    // List.Remove deletes only the first matching entry and does nothing if the
                    // state is absent.
                    availableStates.Remove(state.OperatingState);
                }
            }
            return availableStates;
        }

        /// <summary>
        /// Regenerate all displays for the logs
        /// </summary>
        /// <param name="selectedLog">The log object to reselect after refreshed</param>
        private void UpdateLogDisplays(bool noEvents = false, OperatingStateLog? selectedLog = null)
        {
            // Same rebuild as for tones, with LogSelected as the selection handler.
            UpdateDisplays<LogDisplay, OperatingStateLog>(ConfiguredLogsList, ConfiguredSupportData.OperatingStateLogs, AddChildEnabled, LogSelected, noEvents, selectedLog);
        }

        private void Panel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            base.Panel_SizeChanged(sender, e);
        }
    }
}
