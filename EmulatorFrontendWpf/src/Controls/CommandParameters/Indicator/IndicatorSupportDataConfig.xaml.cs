/*
 * Top-level editor for an IndicatorSupportData: it lists the indicators and hosts one
 * IndicatorConfig for the selected entry. The constructor receives the data, command class model
 * and mode. Assigning ConfiguredSupportData redraws the indicator list. IndicatorConfig reports
 * back through AddIndicator, RemoveIndicator and UpdateIndicator, each of which changes or redraws
 * ConfiguredSupportData.Indicators. On a selection change, the loaded indicator must pass
 * validation before another is shown, and each indicator id can be used by only one indicator.
 */
using EmulatorFrontendWpf.Models;
using EmulatorFrontendWpf.Services;
using EmulatorFrontendWpf.Utils;
using EmulatorFrontendWpf.Utils.ControlUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using static EmulatorFrontendWpf.Utils.ControlUtils.NestedControlUtils;

namespace EmulatorFrontendWpf.Controls.CommandParameters.Indicator {
    /// <summary>
    /// Interaction logic for IndicatorSupportDataConfig.xaml
    /// </summary>
    public partial class IndicatorSupportDataConfig : NestedControlBase {
        private ControlMode _mode;

        #region Databound Properties
        /// <summary>
        /// Every IndicatorIdNames value in enum order; GetAvailableIdNames clones it, so this full
        /// list is never shortened.
        /// </summary>
        public List<Zats.Services.IndicatorIdNames> TotalIdNames { get; } = Enum.GetValues<Zats.Services.IndicatorIdNames>().ToList();
        /// <summary>
        /// Setting the mode refreshes bindings straight away, so controls bound to it follow the
        /// change.
        /// </summary>
        public override ControlMode Mode {
            get => _mode;
            set {
                _mode = value;
                RefreshBindings();
            }
        }
        public override CommandClassModel CommandClassModel { get; set; }
        /// <summary>
        /// The setter redraws the indicator list with the first indicator selected, or with none
        /// when the list is empty, and then refreshes bindings.
        /// </summary>
        public Zats.Services.IndicatorSupportData ConfiguredSupportData {
            get => (Zats.Services.IndicatorSupportData)SupportDataInstance;
            set {
                SupportDataInstance = value;
                UpdateIndicatorDisplays(false, ConfiguredSupportData.Indicators.FirstOrDefault());
                RefreshBindings();
            }
        }
        #endregion

        /// <summary>
        /// An indicator can be added only while some indicator id is still unused.
        /// </summary>
        public override bool AddChildEnabled => base.AddChildEnabled && GetAvailableIdNames().Any();
        //We can't check creator tag here because the creation action that triggers this can occur before navigatable item is fully loaded
        public override bool AddChildButtonEnabled => AddChildEnabled && IndicatorConfig != null && !IndicatorConfig.AddMode;

        /// <summary>
        /// CommandClassModel and Mode are set before InitializeComponent. ConfiguredSupportData is
        /// assigned last because its setter fills ConfiguredIndicatorsList, which exists only after
        /// InitializeComponent.
        /// </summary>
        public IndicatorSupportDataConfig(Zats.Services.IndicatorSupportData configuredIndicator, CommandClassModel commandClassModel, ControlMode mode = ControlMode.Configure) {
            CommandClassModel = commandClassModel;
            Mode = mode;
            InitializeComponent();
            // Pairs the indicator list with the IndicatorConfig editor as the child definition for
            // Indicator items.
            ChildControls.Add(new NestedChildDefinition(typeof(Zats.Services.Indicator), ConfiguredIndicatorsList, IndicatorConfig, true));
            SetAsParent();
            Tag = "Indicators";
            ConfiguredSupportData = configuredIndicator;
        }

        /// <summary>
        /// Called from IndicatorConfig's Delete with the indicator object itself, so removal goes
        /// by reference; the list is then redrawn with events and no explicit selection.
        /// </summary>
        public void RemoveIndicator(Zats.Services.Indicator indicator) {
            NestedControlUtils.RemoveItem(ConfiguredSupportData.Indicators, indicator);
            UpdateIndicatorDisplays();
        }

        /// <summary>
        /// For example, with switchToInstance true the new indicator becomes the selected entry and
        /// events fire; with false the list is redrawn silently with no selection passed.
        /// </summary>
        public void AddIndicator(Zats.Services.Indicator configuredIndicator, bool switchToInstance) {
            ConfiguredSupportData.Indicators.Add(configuredIndicator);
            UpdateIndicatorDisplays(!switchToInstance, switchToInstance ? configuredIndicator : null);
        }

        /// <summary>
        /// IndicatorConfig's Apply has already updated the indicator in place, so only a redraw
        /// with noEvents is needed.
        /// </summary>
        public void UpdateIndicator() {
            UpdateIndicatorDisplays(true);
        }

        public void ChildAdd_Click(object sender, RoutedEventArgs e) {
            // Selects the creator entry from GetInstanceCreator; IndicatorSelected handles a
            // selected creator by starting a new indicator.
            ConfiguredIndicatorsList.SelectedItem = GetInstanceCreator<IndicatorDisplay>(ConfiguredIndicatorsList);
        }

        /// <summary>
        /// Runs on indicator list selection. If the loaded indicator fails recursive validation, it
        /// refuses to switch and restores the previous entry. Otherwise it opens IndicatorConfig in
        /// add, placeholder or edit mode.
        /// </summary>
        private void IndicatorSelected(object sender, EventArgs e) {
            IndicatorDisplay? selectedDisplay = (IndicatorDisplay)ConfiguredIndicatorsList.SelectedItem;
            if (selectedDisplay != null) {

                IndicatorDisplay? loadedDisplay = GetLoadedDisplay<IndicatorDisplay>(IndicatorConfig, ConfiguredIndicatorsList);
                if (loadedDisplay != null && selectedDisplay != loadedDisplay && !IndicatorConfig.InputValidationRecursive()) {
                    Notify("Please fix any validation errors in child instances before switching instances!");
                    ConfiguredIndicatorsList.SelectedItem = loadedDisplay;
                    return;
                }
                if (selectedDisplay.IsCreator) {
                    IndicatorConfig.InitializeNewIndicator(GetAvailableIdNames());
                } else if (selectedDisplay.IsPlaceholder) {
                    IndicatorConfig.SetAsPlaceholder();
                } else {
                    // Passing the indicator's own IdName keeps that id offered while it is being
                    // edited.
                    IndicatorConfig.SetIndicator(selectedDisplay.Indicator, GetAvailableIdNames(selectedDisplay.Indicator.IdName));
                }
                RefreshBindings();
            }
        }

        /// <summary>
        /// Returns every indicator id not used by another indicator. For example, with ids used by
        /// indicators one and two, editing indicator two offers its own id plus the unused ones,
        /// and a new indicator (null) gets only the unused ones. With no support data, the result
        /// is an empty list.
        /// </summary>
        private List<Zats.Services.IndicatorIdNames> GetAvailableIdNames(Zats.Services.IndicatorIdNames? selectedIdName = null) {
            
            if (ConfiguredSupportData == null) {
                return new();
            }
            List<Zats.Services.IndicatorIdNames> allNames = ObjectCopier.Clone(TotalIdNames);
            foreach (var indicator in ConfiguredSupportData.Indicators) {
                if (indicator.IdName != selectedIdName) {
                    allNames.Remove(indicator.IdName);
                }
            }
            return allNames;
        }

        /// <summary>
        /// Redraws ConfiguredIndicatorsList from ConfiguredSupportData.Indicators with the current
        /// AddChildEnabled state and IndicatorSelected as the selection handler.
        /// </summary>
        private void UpdateIndicatorDisplays(bool noEvents = false, Zats.Services.Indicator selectedIndicator = null) {
            UpdateDisplays<IndicatorDisplay, Zats.Services.Indicator>(ConfiguredIndicatorsList, ConfiguredSupportData.Indicators, AddChildEnabled, IndicatorSelected, noEvents, selectedIndicator);
        }

        /// <summary>
        /// Hides the inherited member with a private one that only forwards to the base
        /// implementation.
        /// </summary>
        private new void Panel_SizeChanged(object sender, SizeChangedEventArgs e) {
            base.Panel_SizeChanged(sender, e);
        }
    }
}
