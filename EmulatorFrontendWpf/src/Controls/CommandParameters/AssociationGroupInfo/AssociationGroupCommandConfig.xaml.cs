/*
 * Edits one command class and command pair in an association group's command list, as a child
 * editor inside an AssociationGroupConfig. Assigning the configured command clones it into a
 * working copy. It then resolves the matching CommandClass and Command templates from the parent's
 * available command classes, and those templates back the two combo boxes. Combo box selections
 * change only the templates. Add and Apply write the template KeyIds into the working copy, copy
 * it onto the configured instance and call the parent's AddCommand or UpdateCommand. Cancel either
 * reloads the working copy or, in add mode, asks the parent to reset its selection.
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
using static EmulatorFrontendWpf.Utils.ControlUtils.NestedControlUtils;

namespace EmulatorFrontendWpf.Controls.CommandParameters.AssociationGroupInfo
{
    /// <summary>
    /// Interaction logic for AssociationGroupCommandConfig.xaml
    /// </summary>
    public partial class AssociationGroupCommandConfig : NestedControlBase, INestedControlWithButtons
    {
        #region Properties

        /// <summary>
        /// The direct cast throws if the base parent is any other control type, so this editor must
        /// be nested under an AssociationGroupConfig.
        /// </summary>
        public override AssociationGroupConfig ParentControl => (AssociationGroupConfig)base.ParentControl;

        public NestedControlDefaultButtons DefaultButtons => this.Buttons;

        public List<CommandClass> AvailableCommandClasses
        {
            get
            {
                // Without a parent an empty list is returned, but SetCommandClassTemplate falls
                // back to First() and so needs at least one available class.
                if (this.ParentControl == null) return new List<CommandClass>();
                return this.ParentControl.AvailableCommandClasses;
            }
        }

        public AgiCommandClassAndCommandId ConfiguredCommand
        {
            get => (AgiCommandClassAndCommandId)this.ConfiguredNestedInstance;
            set
            {
                this.ConfiguredNestedInstance = value;
                // Every assignment reloads the working copy from the configured instance, which
                // rebuilds both templates and the bindings.
                this.WorkingCommand = this.ConfiguredCommand;
            }
        }

        public AgiCommandClassAndCommandId WorkingCommand
        {
            get => (AgiCommandClassAndCommandId)this.WorkingNestedInstance;
            set
            {
                //copy the incoming instance in case we want to track changes at a higher level
                this.WorkingNestedInstance = ObjectCopier.Clone(value);
                // The class template is resolved first because SetCommandTemplate searches only
                // that class's commands; bindings refresh after both are set.
                this.SetCommandClassTemplate();
                this.SetCommandTemplate();
                this.RefreshBindings();
            }
        }

        public CommandClass CommandClassTemplate { get; set; }

        public Command CommandTemplate { get; set; }

        public override bool EditEnabled => base.EditEnabled && this.Mode == ControlMode.Configure;

        //combo boxes for command class and command
        public bool CommandIsSelected => this.CommandTemplate != null;

        public bool CommandClassIsSelected => this.CommandClassTemplate != null;

        /// <summary>
        /// The command combo box is disabled until a class is chosen, since its items come from the
        /// class template.
        /// </summary>
        public bool CommandSelectionEnabled => this.CommandClassIsSelected && this.EditEnabled;

        //activation functions
        public override bool AddEnabled => this.AddMode && base.AddEnabled && this.CommandIsSelected;

        public override bool ApplyEnabled => this.EditEnabled
            && this.CommandClassIsSelected
            && this.CommandIsSelected;

        public override Visibility ButtonVisibility => this.Mode == ControlMode.Configure ? Visibility.Visible : Visibility.Collapsed;

        #endregion //Properties

        #region Constructors

        public AssociationGroupCommandConfig()
        {
            this.InitializeComponent();
            // Buttons get a back-reference so their clicks reach this control's handlers.
            this.DefaultButtons.ParentControl = this;

            DataboundControlProperties.Add(nameof(AvailableCommandClasses));
            DataboundControlProperties.Add(nameof(CommandClassTemplate));
            DataboundControlProperties.Add(nameof(CommandTemplate));
            DataboundControlProperties.Add(nameof(CommandClassIsSelected));
            DataboundControlProperties.Add(nameof(CommandIsSelected));
            DataboundControlProperties.Add(nameof(CommandSelectionEnabled));
        }

        #endregion //Constructors

        #region Methods

        #region Set/reset display

        public void SetCommand(AgiCommandClassAndCommandId configuredCommand)
        {
            // AddMode is cleared before the assignment because the setter refreshes bindings, and
            // AddEnabled reads AddMode.
            this.AddMode = false;
            this.ConfiguredCommand = configuredCommand;
        }

        public void InitializeNewCommand(int newId)
        {
            this.AddMode = true;
            // Class 0x00 and command 0x00 usually match no template, so the lookups fall back to
            // the first class and its first command; NestedId carries the id the parent computed,
            // such as 3.
            this.ConfiguredCommand = new AgiCommandClassAndCommandId(0x00, 0x00) { NestedId = newId };
        }

        #endregion // Set/reset display

        #region Working Instance Updates

        private void SetCommandClassTemplate()
        {
            //set the default to the same id as the current command class
            this.CommandClassTemplate = this.AvailableCommandClasses.FirstOrDefault(cc => cc.KeyId == this.WorkingCommand.CommandClassId);
            //if not found, commandclass is an invalid value and we need to pick the first one
            if (this.CommandClassTemplate == null) this.CommandClassTemplate = this.AvailableCommandClasses.First();
        }

        private void SetCommandTemplate()
        {
            if (this.CommandClassIsSelected)
            {
                // When the class has no Command collection, the ?. leaves CommandTemplate null,
                // which keeps Add and Apply disabled.
                this.CommandTemplate = this.CommandClassTemplate.Command?.FirstOrDefault(c => c.KeyId == this.WorkingCommand.CommandId);
                //if not found, command is an invalid value and we need to pick the first one
                if (this.CommandTemplate == null)
                    this.CommandTemplate = this.CommandClassTemplate.Command?.First();
            }
            else
            {
                // Reached when the class combo box reports no selection.
                this.CommandTemplate = null;
            }
        }

        #endregion //Working Instance Updates

        #region Configuration Updates

        protected override void AddInstance(bool switchToInstance = true)
        {
            // The ids are stored only here and in ApplyInstance, taken from the templates; with no
            // selection they fall back to 0.
            this.WorkingCommand.CommandClassId = this.CommandClassIsSelected ? this.CommandClassTemplate.KeyId : (byte)0;
            this.WorkingCommand.CommandId = this.CommandIsSelected ? this.CommandTemplate.KeyId : (byte)0;
            // Properties are copied onto the existing configured object instead of replacing it,
            // so the reference the parent holds is updated in place.
            ObjectCopier.CopyProperties(this.WorkingCommand, this.ConfiguredCommand);
            // AddMode is cleared before notifying the parent, whose AddCommandButtonEnabled reads
            // this control's AddMode.
            this.AddMode = false;
            this.ParentControl.AddCommand(this.ConfiguredCommand, switchToInstance);
        }

        protected override void ApplyInstance()
        {
            this.WorkingCommand.CommandClassId = this.CommandClassIsSelected ? this.CommandClassTemplate.KeyId : (byte)0;
            this.WorkingCommand.CommandId = this.CommandIsSelected ? this.CommandTemplate.KeyId : (byte)0;
            ObjectCopier.CopyProperties(this.WorkingCommand, this.ConfiguredCommand);
            // The parent refreshes its command list without raising selection events, so this
            // editor stays on the same command.
            this.ParentControl.UpdateCommand();
        }
        #endregion //Configuration Updates

        #region Click events

        public void Add_Click(object sender, RoutedEventArgs e)
        {
            this.AddInstance();
        }

        public void Apply_Click(object sender, RoutedEventArgs e)
        {
            this.ApplyInstance();
        }

        public void Delete_Click(object sender, RoutedEventArgs e)
        {
            if (this.ConfirmDeletion("Command"))
            {
                // The parent removes the command from the group's list and renumbers the remaining
                // ids.
                this.ParentControl.RemoveCommand(this.ConfiguredCommand);
            }
        }

        public void Cancel_Click(object sender, RoutedEventArgs e)
        {
            //restore the display to whatever it was originally
            //if doing an add, delete the control
            if (!this.AddMode)
            {
                // Reassigning re-clones the configured instance, discarding unapplied edits and
                // resetting both combo boxes.
                this.WorkingCommand = this.ConfiguredCommand;
            }
            else
            {
                // In add mode the configured instance was never added, so the parent is told to
                // drop it and reset its list selection.
                this.DiscardChanges = true;
                this.ParentControl.ResetItemSelection(this.InstanceType);
            }
        }

        private void CommandClassSelected(object sender, EventArgs e)
        {
            //lookup new command class and set as the template
            this.CommandClassTemplate = (CommandClass)this.AvailableCommandClassesList.SelectedItem;

            //force updates of templates
            RaisePropertyChanged(nameof(this.CommandClassTemplate));
            this.SetCommandTemplate();

            //refresh display
            this.RefreshBindings();
        }

        private void CommandSelected(object sender, EventArgs e)
        {
            //lookup new command index
            this.CommandTemplate = (Command)this.AvailableCommandsList.SelectedItem;
            
            //refresh display
            this.RefreshBindings();
        }

        #endregion //Click events

        #endregion //Methods
    }
}
