/*
 * Keeps the list of configured multilevel sensor types and drives a list of type displays together
 * with one TypeConfig editor. Setting ConfiguredTypes rebuilds the displays. Selecting a display
 * loads the editor with that type, with a fresh type for the creator entry, or with a placeholder.
 * The editor gets the supported types that are not yet configured. AddType, RemoveType and
 * UpdateType change the shared list and then rebuild the displays, so the list and the displays
 * stay in step.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using EmulatorFrontendWpf.Models;
using EmulatorFrontendWpf.Utils;
using EmulatorFrontendWpf.Utils.ControlUtils;
using Zats.Services;

#endregion Usings

namespace EmulatorFrontendWpf.Controls.CommandParameters.MultilevelSensor;

/// <summary>
///     Interaction logic for MultilevelSensorConfig.xaml
/// </summary>
public partial class MultilevelSensorConfig
{
    private List<MultilevelSensorType> configuredTypes = new();

    private NestedControlUtils.ControlMode _mode;

    public override NestedControlUtils.ControlMode Mode
    {
        get => _mode;
        set
        {
            _mode = value;
            // Refreshing right away lets mode-dependent bindings re-evaluate for the new mode.
            RefreshBindings();
        }
    }

    public override bool IsNestedRoot => true;

    public override CommandClassModel CommandClassModel { get; set; }

    public List<MultilevelSensorType> ConfiguredTypes
    {
        get => configuredTypes;
        set
        {
            configuredTypes = value;
            // The first pass selects the first configured type, which is null when the list is
            // empty, and raises selection events so the editor loads it. The second pass rebuilds
            // with the default arguments.
            UpdateTypeDisplays(false, ConfiguredTypes.FirstOrDefault());
            UpdateTypeDisplays();
        }
    }

    public List<MultilevelSensorType> TotalTypes { get; } = MultilevelSensorType.GetAllSupportedTypesAndScales();
    public List<MultilevelSensorType> AvailableTypes { get; set; } = new();

    public override bool AddChildEnabled
    {
        // Adding is allowed only while at least one supported type is still unconfigured. Once
        // every entry of TotalTypes is configured, Any() is false and adding is disabled.
        get => base.AddChildEnabled 
               && NestedControlUtils.CalculateAvailableItems(TotalTypes, ConfiguredTypes).Any();
    }

    /// <summary>
    /// The button also needs an editor that is not already holding a new, unsaved type.
    /// </summary>
    public override bool AddChildButtonEnabled => AddChildEnabled
                                                  && TypeConfig != null 
                                                  && !TypeConfig.AddMode;

    public MultilevelSensorConfig(
        List<MultilevelSensorType> configuredTypes,
        CommandClassModel commandClassModel,
        NestedControlUtils.ControlMode mode = NestedControlUtils.ControlMode.Configure
    )
    {
        CommandClassModel = commandClassModel;
        Mode = mode;
        InitializeComponent();

        // Pairs the display list with the editor for MultilevelSensorType items, so the base class
        // knows which list and form belong together.
        ChildControls.Add(new NestedChildDefinition(typeof(MultilevelSensorType), ConfiguredTypesList, TypeConfig));

        SetAsParent();

        Tag = "Sensor Types";
        // Assigned last because the setter rebuilds ConfiguredTypesList, which exists only after
        // InitializeComponent.
        ConfiguredTypes = configuredTypes;
    }

    public void RemoveType(MultilevelSensorType configuredType)
    {
        ConfiguredTypes.Remove(configuredType);
        UpdateTypeDisplays();
    }

    public void AddType(MultilevelSensorType configuredType, bool switchToInstance)
    {
        ConfiguredTypes.Add(configuredType);
        // When switching, events stay on and the new type is selected so the editor loads it.
        // Otherwise events are suppressed and nothing is selected.
        UpdateTypeDisplays(!switchToInstance, switchToInstance ? configuredType : null);
    }

    public void UpdateType()
    {
        UpdateTypeDisplays(true);
    }

    public void ChildAdd_Click(object sender, RoutedEventArgs e)
    {
        // Selecting the creator entry raises TypeSelected, which takes the IsCreator branch and
        // starts a new type.
        ConfiguredTypesList.SelectedItem = NestedControlBase.GetInstanceCreator<TypeDisplay>(ConfiguredTypesList);
    }

    private void TypeSelected(object sender, EventArgs e)
    {
        var selectedDisplay = (TypeDisplay)ConfiguredTypesList.SelectedItem;
        if (selectedDisplay != null)
        {
            var currentFormType = NestedControlBase.GetLoadedDisplay<TypeDisplay>(TypeConfig, ConfiguredTypesList);
            // Moving away from a loaded instance whose editor fails recursive validation is
            // refused, and the selection goes back to that instance.
            if (currentFormType != null && selectedDisplay != currentFormType && !TypeConfig.InputValidationRecursive())
            {
                Notify("Please fix any validation errors in child instances before switching instances!");
                ConfiguredTypesList.SelectedItem = currentFormType;
                return;
            }
            if (selectedDisplay.IsCreator)
            {
                TypeConfig.InitializeNewType(NestedControlUtils.CalculateAvailableItems(TotalTypes, ConfiguredTypes));
            }
            else if (selectedDisplay.IsPlaceholder)
            {
                TypeConfig.SetAsPlaceholder();
            }
            else
            {
                // The selected type is passed along with the totals and the configured list when
                // the choices are computed.
                TypeConfig.SetType(selectedDisplay.Type,
                    NestedControlUtils.CalculateAvailableItems(TotalTypes, ConfiguredTypes, selectedDisplay.Type));
            }
            // Bindings such as AddChildButtonEnabled depend on the editor's new AddMode.
            RefreshBindings();
        }
    }

    private void UpdateTypeDisplays(bool noEvents = false, MultilevelSensorType selectedType = null)
    {
        UpdateDisplays<TypeDisplay, MultilevelSensorType>(
            ConfiguredTypesList,
            ConfiguredTypes,
            AddChildEnabled,
            TypeSelected,
            noEvents,
            selectedType
        );
    }

    private new void Panel_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        base.Panel_SizeChanged(sender, e);
    }
}
