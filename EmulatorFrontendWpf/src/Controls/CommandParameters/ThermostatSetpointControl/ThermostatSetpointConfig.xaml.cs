/*
 * Parent control that edits the Setpoints list of a ThermostatSetpointSupportData. Each setpoint
 * appears as a SetpointDisplay in ConfiguredSetpointsList. Selecting an entry loads it into the
 * child editor member ThermostatSetpoint. That editor calls back AddSetpoint, UpdateSetpoint or
 * RemoveSetpoint, which change the shared list and rebuild the displays. A setpoint type may be
 * configured only once: GetAvailableTypes subtracts configured types from the full list, and
 * adding is disabled when none are left. Switching entries is refused while the loaded editor
 * fails validation.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using EmulatorFrontendWpf.Models;
using EmulatorFrontendWpf.Utils;
using EmulatorFrontendWpf.Utils.ControlUtils;
using Zats.Services;
using static EmulatorFrontendWpf.Utils.ControlUtils.NestedControlUtils;

namespace EmulatorFrontendWpf.Controls.CommandParameters.ThermostatSetpointControl
{
    /// <summary>
    /// Interaction logic for ThermostatSetpointConfig.xaml
    /// </summary>
    public partial class ThermostatSetpointConfig : NestedControlBase
    {
        /// <summary>
        /// Backing field for Mode. The setter also refreshes bindings so the UI follows a mode
        /// change.
        /// </summary>
        private ControlMode _mode;
        public override ControlMode Mode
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
        /// On top of the base rule, adding needs at least one setpoint type that no configured
        /// setpoint already uses.
        /// </summary>
        public override bool AddChildEnabled
        {
            get
            {
                if (base.AddChildEnabled)
                {
                    return GetAvailableTypes().Any();
                }
                return false;
            }
        }

        public override bool AddChildButtonEnabled
        {
            get
            {
                return AddChildEnabled && ThermostatSetpoint != null && !ThermostatSetpoint.AddMode;
            }
        }

        /// <summary>
        /// SupportDataInstance must be set first, because rebuilding the displays reads the new
        /// Setpoints. The first setpoint, or null for an empty list, becomes the selection. A null
        /// value throws when Setpoints is read.
        /// </summary>
        public ThermostatSetpointSupportData ConfiguredSupportData
        {
            get => (ThermostatSetpointSupportData)SupportDataInstance;
            set
            {
                SupportDataInstance = value;
                UpdateSetpointDisplays(selectedSetpoint: ConfiguredSupportData.Setpoints.FirstOrDefault());
                RefreshBindings();
            }
        }
        /// <summary>
        /// Full type list, fetched once per control. GetAvailableTypes works on a clone, so this
        /// list keeps every type.
        /// </summary>
        public List<ThermostatSetpointTypes> TotalSetpointTypes { get; } = Zats.Services.ThermostatSetpoint.GetAllSupportedSetpointTypes();

        /// <summary>
        /// The child definition is registered and SetAsParent called before ConfiguredSupportData
        /// is assigned last, because that setter builds the list and selects an entry for the child
        /// editor.
        /// </summary>
        public ThermostatSetpointConfig(ThermostatSetpointSupportData configuredSupportData, CommandClassModel commandClassModel, ControlMode mode = ControlMode.Configure)
        {
            CommandClassModel = commandClassModel;
            Mode = mode;
            InitializeComponent();
            ChildControls.Add(new NestedChildDefinition(typeof(ThermostatSetpoint), ConfiguredSetpointsList, ThermostatSetpoint));
            SetAsParent();
            Tag = "Thermostat Operating State Logs";

            ConfiguredSupportData = configuredSupportData;
        }

        /// <summary>
        /// After removal the displays are rebuilt with selection events enabled and no setpoint
        /// passed for selection.
        /// </summary>
        public void RemoveSetpoint(ThermostatSetpoint setpoint)
        {
            RemoveItem(ConfiguredSupportData.Setpoints, setpoint);
            UpdateSetpointDisplays();
        }

        /// <summary>
        /// If switchToInstance is true, events stay on and the new setpoint is selected so it loads
        /// into the editor. If false, the list is rebuilt without events or a selection.
        /// </summary>
        public void AddSetpoint(ThermostatSetpoint configuredSetpoint, bool switchToInstance)
        {
            ConfiguredSupportData.Setpoints.Add(configuredSetpoint);
            UpdateSetpointDisplays(!switchToInstance, switchToInstance ? configuredSetpoint : null);
        }

        /// <summary>
        /// Edits were already copied into the listed object, so only the displays are redrawn,
        /// without raising selection events.
        /// </summary>
        public void UpdateSetpoint()
        {
            UpdateSetpointDisplays(true);
        }

        /// <summary>
        /// Selecting the creator entry raises SetpointSelected, which starts a new setpoint.
        /// </summary>
        public void ChildAdd_Click(object sender, RoutedEventArgs e)
        {
            ConfiguredSetpointsList.SelectedItem = GetInstanceCreator<SetpointDisplay>(ConfiguredSetpointsList);
        }

        private void SetpointSelected(object sender, System.EventArgs e)
        {
            SetpointDisplay selectedDisplay = (SetpointDisplay)ConfiguredSetpointsList.SelectedItem;
            if (selectedDisplay != null)
            {
                var oldDisplay = GetLoadedDisplay<SetpointDisplay>(ThermostatSetpoint, ConfiguredSetpointsList);
                // Only a switch away from a loaded entry is checked. Reverting SelectedItem raises
                // this handler again with the old display; the guard then passes because the
                // selection equals oldDisplay.
                if (oldDisplay != null && selectedDisplay != oldDisplay && !ThermostatSetpoint.InputValidationRecursive(true))
                {
                    Notify($"Please fix any validation errors in child instances before switching instances!");
                    ConfiguredSetpointsList.SelectedItem = oldDisplay;
                    return;
                }
                if (selectedDisplay.IsCreator)
                {
                    // A new setpoint may pick only from types not yet configured.
                    ThermostatSetpoint.InitializeNewSetpoint(GetAvailableTypes());
                }
                else if (selectedDisplay.IsPlaceholder)
                {
                    ThermostatSetpoint.SetAsPlaceholder();
                }
                else
                {
                    // An existing setpoint keeps its own type in the choices, alongside the unused
                    // ones.
                    ThermostatSetpoint.SetSetpoint(selectedDisplay.Setpoint, GetAvailableTypes(selectedType: selectedDisplay.Setpoint.SetpointType));
                }

                RefreshBindings();
            }
        }

        /// <summary>
        /// With all types A, B, C, configured setpoints A and B, and selectedType B, only A is
        /// removed, giving B and C. With no selectedType both are removed, giving only C. A null
        /// support data gives an empty list, so AddChildEnabled reads false before data is
        /// assigned.
        /// </summary>
        private List<ThermostatSetpointTypes> GetAvailableTypes(ThermostatSetpointTypes? selectedType = null)
        {
            if (ConfiguredSupportData == null)
            {
                return new List<ThermostatSetpointTypes>();
            }

            List<ThermostatSetpointTypes> availableTypes = ObjectCopier.Clone(TotalSetpointTypes);
            foreach (ThermostatSetpoint setpoint in ConfiguredSupportData.Setpoints)
            {
                if (setpoint.SetpointType != selectedType)
                {
                    availableTypes.Remove(setpoint.SetpointType);
                }
            }

            return availableTypes;
        }

        private void UpdateSetpointDisplays(bool noEvents = false, ThermostatSetpoint selectedSetpoint = null)
        {
            UpdateDisplays<SetpointDisplay, ThermostatSetpoint>(ConfiguredSetpointsList, ConfiguredSupportData.Setpoints, 
                AddChildEnabled, new SelectionChangedEventHandler(SetpointSelected), noEvents, selectedSetpoint);
        }

        /// <summary>
        /// Delegates entirely to the base class size handling.
        /// </summary>
        private void Panel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            base.Panel_SizeChanged(sender, e);
        }
    }
}
