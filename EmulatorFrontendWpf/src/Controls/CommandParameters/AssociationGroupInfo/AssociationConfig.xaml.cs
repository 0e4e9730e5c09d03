using System.Windows;
using System.Windows.Controls;
using EmulatorFrontendWpf.Models;
using EmulatorFrontendWpf.Utils;
using EmulatorFrontendWpf.Utils.ControlUtils;
using Zats.Services;
using ZWaveCmdClassIDs = ZWave.CommandClasses.ZWaveCmdClassIDs;
using ZWave.Xml.Application;
using static EmulatorFrontendWpf.Utils.ControlUtils.NestedControlUtils;

namespace EmulatorFrontendWpf.Controls.CommandParameters.AssociationGroupInfo;

/// <summary>
/// Interaction logic for AssociationConfig.xaml.
/// </summary>
public partial class AssociationConfig : NestedControlBase
{
    private ControlMode _mode;

    #region Properties
    public List<CommandClass> AvailableCommandClasses { get; set; } = new();

    public bool AgiSupported { get; set; } = true;

    public bool McaSupported { get; set; } = true;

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
    /// Gets or sets the configured Association support data.
    /// </summary>
    public AssociationSupportData ConfiguredSupportData
    {
        get => (AssociationSupportData)SupportDataInstance;
        set
        {
            SupportDataInstance = value;
            UpdateGroupDisplays(false, ConfiguredSupportData.AssociationGroups.FirstOrDefault());
            RefreshBindings();
        }
    }
    #endregion

    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="AssociationConfig"/> class (used by the XAML processor).
    /// </summary>
    public AssociationConfig(AssociationSupportData configuredAssociation, CommandClassModel commandClassModel, ControlMode mode = ControlMode.Configure)
    {
        Mode = mode;
        CommandClassModel = commandClassModel;

        // These lists must be filled before InitializeComponent so that XAML bindings read their
        // real values.
        AvailableCommandClasses = CCSupportUtils.GetCommandClassesAndCommandsList(EndPoint);
        // Association Group Info is supported only if that command class is among the endpoint's
        // classes.
        AgiSupported = AvailableCommandClasses.Where(cc => cc.KeyId == (int)ZWaveCmdClassIDs.ASSOCIATION_GROUP_INFO).Any();
        // Multi Channel Association is supported only if that command class is among the
        // endpoint's classes.
        McaSupported = AvailableCommandClasses.Where(cc => cc.KeyId == (int)ZWaveCmdClassIDs.MULTI_CHANNEL_ASSOCIATION).Any();

        InitializeComponent();

        // The group editor is registered after InitializeComponent, since the list and editor are
        // created by the XAML.
        ChildControls.Add(new(typeof(AssociationGroupEx), ConfiguredGroupsList, GroupConfig));
        SetAsParent();
        Tag = "Association Groups";

        // Assigned last so the first group, if any, is loaded into the editor with events enabled.
        ConfiguredSupportData = configuredAssociation;
    }
    #endregion

    #region Methods
    /// <summary>
    /// Special override that only enables when the working group is not an instance.
    /// </summary>
    public override bool AddChildButtonEnabled => AddChildEnabled && GroupConfig is not null && !GroupConfig.AddMode;

    /// <summary>
    /// Removes the supplied group from the list of supported groups.
    /// </summary>
    /// <param name="group">The group to remove from the support list.</param>
    public void RemoveGroup(AssociationGroupEx group)
    {
        // Group ids are re-adjusted on removal, unlike barrier subsystems, which are removed
        // without changing ids.
        NestedControlUtils.RemoveItemAdjustIds(ConfiguredSupportData.AssociationGroups, group);
        UpdateGroupDisplays();
    }

    /// <summary>
    /// Adds the supplied group to the list of supported groups.   This method is typically called from a child control on its parent to cause the parent to add/remove/update.
    /// </summary>
    /// <param name="configuredGroup">The group to add to the supported group collection.</param>
    /// <param name="switchToInstance">Indicates whether or not to switch the active instance (from the creator object) to the supplied endpoint instance.</param>
    public void AddGroup(AssociationGroupEx configuredGroup, bool switchToInstance)
    {
        ConfiguredSupportData.AssociationGroups.Add(configuredGroup);
        // When not switching, events are suppressed so the editor keeps its current entry instead
        // of reloading.
        UpdateGroupDisplays(!switchToInstance, switchToInstance ? configuredGroup : null);
    }

    /// <summary>
    /// Update the displays to match the current group.  This is typically called after a child element's contents change.
    /// </summary>
    public void UpdateGroup()
    {
        UpdateGroupDisplays(true);
    }

    /// <summary>
    /// Update the displays to match the current groups and select the last loaded group.
    /// </summary>
    /// <param name="noEvents">True to suppress event handlers while the displays update, false to allow them.</param>
    /// <param name="selectedGroup">The group of the display loaded into the group controls.</param>
    private void UpdateGroupDisplays(bool noEvents = false, AssociationGroupEx? selectedGroup = null)
    {
        this.UpdateDisplays(ConfiguredGroupsList, ConfiguredSupportData.AssociationGroups, AddChildEnabled, GroupSelected, noEvents, selectedGroup);
    }

    /// <summary>
    /// Handles the ChildAdd button click event by switching to the instance creation entry.
    /// </summary>
    public void ChildAdd_Click(object sender, RoutedEventArgs e)
    {
        // We know that the creator instance will exist because we should only be able to get here if more groups are available to add.
        ConfiguredGroupsList.SelectedItem = GetInstanceCreator<GroupDisplay>(ConfiguredGroupsList)!;
    }

    /// <summary>
    /// Handles the selection change event for the group and updates it.
    /// </summary>
    private void GroupSelected(object sender, EventArgs e)
    {
        GroupDisplay? newSelection = (GroupDisplay?)ConfiguredGroupsList.SelectedItem;
        if(newSelection is not null)
        {
            GroupDisplay? formerSelection = GetLoadedDisplay<GroupDisplay>(GroupConfig, ConfiguredGroupsList);
            // Switching away is blocked while the loaded group fails validation.
            if(formerSelection is not null && newSelection != formerSelection && !GroupConfig.InputValidationRecursive())
            {
                Notify("Please fix any validation errors in child instances before switching instances!");
                ConfiguredGroupsList.SelectedItem = formerSelection;
                return;
            }

            if(newSelection.IsCreator)
            {
                // New ids are one above the highest id, or 1 when the list is empty. For example,
                // ids 1, 2 and 4 give 5.
                int id = ConfiguredSupportData.AssociationGroups.Any() ? ConfiguredSupportData.AssociationGroups.Max(x => x.NestedId) + 1 : 1;

                GroupConfig.InitializeNewGroup(id);
            }
            else if(newSelection.IsPlaceholder)
            {
                GroupConfig.SetAsPlaceholder();
            }
            else
            {
                // Group is read from the display's base item and is assumed non-null for entries
                // that are neither creator nor placeholder.
                GroupConfig.SetGroup(newSelection.Group);
            }

            RefreshBindings();
        }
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
