using System.Windows;
using System.Windows.Controls;
using EmulatorFrontendWpf.Models;
using EmulatorFrontendWpf.Utils;
using EmulatorFrontendWpf.Utils.ControlUtils;
using Zats.Services;
using static EmulatorFrontendWpf.Utils.ControlUtils.NestedControlUtils;

namespace EmulatorFrontendWpf.Controls.CommandParameters.BarrierOperator;

/// <summary>
/// Interaction logic for BarrierOperatorConfig.xaml.
/// </summary>
public partial class BarrierOperatorConfig : NestedControlBase
{
    private ControlMode _mode;

    #region Properties
    /// <inheritdoc/>
    public override ControlMode Mode
    {
        get => _mode;
        set
        {
            _mode = value;
            RefreshBindings();
        }
    }

    /// <inheritdoc/>
    public override CommandClassModel CommandClassModel { get; set; }

    /// <summary>
    /// Gets or sets the configured Barrier Operator support data.
    /// </summary>
    public BarrierOperatorSupportData ConfiguredSupportData
    {
        get => (BarrierOperatorSupportData)SupportDataInstance;
        set
        {
            SupportDataInstance = value;
            // Events are left on here so the first subsystem, if any, is loaded into the editor
            // through TypeSelected.
            UpdateSubsystemDisplays(false, ConfiguredSupportData.SupportedSubsystemTypes.FirstOrDefault());
            RefreshBindings();
        }
    }

    /// <summary>
    /// Only enables adding children when more subsystem types are available.
    /// </summary>
    public override bool AddChildEnabled => base.AddChildEnabled && GetAvailableTypes().Any();

    /// <summary>
    /// Special override that only enables when the working subsystem is not an instance.
    /// </summary>
    public override bool AddChildButtonEnabled => AddChildEnabled && TypeConfig is not null && !TypeConfig.AddMode;

    /// <summary>
    /// Gets a list of all supported Barrier Operator subsystem types.
    /// </summary>
    public List<BarrierOperatorSubsystemTypes> TotalSubsystemTypes { get; } = BarrierOperatorSubsystem.GetAllSupportedTypes();
    #endregion

    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="BarrierOperatorConfig"/> class (used by the XAML processor).
    /// </summary>
    public BarrierOperatorConfig(BarrierOperatorSupportData configuredSupportData, CommandClassModel commandClassModel, ControlMode mode = ControlMode.Configure)
    {
        CommandClassModel = commandClassModel;
        // Mode is set before InitializeComponent so bindings created by the XAML already see the
        // requested mode.
        Mode = mode;

        InitializeComponent();

        // The child registration needs TypeConfig and ConfiguredTypesList, so it must come after
        // InitializeComponent and before the support data is assigned.
        ChildControls.Add(new(typeof(BarrierOperatorSubsystem), ConfiguredTypesList, TypeConfig));
        SetAsParent();
        Tag = "Barrier Operator Subsystem Types";

        // Assigning support data last fills the list only once the child control is registered and
        // the parent link is set.
        ConfiguredSupportData = configuredSupportData;
    }
    #endregion

    #region Methods
    /// <summary>
    /// Removes the supplied subsystem from the list of supported subsystems.
    /// </summary>
    /// <param name="subsystem">The subsystem to remove from the support list.</param>
    public void RemoveSubsystem(BarrierOperatorSubsystem subsystem)
    {
        NestedControlUtils.RemoveItem(ConfiguredSupportData.SupportedSubsystemTypes, subsystem);
        UpdateSubsystemDisplays();
    }

    /// <summary>
    /// Adds the supplied subsystem to the list of supported subsystems.   This method is typically called from a child control on its parent to cause the parent to add/remove/update.
    /// </summary>
    /// <param name="configuredSubsystem">The subsystem to add to the supported subsystems collection.</param>
    /// <param name="switchToInstance">Indicates whether or not to switch the active instance (from the creator object) to the supplied instance.</param>
    public void AddSubsystem(BarrierOperatorSubsystem configuredSubsystem, bool switchToInstance)
    {
        ConfiguredSupportData.SupportedSubsystemTypes.Add(configuredSubsystem);
        // When not switching, events are suppressed so the editor keeps its current entry instead
        // of reloading.
        UpdateSubsystemDisplays(!switchToInstance, switchToInstance ? configuredSubsystem : null);
    }

    /// <summary>
    /// Update the displays to match the current subsystem.  This is typically called after a child element's contents change.
    /// </summary>
    public void UpdateSubsystem()
    {
        // Events are suppressed so applying changes does not re-run selection and reset the
        // editor.
        UpdateSubsystemDisplays(true);
    }

    /// <summary>
    /// Handles the ChildAdd button click event by switching to the instance creation entry.
    /// </summary>
    public void ChildAdd_Click(object sender, RoutedEventArgs e)
    {
        // We know that the creator instance will exist because we should only be able to get here if more subsystems are available to add.
        ConfiguredTypesList.SelectedItem = GetInstanceCreator<SubsystemDisplay>(ConfiguredTypesList)!;
    }

    /// <summary>
    /// Handles the selection change event for the subsystem type and updates it.
    /// </summary>
    private void TypeSelected(object sender, EventArgs e)
    {
        SubsystemDisplay? newSelection = (SubsystemDisplay?)ConfiguredTypesList.SelectedItem;
        if(newSelection is not null)
        {
            SubsystemDisplay? formerSelection = GetLoadedDisplay<SubsystemDisplay>(TypeConfig, ConfiguredTypesList);
            // Switching away is blocked while the loaded entry fails validation; reselecting the
            // same entry is always allowed.
            if(formerSelection is not null && newSelection != formerSelection && !TypeConfig.InputValidationRecursive())
            {
                Notify("Please fix any validation errors in child instances before switching instances!");
                // Restoring the former selection raises TypeSelected again, but validation is
                // skipped because new and former then match.
                ConfiguredTypesList.SelectedItem = formerSelection;
                return;
            }

            if(newSelection.IsCreator)
            {
                TypeConfig.InitializeNewSubsystem(GetAvailableTypes());
            }
            else if(newSelection.IsPlaceholder)
            {
                TypeConfig.SetAsPlaceholder();
            }
            else
            {
                // The entry's own type is kept in the list so its type drop-down can still show
                // it.
                TypeConfig.SetSubsystem(newSelection.Subsystem, GetAvailableTypes(newSelection.Subsystem.SubsystemType));
            }

            RefreshBindings();
        }
    }

    /// <summary>
    /// Gets the list of available subsystem types from the list of total types by filtering out any types that are already in use other than the specified type.
    /// </summary>
    /// <param name="selectedType">The current selected type (not filtered out).</param>
    private List<BarrierOperatorSubsystemTypes> GetAvailableTypes(BarrierOperatorSubsystemTypes? selectedType = null)
    {
        if(ConfiguredSupportData is null)
        {
            // The constructor assigns support data after the child is registered, so this guard
            // returns an empty list for any call made before then.
            return new();
        }

        // The total list is cloned so removals never change TotalSubsystemTypes.
        List<BarrierOperatorSubsystemTypes> availableTypes = TotalSubsystemTypes.Clone();

        foreach(BarrierOperatorSubsystem subsystem in ConfiguredSupportData.SupportedSubsystemTypes)
        {
            // For example, with all types configured except one, editing entry X gives [X, the
            // unused type].
            if(subsystem.SubsystemType == selectedType)
            {
                continue;
            }

            availableTypes.Remove(subsystem.SubsystemType);
        }

        return availableTypes;
    }

    /// <summary>
    /// Update the displays to match the current supportData list and selects the last loaded subsystem.
    /// </summary>
    /// <param name="selectedSubsystem">The subsystem of the display loaded into the subsystem type controls.</param>
    /// <param name="noEvents">True to suppress event handlers while the displays update, false to allow them.</param>
    private void UpdateSubsystemDisplays(bool noEvents = false, BarrierOperatorSubsystem? selectedSubsystem = null)
    {
        this.UpdateDisplays(ConfiguredTypesList, ConfiguredSupportData.SupportedSubsystemTypes, AddChildEnabled, TypeSelected, noEvents, selectedSubsystem);
    }

    /// <summary>
    /// Resets the child item width to match the parent control when the parent has grown.
    /// </summary>
    private void Panel_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        base.Panel_SizeChanged(sender, e);
    }
    #endregion
}
