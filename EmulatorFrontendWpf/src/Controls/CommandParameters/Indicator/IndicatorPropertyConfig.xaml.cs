/*
 * Edits a single indicator property and is the lowest level under IndicatorConfig. IndicatorConfig
 * loads a property with SetIndicatorProperty or InitializeNewIndicatorProperty. The
 * ConfiguredIndicatorProperty setter stores it and clones it into WorkingIndicatorProperty, which
 * rebuilds the parameter editor over the clone. Add and Apply copy the working values onto the
 * configured object and then call AddIndicatorProperty or UpdateIndicatorProperty on the parent.
 * Delete reports the property's NestedId, and Cancel either restores the clone or drops a new
 * property.
 */
using EmulatorFrontendWpf.Models;
using EmulatorFrontendWpf.Services;
using EmulatorFrontendWpf.Utils;
using EmulatorFrontendWpf.Utils.ControlUtils;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using static EmulatorFrontendWpf.Utils.ControlUtils.NestedControlUtils;

namespace EmulatorFrontendWpf.Controls.CommandParameters.Indicator {
    /// <summary>
    /// Interaction logic for IndicatorPropertyConfig.xaml
    /// </summary>
    public partial class IndicatorPropertyConfig : NestedControlBase, INestedControlWithButtons {
        /// <summary>
        /// The cast throws unless the parent is an IndicatorConfig; every button that commits or
        /// deletes reports to it.
        /// </summary>
        public override IndicatorConfig ParentControl => (IndicatorConfig)base.ParentControl;
        public NestedControlDefaultButtons DefaultButtons => Buttons;
        /// <summary>
        /// Assigning here always replaces the working copy too, so unapplied edits in the editor
        /// are lost.
        /// </summary>
        public Zats.Services.IndicatorProperty ConfiguredIndicatorProperty {
            get => (Zats.Services.IndicatorProperty)ConfiguredNestedInstance;
            set {
                ConfiguredNestedInstance = value;
                WorkingIndicatorProperty = ConfiguredIndicatorProperty;
            }
        }

        public Zats.Services.IndicatorProperty WorkingIndicatorProperty {
            get => (Zats.Services.IndicatorProperty)WorkingNestedInstance;
            set {
                // Every assignment clones the value and rebuilds the editor, so the controls never
                // edit the configured object directly.
                WorkingNestedInstance = ObjectCopier.Clone(value);
                GenerateIndicatorPropertyControls();
                RefreshBindings();
            }
        }
        #region Databound Properties
        public List<Zats.Services.IndicatorPropertyNames> AvailablePropertyIdNames { get; set; } = new();
        #endregion

        public IndicatorPropertyConfig() {
            InitializeComponent();
            DefaultButtons.ParentControl = this;
            DataboundControlProperties.Add(nameof(AvailablePropertyIdNames));
            DataboundControlProperties.Add(nameof(WorkingIndicatorProperty));
        }

        /// <summary>
        /// The name list is set before ConfiguredIndicatorProperty, whose setter refreshes
        /// bindings, so the refresh already has the new names. The list comes from IndicatorConfig
        /// and includes this property's own name.
        /// </summary>
        public void SetIndicatorProperty(Zats.Services.IndicatorProperty configuredIndicatorProperty, List<Zats.Services.IndicatorPropertyNames> availablePropertyIdNames) {
            AddMode = false;
            AvailablePropertyIdNames = availablePropertyIdNames;
            ConfiguredIndicatorProperty = configuredIndicatorProperty;
        }

        /// <summary>
        /// Starts a blank property and preselects the first free name when there is one; an empty
        /// list leaves the name selection empty.
        /// </summary>
        public void InitializeNewIndicatorProperty(List<Zats.Services.IndicatorPropertyNames> availablePropertyIdNames) {
            AddMode = true;
            AvailablePropertyIdNames = availablePropertyIdNames;
            ConfiguredIndicatorProperty = new Zats.Services.IndicatorProperty(0, 0);
            if (AvailablePropertyIdNames.Any()) {
                AvailablePropertyIdNamesList.SelectedIndex = 0;
            }
        }

        #region Button Event Callbacks
        public void Add_Click(object sender, RoutedEventArgs e) {
            // Nothing is committed unless validation of the clicked button's editor passes.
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
            // After confirmation, IndicatorConfig removes the property by its NestedId and redraws
            // its list.
            if (ConfirmDeletion("Indicator Property")) {
                ParentControl.RemoveIndicatorProperty(ConfiguredIndicatorProperty.NestedId);
            }
        }

        public void Cancel_Click(object sender, RoutedEventArgs e) {
            // Outside add mode, a fresh clone of the configured property replaces the working
            // copy, dropping unapplied edits.
            if (!AddMode) {
                //Just restore the configured indicator property 
                WorkingIndicatorProperty = ConfiguredIndicatorProperty;
            } else {
                // In add mode, the unsaved new property is dropped and IndicatorConfig resets its
                // list selection.
                DiscardChanges = true;
                ParentControl.ResetItemSelection(InstanceType);
            }
        }
        #endregion

        /// <summary>
        /// Clearing before the insert keeps Children[0] the parameter list just created, which is
        /// then stored as GenericParameters.
        /// </summary>
        private void GenerateIndicatorPropertyControls() {
            IndicatorPropertyConfigParams.Children.Clear();
            IndicatorPropertyConfigParams.Children.Insert(0, new GenericParameterList<Zats.Services.IndicatorProperty>(WorkingIndicatorProperty, CommandClassModel, Mode));
            GenericParameters = (IParameterList)IndicatorPropertyConfigParams.Children[0];
        }

        protected override void AddInstance(bool switchToInstance = true) {
            // AddMode is cleared before handing the property to IndicatorConfig, which appends it
            // to ConfiguredIndicator.Properties.
            ObjectCopier.CopyProperties(WorkingIndicatorProperty, ConfiguredIndicatorProperty);
            AddMode = false;
            ParentControl.AddIndicatorProperty(ConfiguredIndicatorProperty, switchToInstance);
        }

        protected override void ApplyInstance() {
            // The object already sits in the parent's list, so copying the values in place and
            // asking for a redraw is enough.
            ObjectCopier.CopyProperties(WorkingIndicatorProperty, ConfiguredIndicatorProperty);
            ParentControl.UpdateIndicatorProperty();
        }
    }
}
