/*
 * Edits one association group: its max-nodes value, name and two profile bytes, plus two nested
 * child editors, one for the group's command list and one for its destination node ids. Assigning
 * ConfiguredGroup clones it into WorkingGroup, but both lists stay shared by reference. It then
 * rebuilds both list boxes with their first entries selected and rebuilds the validated inputs.
 * The child editors call back AddCommand, RemoveCommand, UpdateCommand and the destination
 * equivalents. Those methods change the configured group's lists directly and redraw the displays.
 * The group's own Add and Apply validate the inputs, copy the working fields onto the configured
 * group and report to the parent AssociationConfig.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Windows = System.Windows;
using Zats.Services;
using Utils;
using EmulatorFrontendWpf.Utils;
using ZWave.Xml.Application;
using Diagnostics = System.Diagnostics;
using static EmulatorFrontendWpf.Utils.ControlUtils.NestedControlUtils;

namespace EmulatorFrontendWpf.Controls.CommandParameters.AssociationGroupInfo
{
    /// <summary>
    /// Interaction logic for AssociationGroupConfig.xaml
    /// </summary>
    public partial class AssociationGroupConfig : NestedControlBase, INestedControlWithButtons
    {
        #region Properties

        /// <summary>
        /// The direct cast throws unless this control is nested under an AssociationConfig.
        /// </summary>
        public override AssociationConfig ParentControl => (AssociationConfig)base.ParentControl;

        public NestedControlDefaultButtons DefaultButtons => this.Buttons;

        /// <summary>
        /// The instance loaded into the controls
        /// </summary>
        public AssociationGroupEx ConfiguredGroup
        {
            get => (AssociationGroupEx)this.ConfiguredNestedInstance;
            set
            {
                this.ConfiguredNestedInstance = value;
                // The working copy is loaded before the list displays are rebuilt, and the
                // validated inputs are rebuilt last.
                this.WorkingGroup = this.ConfiguredGroup;
                // Events are raised and the first entry is selected, so the selection handler
                // loads that command into the child editor; an empty list gives a null selection.
                this.UpdateCommandDisplays(false, this.ConfiguredGroup.CommandClassAndCommandList.FirstOrDefault());
                this.UpdateDestinationDisplays(false, this.ConfiguredGroup.AssociatedNodeIds.FirstOrDefault());
                this.SetValidationInputs();
            }
        }

        /// <summary>
        /// The working instance that backs the controls display
        /// </summary>
        public AssociationGroupEx WorkingGroup
        {
            get => (AssociationGroupEx)this.WorkingNestedInstance;
            set
            {
                //copy the incoming instance in case we want to track changes at a higher level
                this.WorkingNestedInstance = ObjectCopier.Clone(value);
                //update lists with ref to actual object
                this.WorkingGroup.CommandClassAndCommandList = value.CommandClassAndCommandList;
                // Because the lists are shared, child edits reach the configured group right away,
                // and neither Apply nor Cancel affects them.
                this.WorkingGroup.AssociatedNodeIds = value.AssociatedNodeIds;

                this.RefreshBindings();
            }
        }

        /// <summary>
        /// The initial instance for displaying group details
        /// </summary>
        public AssociationGroupEx GroupTemplate { get; set; }

        public List<CommandClass> AvailableCommandClasses
        {
            get
            {
                if (this.ParentControl == null) return new List<CommandClass>();
                return this.ParentControl.AvailableCommandClasses;
            }
        }

        /// <summary>
        /// Without a parent both flags are false, which hides the AGI fields and skips their
        /// validation.
        /// </summary>
        public bool AgiSupported => this.ParentControl != null && this.ParentControl.AgiSupported;
        public bool McaSupported => this.ParentControl != null && this.ParentControl.McaSupported;

        public string MsbHexString
        {
            get
            {
                if (!this.InstanceLoaded) return "0x00";
                // For example, an MSB of 10 displays as "0x0A"; before a group is loaded the text
                // is fixed at "0x00".
                return "0x" + this.WorkingGroup.Profile.MSB.ToString("X2");
            }
            set
            {
                // Base-16 parsing accepts an optional "0x" prefix and throws on non-hex text; the
                // byte cast keeps the low 8 bits, so "0x1A2" stores 0xA2.
                this.WorkingGroup.Profile.MSB = (byte)Convert.ToInt32(value, 16);
            }
        }

        public string LsbHexString
        {
            get
            {
                if (!this.InstanceLoaded) return "0x00";
                return "0x" + this.WorkingGroup.Profile.LSB.ToString("X2");
            }
            set
            {
                this.WorkingGroup.Profile.LSB = (byte)Convert.ToInt32(value, 16);
            }
        }

        public override bool EditEnabled => base.EditEnabled && this.Mode == ControlMode.Configure;

        /// <summary>
        /// Child editors are disabled while the group itself is still being added.
        /// </summary>
        public bool ChildControlsEnabled => !this.AddMode && this.ControlsEnabled;

        public Visibility AgiVisibility => this.AgiSupported ? Visibility.Visible : Visibility.Collapsed;

        public override Visibility ButtonVisibility => this.Mode == ControlMode.Configure ? Visibility.Visible : Visibility.Collapsed;

        /// <summary>
        /// The command list shows only when the parent supports AGI, and then follows the base
        /// child visibility.
        /// </summary>
        public Visibility CommandsVisibility => this.AgiSupported ? this.ChildControlVisibility : Visibility.Collapsed;

        public Visibility CommandDetailVisibility => this.GetNestedControlDetailVisibility(this.ConfiguredCommandsList);

        public Visibility DestinationDetailVisibility => this.GetNestedControlDetailVisibility(this.ConfiguredDestinationsList);

        /// <summary>
        /// Commands can be added only in Configure mode, while destinations can be added in any
        /// mode except View.
        /// </summary>
        public bool CommandAddEnabled => this.Mode == ControlMode.Configure;

        public bool DestinationAddEnabled => this.Mode != ControlMode.View;

        /// <summary>
        /// The button is disabled while the child editor is already adding an entry, so only one
        /// new entry is pending at a time.
        /// </summary>
        public bool AddCommandButtonEnabled => this.CommandAddEnabled && this.CommandConfig != null && !this.CommandConfig.AddMode;

        public bool AddDestinationButtonEnabled => this.DestinationAddEnabled && this.DestinationConfig != null && !this.DestinationConfig.AddMode;

        public virtual bool CommandPlaceholderSelected => this.IsPlaceholderSelected(this.ConfiguredCommandsList);

        public virtual bool DestinationPlaceholderSelected => this.IsPlaceholderSelected(this.ConfiguredDestinationsList);

        #endregion //Properties

        #region Constructors

        public AssociationGroupConfig()
        {
            this.InitializeComponent();
            this.DefaultButtons.ParentControl = this;

            // Each child is registered with its item type, list box and editor control.
            this.ChildControls.Add(new NestedChildDefinition(typeof(AgiCommandClassAndCommandId),
                this.ConfiguredCommandsList, this.CommandConfig, false));
            this.ChildControls.Add(new NestedChildDefinition(typeof(AssociationGroupEx.NodeIdEx),
                this.ConfiguredDestinationsList, this.DestinationConfig, false));
            this.SetAsParent();

            // The computed properties are registered by name next to the other databound
            // properties, so binding refreshes include them.
            DataboundControlProperties.Add(nameof(AddCommandButtonEnabled));
            DataboundControlProperties.Add(nameof(AddDestinationButtonEnabled));
            DataboundControlProperties.Add(nameof(WorkingGroup));
            DataboundControlProperties.Add(nameof(MsbHexString));
            DataboundControlProperties.Add(nameof(LsbHexString));
            DataboundControlProperties.Add(nameof(AgiSupported));
            DataboundControlProperties.Add(nameof(McaSupported));
            DataboundControlProperties.Add(nameof(ChildControlsEnabled));
            DataboundControlProperties.Add(nameof(AgiVisibility));
            DataboundControlProperties.Add(nameof(CommandsVisibility));
            DataboundControlProperties.Add(nameof(CommandDetailVisibility));
            DataboundControlProperties.Add(nameof(DestinationDetailVisibility));
            DataboundControlProperties.Add(nameof(CommandPlaceholderSelected));
            DataboundControlProperties.Add(nameof(DestinationPlaceholderSelected));
        }

        #endregion //Constructors

        #region Methods

        #region Set/reset display

        public void SetGroup(AssociationGroupEx configuredGroup)
        {
            // AddMode is cleared before the assignment because the setter refreshes bindings that
            // read it.
            this.AddMode = false;
            //set the configured instance
            this.ConfiguredGroup = configuredGroup;
        }

        public void InitializeNewGroup(int newId)
        {
            //set to add the new instance
            this.AddMode = true;
            // The id is cast to byte, so an id above 255 wraps; for example, 256 becomes 0.
            this.ConfiguredGroup = new AssociationGroupEx((byte)newId, 0, "", new AgiProfile(), new List<AgiCommandClassAndCommandId>());
        }

        #endregion // Set/reset display

        #region List Item Updates

        /// <summary>
        /// Remove a selected command and leave the control in edit mode
        /// </summary>
        /// <param name="command"></param>
        public void RemoveCommand(AgiCommandClassAndCommandId command)
        {
            //remove the item and adjust the ids
            RemoveItemAdjustIds(this.ConfiguredGroup.CommandClassAndCommandList, command);

            //update the combo box
            this.UpdateCommandDisplays();
        }

        /// <summary>
        /// Add a defined command and leave the control in edit mode
        /// </summary>
        /// <param name="configuredCommand"></param>
        public void AddCommand(AgiCommandClassAndCommandId configuredCommand, bool switchToInstance)
        {
            //add the new command
            this.ConfiguredGroup.CommandClassAndCommandList.Add(configuredCommand);

            //update combo box and leave the commands in edit mode if not switching to new instance
            this.UpdateCommandDisplays(!switchToInstance, switchToInstance ? configuredCommand : null);
        }

        /// <summary>
        /// Redraws the list with events suppressed so the command editor is not reloaded after its
        /// own Apply.
        /// </summary>
        public void UpdateCommand()
        {
            this.UpdateCommandDisplays(true);
        }

        /// <summary>
        /// Remove a selected destination and leave the control in edit mode
        /// </summary>
        /// <param name="destination"></param>
        public void RemoveDestination(AssociationGroupEx.NodeIdEx destination)
        {
            //remove the item and adjust the ids
            RemoveItemAdjustIds(this.ConfiguredGroup.AssociatedNodeIds, destination);

            //update the combo box
            this.UpdateDestinationDisplays();
        }

        /// <summary>
        /// Add a defined destination and leave the control in edit mode
        /// </summary>
        /// <param name="configuredDestination"></param>
        public void AddDestination(AssociationGroupEx.NodeIdEx configuredDestination, bool switchToInstance)
        {
            //add the new destination
            this.ConfiguredGroup.AssociatedNodeIds.Add(configuredDestination);

            //update combo box and leave the destinations in edit mode if not switching to new instance
            this.UpdateDestinationDisplays(!switchToInstance, switchToInstance ? configuredDestination : null);
        }

        /// <summary>
        /// Redraws the destination list with events suppressed so the destination editor is not
        /// reloaded after its own Apply.
        /// </summary>
        public void UpdateDestination()
        {
            this.UpdateDestinationDisplays(true);
        }

        private void UpdateCommandDisplays(bool noEvents = false, AgiCommandClassAndCommandId selectedCommand = null)
        {
            // The shared helper rebuilds the display items from the configured list, adds a
            // creator entry when adding is allowed, wires the selection handler and passes the
            // available classes as templates.
            this.UpdateDisplays<CommandDisplay, AgiCommandClassAndCommandId>(
                this.ConfiguredCommandsList,
                this.ConfiguredGroup.CommandClassAndCommandList,
                this.CommandAddEnabled,
                this.CommandSelected,
                noEvents,
                selectedCommand,
                this.AvailableCommandClasses);
        }

        private void UpdateDestinationDisplays(bool noEvents = false, AssociationGroupEx.NodeIdEx selectedDestination = null)
        {
            this.UpdateDisplays<DestinationDisplay, AssociationGroupEx.NodeIdEx>(
                this.ConfiguredDestinationsList,
                this.ConfiguredGroup.AssociatedNodeIds,
                this.DestinationAddEnabled,
                this.DestinationSelected,
                noEvents,
                selectedDestination
                //no templates needed
                );
        }

        #endregion // List Item Updates

        #region Configuration Updates

        /// <summary>
        /// Called from Add_Click after validation passes.
        /// </summary>
        protected override void AddInstance(bool switchToInstance = true)
        {
            // Only the working fields are copied; the lists are already shared with the configured
            // group.
            ObjectCopier.CopyProperties(this.WorkingGroup, this.ConfiguredGroup);
            this.AddMode = false;
            // AddMode is cleared first so that bindings refreshed by the parent see the group as
            // no longer being added.
            this.ParentControl.AddGroup(this.ConfiguredGroup, switchToInstance);
        }

        protected override void ApplyInstance()
        {
            ObjectCopier.CopyProperties(this.WorkingGroup, this.ConfiguredGroup);
            this.ParentControl.UpdateGroup();
        }
        #endregion //Configuration Updates

        #region Click events

        public void Add_Click(object sender, RoutedEventArgs e)
        {
            // The clicked button is passed so a validation failure can show its tooltip there; Add
            // runs only on success.
            if (this.InputValidationWithToolTip((Button)sender)) this.AddInstance();
        }

        public void Apply_Click(object sender, RoutedEventArgs e)
        {
            // Apply likewise runs only when every validated input passes.
            if (this.InputValidationWithToolTip((Button)sender)) this.ApplyInstance();
        }

        public void Delete_Click(object sender, RoutedEventArgs e)
        {
            if (this.ConfirmDeletion("Association Group"))
            {
                this.ParentControl.RemoveGroup(this.ConfiguredGroup);
            }
        }

        public void Cancel_Click(object sender, RoutedEventArgs e)
        {
            //restore the display to whatever it was originally
            //if doing an add, delete the control
            if (!this.AddMode)
            {
                // Only the cloned fields revert; list changes made by the child editors remain.
                this.WorkingGroup = this.ConfiguredGroup;
            }
            else
            {
                // In add mode the new group was never added, so it is discarded and the parent
                // resets its selection.
                this.DiscardChanges = true;
                this.ParentControl.ResetItemSelection(this.InstanceType);
            }
        }

        //METHODS RELATED TO NESTED ELEMENTS

        public void CommandAdd_Click(object sender, RoutedEventArgs e)
        {
            //create an add command instance
            this.ConfiguredCommandsList.SelectedItem = GetInstanceCreator<CommandDisplay>(ConfiguredCommandsList);
        }

        /// <summary>
        /// Selecting the creator entry fires DestinationSelected, which puts the destination editor
        /// into add mode.
        /// </summary>
        public void DestinationAdd_Click(object sender, RoutedEventArgs e)
        {
            //create an add destination instance
            this.ConfiguredDestinationsList.SelectedItem = GetInstanceCreator<DestinationDisplay>(ConfiguredDestinationsList);
        }

        private void CommandSelected(object sender, SelectionChangedEventArgs e)
        {
            CommandDisplay newSelection = (CommandDisplay)this.ConfiguredCommandsList.SelectedItem;
            if (newSelection != null)
            {
                //check for unconfigured changes in existing commands and offer to fix
                CommandDisplay configuredSelection = GetLoadedDisplay<CommandDisplay>(this.CommandConfig, this.ConfiguredCommandsList);
                // Switching away from the loaded command is blocked while the child editor fails
                // validation; reselecting the same item skips this check.
                if (configuredSelection != null && newSelection != configuredSelection
                    && !this.CommandConfig.InputValidationRecursive())
                {
                    Notify("Please fix any validation errors in child instances before switching instances!");
                    //cancel the command
                    this.ConfiguredCommandsList.SelectedItem = configuredSelection;
                    return;
                }

                if (newSelection.IsCreator)
                {
                    //generate a new id
                    int newId = this.ConfiguredGroup.CommandClassAndCommandList.Any() ? this.ConfiguredGroup.CommandClassAndCommandList.Max(x => x.NestedId) + 1 : 1;
                    // The new id is the highest NestedId plus one, or 1 when the list is empty;
                    // for example, ids 1, 2 and 4 give 5.
                    this.CommandConfig.InitializeNewCommand(newId);
                }
                else if (newSelection.IsPlaceholder)
                {
                    // The placeholder entry clears the child editor without loading a command.
                    this.CommandConfig.SetAsPlaceholder();
                }
                else
                {
                    this.CommandConfig.SetCommand(newSelection.Command);
                }

                //refresh display
                this.RefreshBindings();
            }
        }

        private void DestinationSelected(object sender, SelectionChangedEventArgs e)
        {
            DestinationDisplay newSelection = (DestinationDisplay)this.ConfiguredDestinationsList.SelectedItem;
            if (newSelection != null)
            {
                //check for unconfigured changes in existing destinations and offer to fix
                DestinationDisplay configuredSelection = GetLoadedDisplay<DestinationDisplay>(this.DestinationConfig, this.ConfiguredDestinationsList);
                // Switching away from the loaded destination is blocked while the destination
                // editor fails validation.
                if (configuredSelection != null && newSelection != configuredSelection
                    && !this.DestinationConfig.InputValidationRecursive())
                {
                    Notify("Please fix any validation errors in child instances before switching instances!");
                    //cancel the selection
                    this.ConfiguredDestinationsList.SelectedItem = configuredSelection;
                    return;
                }

                if (newSelection.IsCreator)
                {
                    //generate a new id
                    int newId = this.ConfiguredGroup.AssociatedNodeIds.Any() ? this.ConfiguredGroup.AssociatedNodeIds.Max(x => x.NestedId) + 1 : 1;
                    // The new destination id is computed the same way, so ids 1 and 3 give 4.
                    this.DestinationConfig.InitializeNewDestination(newId);
                }
                else if (newSelection.IsPlaceholder)
                {
                    this.DestinationConfig.SetAsPlaceholder();
                }
                else
                {
                    this.DestinationConfig.SetDestination(newSelection.Destination);
                }

                //refresh display
                this.RefreshBindings();
            }
        }

        #endregion //Click events

        #region Validation

        private void SetValidationInputs()
        {
            // The inputs are rebuilt on every group load because AGI support decides which fields
            // are validated.
            this.ValidatedInputs.Clear();
            this.ValidatedInputs.Add("Max Nodes Supported", this.maxNodesSupported);

            if (this.AgiSupported)
            {
                this.ValidatedInputs.Add("Group Name", this.groupName);
                // The profile fields are checked as hex text before their setters parse them.
                this.ValidatedInputs.Add("Profile1", this.profileMSB); //msb must be valid hex
                this.ValidatedInputs.Add("Profile2", this.profileLSB); //lsb must be valid hex
            }
        }

        #endregion // Validation

        #endregion //Methods
    }
}
