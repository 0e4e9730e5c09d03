/*
 * Edits one multilevel sensor type and the scales configured on it, under a parent
 * MultilevelSensorConfig. Selecting an entry in ConfiguredScalesList loads the child ScaleConfig
 * through InitializeNewScale, SetAsPlaceholder or SetScale. The child reports back through
 * AddScale, RemoveScale and UpdateScale, and each of these calls the parent's UpdateType and
 * rebuilds the scale entries. SetType and InitializeNewType must fill AvailableTypes before
 * ConfiguredType, because the WorkingType setter searches that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using Zats.Services;

using EmulatorFrontendWpf.ZatsServices;

using EmulatorFrontendWpf.Utils;
using EmulatorFrontendWpf.Utils.ControlUtils;

namespace EmulatorFrontendWpf.Controls.CommandParameters.MultilevelSensor
{
    public partial class MultilevelSensorTypeConfig : NestedControlBase
    {
        #region Properties

        public override MultilevelSensorConfig ParentControl => (MultilevelSensorConfig)base.ParentControl;

        #endregion

        #region Bindable Properties

        public MultilevelSensorType ConfiguredType
        {
            get => (MultilevelSensorType)ConfiguredNestedInstance;
            set
            {
                ConfiguredNestedInstance = value;
                WorkingType = ConfiguredType;
            }
        }

        public MultilevelSensorType WorkingType
        {
            get => (MultilevelSensorType)WorkingNestedInstance;
            set
            {
                WorkingNestedInstance = ObjectCopier.Clone(value);
                // After the clone, the working type's Scales is pointed at the same list object as
                // value.Scales, so that list is shared rather than duplicated.
                WorkingType.Scales = value.Scales;

                if (IsInitialized)
                {
                    // TypeSelected is detached while the template is looked up, so a selection
                    // change during this step does not run it. The IsInitialized checks skip the
                    // list before initialization.
                    AvailableTypesList.SelectionChanged -= TypeSelected;
                }
                TypeTemplate = AvailableTypes.FirstOrDefault(st => st.NestedId == WorkingType.NestedId);
                if (IsInitialized)
                {
                    AvailableTypesList.SelectionChanged += TypeSelected;
                }

                if (TypeTemplate is null)
                {
                    // With no match, as for a new type with NestedId -1, the first available type
                    // becomes the template, so AvailableTypes must not be empty. TypeSelected is
                    // then called directly. If the list has a selected item, it re-enters this
                    // setter with a copy of that type whose Scales are emptied.
                    TypeTemplate = AvailableTypes.First();

                    TypeSelected(AvailableTypesList, EventArgs.Empty);
                }

                // The scale entries are built from ConfiguredType's scales, not the working
                // type's, with the first one, or none, preselected and noEvents false.
                UpdateScaleDisplays(false, ConfiguredType.Scales.FirstOrDefault());

                RefreshBindings();
            }
        }
        public MultilevelSensorType TypeTemplate { get; set; }

        public bool TypeIsSelected => WorkingType?.NestedId != -1;

        #endregion

        #region Overrides

        public override bool AddEnabled => base.AddEnabled && TypeIsSelected;

        public override bool AddChildEnabled
        {
            get
            {
                if (base.AddChildEnabled)
                {
                    // This is true only when the base allows it and CalculateAvailableItems
                    // returns any item for the template's scales and the already configured
                    // scales.
                    return NestedControlUtils.CalculateAvailableItems(TypeTemplate?.Scales, ConfiguredType?.Scales).Any();
                }

                return false;
            }
        }

        /// <summary>
        /// The add-scale button stays off while the child editor is itself in add mode, so only one
        /// new scale can be started at a time.
        /// </summary>
        public override bool AddChildButtonEnabled => AddChildEnabled && ScaleConfig is not null && !ScaleConfig.AddMode;

        #endregion

        #region Constructors

        public MultilevelSensorTypeConfig()
        {
            InitializeComponent();

            // ScaleConfig is registered as the child editor for MultilevelSensorScale items before
            // SetAsParent runs.
            ChildControls.Add(new(typeof(MultilevelSensorScale), ConfiguredScalesList, ScaleConfig));

            SetAsParent();

            DataboundControlProperties.Add("AddMode");
            DataboundControlProperties.Add("WorkingType");
            DataboundControlProperties.Add("TypeTemplate");
            DataboundControlProperties.Add("TypeIsSelected");
        }

        #endregion

        #region Command Parameter Interface Methods

        public void SetType(MultilevelSensorType configuredType, List<MultilevelSensorType> availableTypes)
        {
            AddMode = false;
            AvailableTypes = availableTypes;
            // AvailableTypes is an auto-property that raises nothing itself, so the change is
            // announced by name before ConfiguredType runs the setter.
            RaisePropertyChanged("AvailableTypes");
            ConfiguredType = configuredType;
        }

        public void InitializeNewType(List<MultilevelSensorType> availableTypes)
        {
            AddMode = true;
            AvailableTypes = availableTypes;
            RaisePropertyChanged("AvailableTypes");
            // A type with NestedId -1 and an empty scale list makes the WorkingType setter fall
            // back to the first available type.
            ConfiguredType = new MultilevelSensorType("", -1, new(), 0);
        }

        public void RemoveScale(MultilevelSensorScale scale)
        {
            NestedControlUtils.RemoveItem(ConfiguredType.Scales, scale);
            ParentControl.UpdateType();
            UpdateScaleDisplays();
        }

        public void AddScale(MultilevelSensorScale configuredScale, bool switchToInstance)
        {
            ConfiguredType.Scales.Add(configuredScale);
            ParentControl.UpdateType();
            // When switchToInstance is true, the new scale is selected with events on. When it is
            // false, the entries are rebuilt with noEvents true and no selection.
            UpdateScaleDisplays(!switchToInstance, switchToInstance ? configuredScale : null);
        }

        public void UpdateScale()
        {
            ParentControl.UpdateType();
            // Rebuilds the entries with noEvents true and no selection passed.
            UpdateScaleDisplays(true);
        }

        public List<MultilevelSensorType> AvailableTypes { get; set; } = new();

        #endregion

        #region Event Handlers

        private void TypeSelected(object sender, EventArgs e)
        {
            var selectedType = (MultilevelSensorType)AvailableTypesList.SelectedItem;
            if (selectedType is not null)
            {
                var newType = ObjectCopier.Clone(selectedType);
                newType.Scales.Clear();
                WorkingType = newType;
            }
        }

        #endregion

        #region Button Actions

        public void ChildAdd_Click(object sender, RoutedEventArgs e)
        {
            // Selecting the creator entry leads ScaleSelected, when attached, into its IsCreator
            // branch.
            ConfiguredScalesList.SelectedItem = GetInstanceCreator<ScaleDisplay>(ConfiguredScalesList);
        }

        private void ScaleSelected(object sender, EventArgs e)
        {
            var selectedItem = (ScaleDisplay)ConfiguredScalesList.SelectedItem;
            if (selectedItem is not null)
            {
                var oldItem = GetLoadedDisplay<ScaleDisplay>(ScaleConfig, ConfiguredScalesList);
                // Switching away from a scale with invalid input is refused and the old item is
                // selected again; the item that was clicked is not loaded.
                if (oldItem is not null && selectedItem != oldItem && !ScaleConfig.InputValidationRecursive())
                {
                    Notify("Please fix any validation errors in child instances before switching instances!");
                    ConfiguredScalesList.SelectedItem = oldItem;
                    return;
                }

                if (selectedItem.IsCreator)
                {
                    // A new scale is offered only what CalculateAvailableItems returns for the
                    // template's scales against the type's current scales.
                    ScaleConfig.InitializeNewScale(NestedControlUtils.CalculateAvailableItems(TypeTemplate?.Scales, ConfiguredType?.Scales));
                }
                else if (selectedItem.IsPlaceholder)
                {
                    ScaleConfig.SetAsPlaceholder();
                }
                else
                {
                    // For an existing scale, the scale itself is passed as a third argument to
                    // CalculateAvailableItems, unlike in the creator branch.
                    ScaleConfig.SetScale(selectedItem.Scale,
                                          NestedControlUtils.CalculateAvailableItems(TypeTemplate?.Scales,
                                                                                      ConfiguredType?.Scales,
                                                                                      selectedItem.Scale));
                }

                RefreshBindings();
            }
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            // AddInstance copies the working type onto ConfiguredType, clears AddMode and hands
            // the type to the parent's AddType.
            AddInstance();
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            if (ConfirmDeletion("Sensor Type"))
            {
                ParentControl.RemoveType(ConfiguredType);
            }
        }

        #endregion

        #region Helpers

        private void UpdateScaleDisplays(bool noEvents = false, MultilevelSensorScale selectedScale = null)
        {
            // Builds ScaleDisplay entries for ConfiguredType.Scales, passing AddChildEnabled,
            // ScaleSelected as the selection handler, and the noEvents and selection arguments.
            this.UpdateDisplays<ScaleDisplay, MultilevelSensorScale>(ConfiguredScalesList,
                                                 ConfiguredType.Scales,
                                                 AddChildEnabled,
                                                 ScaleSelected,
                                                 noEvents,
                                                 selectedScale);
        }

        #endregion

        #region Instance Editing

        protected override void AddInstance(bool switchToInstance = true)
        {
            ObjectCopier.CopyProperties(WorkingType, ConfiguredType);

            AddMode = false;

            ParentControl.AddType(ConfiguredType, switchToInstance);
        }

        protected override void ApplyInstance()
        {
            // Scale changes already reach ConfiguredType.Scales through AddScale and RemoveScale,
            // so applying only tells the parent to update.
            ParentControl.UpdateType();
        }

        #endregion
    }
}
