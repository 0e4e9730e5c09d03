using System.Windows;
using System.Windows.Controls;
using EmulatorFrontendWpf.Models;
using EmulatorFrontendWpf.Utils;
using EmulatorFrontendWpf.Utils.ControlUtils;
using Zats.Services;
using static EmulatorFrontendWpf.Utils.ControlUtils.NestedControlUtils;

namespace EmulatorFrontendWpf.Controls.CommandParameters.BarrierOperator;

/// <summary>
/// Interaction logic for BarrierOperatorTypeConfig.xaml.
/// </summary>
public partial class BarrierOperatorTypeConfig : NestedControlBase, INestedControlWithButtons
{
    #region Properties
    /// <inheritdoc/>
    public override BarrierOperatorConfig ParentControl => (BarrierOperatorConfig)base.ParentControl;

    /// <inheritdoc/>
    public NestedControlDefaultButtons DefaultButtons => Buttons;

    /// <summary>
    /// Gets or sets the configured subsystem (as opposed to the one used for making changes).
    /// </summary>
    public BarrierOperatorSubsystem? ConfiguredSubsystem
    {
        get => (BarrierOperatorSubsystem?)ConfiguredNestedInstance;
        set
        {
            ConfiguredNestedInstance = value;
            // The working copy always starts from the configured instance; edits stay on the clone
            // until Apply or Add copies them back.
            WorkingSubsystem = ConfiguredSubsystem;
        }
    }

    /// <summary>
    /// Gets or sets the subsystem instance currently being edited.
    /// </summary>
    public BarrierOperatorSubsystem? WorkingSubsystem
    {
        get => (BarrierOperatorSubsystem?)WorkingNestedInstance;
        set
        {
            // A clone is stored so editing never touches the configured instance directly.
            base.WorkingNestedInstance = value.Clone();
            GenerateSubsystemControls();
            RefreshBindings();
        }
    }

    /// <summary>
    /// Gets or sets the list of available subsystem types for the selected subsystem.
    /// </summary>
    public List<BarrierOperatorSubsystemTypes> AvailableTypes { get; set; } = new();
    #endregion

    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="BarrierOperatorTypeConfig"/> class (used by the XAML processor).
    /// </summary>
    public BarrierOperatorTypeConfig()
    {
        InitializeComponent();

        DefaultButtons.ParentControl = this;
        DataboundControlProperties.Add(nameof(AvailableTypes));
        DataboundControlProperties.Add(nameof(WorkingSubsystem));

    }
    #endregion

    #region Methods
    /// <summary>
    /// Initialize the display with the supplied subsystem.
    /// </summary>
    /// <param name="configuredSubsystem">The supplied subsystem.</param>
    /// <param name="availableTypes">The list of available subsystem types at the start of editing (when op possibly becomes disabled).</param>
    public void SetSubsystem(BarrierOperatorSubsystem configuredSubsystem, List<BarrierOperatorSubsystemTypes> availableTypes)
    {
        AddMode = false;
        AvailableTypes = availableTypes;
        // AvailableTypes is set before the subsystem because the setter regenerates controls and
        // refreshes bindings that read it.
        ConfiguredSubsystem = configuredSubsystem;
    }

    /// <summary>
    /// Initializes the subsystem editing area for a new subsystem.
    /// </summary>
    /// <param name="availableTypes">The list of available subsystem instances at the start of editing (when switching to a new delete may become disabled).</param>
    public void InitializeNewSubsystem(List<BarrierOperatorSubsystemTypes> availableTypes)
    {
        AddMode = true;
        AvailableTypes = availableTypes;

        // The starting type is only a default; SelectedIndex = 0 below then selects the first type that is still
        // available.
        ConfiguredSubsystem = new(BarrierOperatorSubsystemTypes.AudibleNotification, BarrierOperatorSubsystemStateNames.Off);

        // With no available types, nothing is selected and the default type stays.
        if(AvailableTypes.Any())
        {
            AvailableTypesList.SelectedIndex = 0;
        }
    }

    /// <summary>
    /// Try to add the current subsystem to the parent supportData, then switch to the added instance if not in add mode.
    /// </summary>
    public void Add_Click(object sender, RoutedEventArgs e)
    {
        if(!InputValidationWithToolTip((Button)sender))
        {
            return;
        }

        AddInstance();
    }

    /// <summary>
    /// Apply changes to the current subsystem instance.
    /// </summary>
    public void Apply_Click(object sender, RoutedEventArgs e)
    {
        if(!InputValidationWithToolTip((Button)sender))
        {
            return;
        }

        ApplyInstance();
    }

    /// <summary>
    /// Remove the current subsystem from the parent and delete this object.
    /// </summary>
    public void Delete_Click(object sender, RoutedEventArgs e)
    {
        if(!ConfirmDeletion("Subsystem Type"))
        {
            return;
        }

        ParentControl.RemoveSubsystem(ConfiguredSubsystem!);
    }

    /// <summary>
    /// Revert back all changed made in edit mode.  If in add mode, discard the changes by removing the current object instance.
    /// </summary>
    public void Cancel_Click(object sender, RoutedEventArgs e)
    {
        if(!AddMode)
        {
            // Reassigning the configured instance clones it again, dropping every unapplied edit.
            WorkingSubsystem = ConfiguredSubsystem; // trigger setter
            return;
        }

        // In add mode nothing has been added to the parent yet, so the new entry is discarded and
        // the list selection is reset.
        DiscardChanges = true;
        ParentControl.ResetItemSelection(InstanceType!);
    }
    /// <summary>
    /// Generate the subsystem parameter display for the current workingSubsystem.
    /// </summary>
    private void GenerateSubsystemControls()
    {
        TypeConfigParams.Children.Clear();
        // The parameter list is bound to the working clone, so its edits stay unapplied until
        // Apply or Add.
        TypeConfigParams.Children.Insert(0, new GenericParameterList<BarrierOperatorSubsystem>(WorkingSubsystem!, CommandClassModel, Mode));

        // GenericParameters must point at the new list so that validation uses the current
        // controls.
        GenericParameters = (IParameterList)TypeConfigParams.Children[0];
        GenericParameters!.ForceLabelWidth(40);
    }

    /// <summary>
    /// Add the current working subsystem instance to the parent subsystem list, flag it as an instance, and optionally switch to it.
    /// </summary>
    /// <param name="switchToInstance">Indicates whether or not to switch the active instance (from the creator object) to the supplied instance.</param>
    protected override void AddInstance(bool switchToInstance = true)
    {
        // ConfiguredSubsystem is set so changes are preserved.
        ObjectCopier.CopyProperties(WorkingSubsystem, ConfiguredSubsystem);
        AddMode = false;

        ParentControl.AddSubsystem(ConfiguredSubsystem!, switchToInstance);
    }

    /// <summary>
    /// Copies the working subsystem to the data instance, and update the parent's displays.
    /// </summary>
    protected override void ApplyInstance()
    {
        ObjectCopier.CopyProperties(WorkingSubsystem, ConfiguredSubsystem);
        ParentControl.UpdateSubsystem();
    }
    #endregion
}

/// <summary>
/// Class to define the subsystem type in the dropdown.
/// </summary>
public class SubsystemDisplay : NestedDisplayBase
{
    /// <summary>
    /// Constructor to setup default properties
    /// </summary>
    public SubsystemDisplay()
    {
    }

    /// <summary>
    /// Gets the Subsystem.
    /// </summary>
    public BarrierOperatorSubsystem? Subsystem => (BarrierOperatorSubsystem?)BaseItem;

    /// <inheritdoc/>
    public override string DisplayName { get; set; } = "Subsystem";
}
