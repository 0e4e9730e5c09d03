/*
 * Edits one multilevel sensor scale inside a parent MultilevelSensorTypeConfig. Callers start it
 * with SetScale for an existing scale or InitializeNewScale for a new one. Both set
 * AvailableScales first, because setting ConfiguredScale runs the WorkingScale setter, which looks
 * the scale up in that list. Edits go to WorkingScale, which is set from ConfiguredScale through
 * ObjectCopier.Clone. They reach ConfiguredScale only when Add or Apply copies them over and calls
 * the parent's AddScale or UpdateScale; Delete and Cancel also call back into the parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows;
using System.Windows.Controls;

using Zats.Services;

using EmulatorFrontendWpf.ZatsServices;

using EmulatorFrontendWpf.Utils;
using EmulatorFrontendWpf.Utils.ControlUtils;

namespace EmulatorFrontendWpf.Controls.CommandParameters.MultilevelSensor
{
    public partial class MultilevelSensorScaleConfig : NestedControlBase, INestedControlWithButtons
    {
        #region Properties

        public override MultilevelSensorTypeConfig ParentControl => (MultilevelSensorTypeConfig)base.ParentControl;

        #endregion

        #region Bindable Properties

        public NestedControlDefaultButtons DefaultButtons => Buttons;

        public MultilevelSensorScale ConfiguredScale
        {
            get => (MultilevelSensorScale)ConfiguredNestedInstance;
            set
            {
                ConfiguredNestedInstance = value;
                // Setting the configured scale also resets the working scale from it, which drops
                // any unsaved edits; Cancel in edit mode relies on this.
                WorkingScale = ConfiguredScale;
            }
        }

        public MultilevelSensorScale WorkingScale
        {
            get => (MultilevelSensorScale)WorkingNestedInstance;
            set
            {
                WorkingNestedInstance = ObjectCopier.Clone(value);

                if (IsInitialized)
                {
                    // ScaleSelected is detached while the template is looked up, so a list
                    // selection change during this step does not run it. The IsInitialized checks
                    // leave the list alone before the control is initialized.
                    AvailableScalesList.SelectionChanged -= ScaleSelected;
                }
                ScaleTemplate = AvailableScales.FirstOrDefault(st => st.NestedId == WorkingScale.NestedId);
                if (IsInitialized)
                {
                    AvailableScalesList.SelectionChanged += ScaleSelected;
                }

                // With no match, as for a new scale whose NestedId is -1, the first available
                // scale becomes the template, so AvailableScales must not be empty here.
                if (ScaleTemplate is null)
                {
                    ScaleTemplate = AvailableScales.First();
                }

                RefreshBindings();
            }
        }
        public MultilevelSensorScale ScaleTemplate { get; set; }

        private List<MultilevelSensorScale> availableScales = new List<MultilevelSensorScale>();
        public List<MultilevelSensorScale> AvailableScales
        {
            get => availableScales;
            set
            {
                availableScales = value;
                RefreshBindings();
            }
        }

        /// <summary>
        /// NestedId -1 marks a scale whose kind is not chosen yet; a null WorkingScale compares as
        /// not -1 and counts as selected.
        /// </summary>
        public bool ScaleIsSelected => WorkingScale?.NestedId != -1;
        /// <summary>
        /// Trace: zero available scales gives false; one gives true only while the working scale is
        /// still -1; two or more give true.
        /// </summary>
        public bool ScaleIsSelectable
        {
            get
            {
                if (AvailableScales.Count <= 1)
                {
                    return (WorkingScale?.NestedId == -1 && AvailableScales.Any());
                }
                return true;
            }
        }

        #endregion

        #region Overrides

        public override bool AddEnabled => base.AddEnabled && ScaleIsSelected;

        #endregion

        #region Constructors

        public MultilevelSensorScaleConfig()
        {
            InitializeComponent();

            DefaultButtons.ParentControl = this;

            // Inputs are registered under keys for validation, and property names are listed as
            // strings, so they must match the properties above if renamed.
            ValidatedInputs.Add("Precision", scalePrecision);
            ValidatedInputs.Add("Value", scaleValue);

            DataboundControlProperties.Add("WorkingScale");
            DataboundControlProperties.Add("ScaleTemplate");
            DataboundControlProperties.Add("AvailableScales");
            DataboundControlProperties.Add("ScaleIsSelected");
            DataboundControlProperties.Add("ScaleIsSelectable");
        }

        #endregion

        #region Command Parameter Interface Methods

        public void SetScale(MultilevelSensorScale configuredScale, List<MultilevelSensorScale> availableScales)
        {
            AddMode = false;
            AvailableScales = availableScales;
            ConfiguredScale = configuredScale;
        }

        public void InitializeNewScale(List<MultilevelSensorScale> availableScales)
        {
            AddMode = true;
            AvailableScales = availableScales;
            ConfiguredScale = new MultilevelSensorScale("", -1, 0);
        }

        #endregion

        #region Event Handlers

        private void ScaleSelected(object sender, EventArgs e)
        {
            MultilevelSensorScale selectedScale = (MultilevelSensorScale)AvailableScalesList.SelectedItem;

            if (selectedScale is not null)
            {
                // If the nested ID was '-1' then the user is trying to create a new Scale so initialise one
                if (WorkingScale.NestedId == -1)
                {
                    // Going through the setter replaces the whole working scale, re-finds the
                    // template and refreshes bindings.
                    WorkingScale = selectedScale;
                }
                // Otherwise, they've just switched instances of things that aren't finished so update their work-in-progress Scale
                else
                {
                    // Only the identity fields come from the chosen template; other values already
                    // entered in the working scale are kept.
                    WorkingScale.Name = selectedScale.Name;
                    WorkingScale.NestedId = selectedScale.NestedId;
                    WorkingScale.MinVersion = selectedScale.MinVersion;

                }
            }
        }

        #endregion

        #region Button Actions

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
            if (ConfirmDeletion("Sensor Scale"))
            {
                ParentControl.RemoveScale(ConfiguredScale);
            }
        }

        public void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // In edit mode the working scale is rebuilt from the configured one; in add mode
            // nothing is kept and the parent resets its item selection instead.
            if (!AddMode)
            {
                WorkingScale = ConfiguredScale;
            }
            else
            {
                DiscardChanges = true;
                ParentControl.ResetItemSelection(InstanceType);
            }
        }

        #endregion

        #region Instance Editing

        protected override void AddInstance(bool switchToInstance = true)
        {
            ObjectCopier.CopyProperties(WorkingScale, ConfiguredScale);

            // AddMode is cleared before the parent is told, since the parent's
            // AddChildButtonEnabled requires ScaleConfig not to be in add mode.
            AddMode = false;

            // ConfiguredScale is not reassigned here, so the parent receives the same object this
            // control holds.
            ParentControl.AddScale(ConfiguredScale, switchToInstance);
        }

        protected override void ApplyInstance()
        {
            ObjectCopier.CopyProperties(WorkingScale, ConfiguredScale);

            // The parent's UpdateScale calls UpdateType on its own parent and rebuilds the scale
            // entries with noEvents true.
            ParentControl.UpdateScale();
        }

        #endregion
    }
}
