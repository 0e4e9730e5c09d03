/*
 * Edits one indicator and the list of its properties, sitting between IndicatorSupportDataConfig
 * above and IndicatorPropertyConfig below. The parent loads an indicator through SetIndicator or
 * InitializeNewIndicator. The ConfiguredIndicator setter then stores it, clones it into
 * WorkingIndicator, rebuilds the parameter editor over that clone and refills the property list.
 * Parameter edits stay in the working copy until Add or Apply copies them onto the configured
 * object and reports to the parent. The property editor calls AddIndicatorProperty,
 * RemoveIndicatorProperty and UpdateIndicatorProperty to change ConfiguredIndicator.Properties,
 * and each call redraws the list.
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
    /// Interaction logic for IndicatorConfig.xaml
    /// </summary>
    public partial class IndicatorConfig : NestedControlBase, INestedControlWithButtons {
        /// <summary>
        /// The cast throws unless the parent is an IndicatorSupportDataConfig; deletion, add, apply
        /// and add-mode cancel all report to the parent through this property.
        /// </summary>
        public override IndicatorSupportDataConfig ParentControl => (IndicatorSupportDataConfig)base.ParentControl;
        public NestedControlDefaultButtons DefaultButtons => Buttons;
        /// <summary>
        /// The setter runs in a fixed order: store the object, build the working clone and its
        /// editor, then redraw the property list with the first property selected, or with nothing
        /// selected when the list is empty.
        /// </summary>
        public Zats.Services.Indicator ConfiguredIndicator {
            get => (Zats.Services.Indicator)ConfiguredNestedInstance;
            set {
                ConfiguredNestedInstance = value;
                WorkingIndicator = ConfiguredIndicator;
                UpdateIndicatorPropertyDisplays(false, ConfiguredIndicator.Properties.FirstOrDefault());
            }
        }

        public Zats.Services.Indicator WorkingIndicator {
            get => (Zats.Services.Indicator)WorkingNestedInstance;
            set {
                // After the clone, the next line points the working copy's Properties at the
                // incoming indicator's own list, so both objects share one property list and
                // properties added by the child editor are seen by the working copy too.
                WorkingNestedInstance = ObjectCopier.Clone(value);
                //Preserve value in case someone loads a precompiled command after we create an new indicator display
                WorkingIndicator.Properties = value.Properties;
                // The editor is rebuilt on every assignment, so its parameter controls are always
                // bound to the newest clone.
                GenerateIndicatorInstanceControls();
                RefreshBindings();
            }
        }
        #region Databound Properties
        /// <summary>
        /// Indicator ids handed in by the parent for this indicator to choose from; they are
        /// replaced on each SetIndicator or InitializeNewIndicator call.
        /// </summary>
        public List<Zats.Services.IndicatorIdNames> AvailableIdNames { get; set; } = new();
        /// <summary>
        /// Every IndicatorPropertyNames value in enum order; GetAvailablePropertyIdNames works on a
        /// clone, so this list itself is never shortened.
        /// </summary>
        public List<Zats.Services.IndicatorPropertyNames> TotalPropertyNames { get; } = Enum.GetValues<Zats.Services.IndicatorPropertyNames>().ToList();
        #endregion

        /// <summary>
        /// A property can be added only while at least one property name is still unused by this
        /// indicator; once every name is taken, adding is disabled.
        /// </summary>
        public override bool AddChildEnabled => base.AddChildEnabled && GetAvailablePropertyIdNames().Any();
        /// <summary>
        /// The add button also needs the property editor to exist and not already be holding an
        /// unsaved new property.
        /// </summary>
        public override bool AddChildButtonEnabled => AddChildEnabled && IndicatorPropertyConfig != null && !IndicatorPropertyConfig.AddMode;

        /// <summary>
        /// InitializeComponent runs first because the property list, IndicatorPropertyConfig and
        /// Buttons used below are XAML-named elements that are only created by it.
        /// </summary>
        public IndicatorConfig() {
            InitializeComponent();
            // Pairs the property list with the property editor as the child definition for
            // IndicatorProperty items.
            ChildControls.Add(new NestedChildDefinition(typeof(Zats.Services.IndicatorProperty), ConfiguredIndicatorPropertiesList, IndicatorPropertyConfig, true));
            SetAsParent();
            DefaultButtons.ParentControl = this;
            DataboundControlProperties.Add(nameof(AvailableIdNames));
            DataboundControlProperties.Add(nameof(WorkingIndicator));
        }

        /// <summary>
        /// AvailableIdNames is assigned before ConfiguredIndicator, whose setter ends in
        /// RefreshBindings, so that refresh already runs with the new id list.
        /// </summary>
        public void SetIndicator(Zats.Services.Indicator configuredIndicator, List<Zats.Services.IndicatorIdNames> availableIdNames) {
            AddMode = false;
            AvailableIdNames = availableIdNames;
            ConfiguredIndicator = configuredIndicator;
        }

        /// <summary>
        /// Starts from a blank indicator with an empty property list; when any id is available the
        /// first one is preselected, and an empty id list leaves the selection empty.
        /// </summary>
        public void InitializeNewIndicator(List<Zats.Services.IndicatorIdNames> availableIdNames) {
            AddMode = true;
            AvailableIdNames = availableIdNames;
            ConfiguredIndicator = new Zats.Services.Indicator(0, new List<Zats.Services.IndicatorProperty>(), "");
            if (AvailableIdNames.Any()) {
                AvailableIdNamesList.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// removeId is the NestedId sent by the property editor's Delete button; the list is then
        /// redrawn with events enabled and no explicit selection.
        /// </summary>
        public void RemoveIndicatorProperty(int removeId) {
            NestedControlUtils.RemoveItem(ConfiguredIndicator.Properties, removeId);
            UpdateIndicatorPropertyDisplays(false);
        }

        /// <summary>
        /// With switchToInstance true, the list is redrawn with events and the new property as the
        /// selection; with false, noEvents is set and no selection is passed.
        /// </summary>
        public void AddIndicatorProperty(Zats.Services.IndicatorProperty configuredIndicatorProperty, bool switchToInstance) {
            ConfiguredIndicator.Properties.Add(configuredIndicatorProperty);
            UpdateIndicatorPropertyDisplays(!switchToInstance, switchToInstance ? configuredIndicatorProperty : null);
        }

        /// <summary>
        /// The property editor's Apply has already copied its values into the object held in
        /// Properties, so only a redraw with noEvents is needed here.
        /// </summary>
        public void UpdateIndicatorProperty() {
            UpdateIndicatorPropertyDisplays(true);
        }

        #region Button Event Callbacks
        public void Add_Click(object sender, RoutedEventArgs e) {
            // Invalid input stops here; InputValidationWithToolTip is given the clicked button,
            // and nothing is copied.
            if (InputValidationWithToolTip((Button)sender)) {
                AddInstance();
            }
        }

        public void Apply_Click(object sender, RoutedEventArgs e) {
            if (InputValidationWithToolTip((Button)sender)) {
                ApplyInstance();
            }
        }

        public void Delete_Click(object sender, RoutedEventArgs e) {
            // After confirmation, the configured object itself is removed from the parent, matched
            // by reference rather than by id.
            if (ConfirmDeletion("Indicator")) {
                ParentControl.RemoveIndicator(ConfiguredIndicator);
            }
        }

        public void Cancel_Click(object sender, RoutedEventArgs e) {
            // Outside add mode, a fresh clone of the configured indicator replaces the working
            // copy, dropping unapplied parameter edits.
            if (!AddMode) {
                //Just restore the configured indicator 
                WorkingIndicator = ConfiguredIndicator;
            } else {
                // In add mode, the unsaved new indicator is dropped and the parent resets its list
                // selection.
                DiscardChanges = true;
                ParentControl.ResetItemSelection(InstanceType);
            }
        }

        public void ChildAdd_Click(object sender, RoutedEventArgs e) {
            // Selects the creator entry returned by GetInstanceCreator; IndicatorPropertySelected
            // treats a selected creator display by starting a new property.
            ConfiguredIndicatorPropertiesList.SelectedItem = GetInstanceCreator<IndicatorPropertyDisplay>(ConfiguredIndicatorPropertiesList);
        }
        #endregion
        
        /// <summary>
        /// Runs on property list selection. If the property currently loaded in the editor fails
        /// recursive validation, it refuses to switch and puts the old entry back. Otherwise it
        /// loads the editor in add mode, placeholder mode or edit mode for the chosen property.
        /// </summary>
        private void IndicatorPropertySelected(object sender, EventArgs e) {
            IndicatorPropertyDisplay selectedDisplay = (IndicatorPropertyDisplay)ConfiguredIndicatorPropertiesList.SelectedItem;
            if (selectedDisplay != null) {

                IndicatorPropertyDisplay? loadedDisplay = GetLoadedDisplay<IndicatorPropertyDisplay>(IndicatorPropertyConfig, ConfiguredIndicatorPropertiesList);
                // Re-selecting the already loaded display skips validation, so an invalid property
                // can still be reselected.
                if (loadedDisplay != null && selectedDisplay != loadedDisplay && !IndicatorPropertyConfig.InputValidationRecursive()) {
                    Notify("Please fix any validation errors in child instances before switching instances!");
                    ConfiguredIndicatorPropertiesList.SelectedItem = loadedDisplay;
                    return;
                }
                if (selectedDisplay.IsCreator) {
                    IndicatorPropertyConfig.InitializeNewIndicatorProperty(GetAvailablePropertyIdNames());
                } else if (selectedDisplay.IsPlaceholder) {
                    IndicatorPropertyConfig.SetAsPlaceholder();
                } else {
                    // The property's own IdName is passed as selected, so it stays in the offered
                    // names while every other used name is removed.
                    IndicatorPropertyConfig.SetIndicatorProperty(selectedDisplay.IndicatorProperty, GetAvailablePropertyIdNames(selectedDisplay.IndicatorProperty.IdName));
                }
                RefreshBindings();
            }
        }

        /// <summary>
        /// Starts from a clone of TotalPropertyNames and removes each name used by an existing
        /// property, except selectedPropertyName. For example, with three names where properties
        /// use the first two, editing the second property offers the second and third; a new
        /// property (null) gets only the third. A null ConfiguredIndicator yields an empty list.
        /// </summary>
        private List<Zats.Services.IndicatorPropertyNames> GetAvailablePropertyIdNames(Zats.Services.IndicatorPropertyNames? selectedPropertyName = null) {
            if (ConfiguredIndicator == null) {
                return new();
            }
            var allNames = ObjectCopier.Clone(TotalPropertyNames);
            foreach (var indicatorProperty in ConfiguredIndicator.Properties) {
                if (indicatorProperty.IdName != selectedPropertyName) {
                    allNames.Remove(indicatorProperty.IdName);
                }
            }
            return allNames;
        }

        /// <summary>
        /// Redraws ConfiguredIndicatorPropertiesList from ConfiguredIndicator.Properties, passes
        /// the current AddChildEnabled state, and wires IndicatorPropertySelected as the selection
        /// handler.
        /// </summary>
        private void UpdateIndicatorPropertyDisplays(bool noEvents = false, Zats.Services.IndicatorProperty selectedIndicatorProperty = null) {
            UpdateDisplays<IndicatorPropertyDisplay, Zats.Services.IndicatorProperty>(ConfiguredIndicatorPropertiesList, ConfiguredIndicator.Properties, AddChildEnabled, IndicatorPropertySelected, noEvents, selectedIndicatorProperty);
        }

        private void GenerateIndicatorInstanceControls() {
            IndicatorConfigParams.Children.Clear();
            // The panel is cleared first, so Children[0] on the next line is always the parameter
            // list just inserted.
            IndicatorConfigParams.Children.Insert(0, new GenericParameterList<Zats.Services.Indicator>(WorkingIndicator, CommandClassModel, Mode));
            GenericParameters = (IParameterList)IndicatorConfigParams.Children[0];
        }

        protected override void AddInstance(bool switchToInstance = true) {
            // Copies the working values onto ConfiguredIndicator and clears AddMode before the
            // parent adds the object to its list.
            ObjectCopier.CopyProperties(WorkingIndicator, ConfiguredIndicator);
            AddMode = false;
            ParentControl.AddIndicator(ConfiguredIndicator, switchToInstance);
        }

        protected override void ApplyInstance() {
            // Copies the working values onto the configured object already in the parent's list,
            // then the parent only redraws.
            ObjectCopier.CopyProperties(WorkingIndicator, ConfiguredIndicator);
            ParentControl.UpdateIndicator();
        }
    }
}
