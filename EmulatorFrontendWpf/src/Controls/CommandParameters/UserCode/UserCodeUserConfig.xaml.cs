/*
 * Child editor for a single user code entry. ConfiguredUser is the object held in the parent's
 * Users list. WorkingUser is a clone that the generated parameter list edits. Add and Apply
 * validate first, copy the working properties onto the configured object, then call the parent's
 * AddUser or UpdateUser. Cancel re-clones the configured user, or in add mode discards it and
 * resets the parent's selection. Delete asks for confirmation before the parent removes the user.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using EmulatorFrontendWpf.Utils;
using EmulatorFrontendWpf.Utils.ControlUtils;
using Zats.Services;

namespace EmulatorFrontendWpf.Controls.CommandParameters.UserCode
{
    /// <summary>
    /// Interaction logic for UserCodeUserConfig.xaml
    /// </summary>
    public partial class UserCodeUserConfig : NestedControlBase, INestedControlWithButtons
    {
        public override UserCodeConfig ParentControl { get => (UserCodeConfig)base.ParentControl; }
        public NestedControlDefaultButtons DefaultButtons { get => Buttons; }

        public UserCodeUser ConfiguredUser
        {
            get => (UserCodeUser)ConfiguredNestedInstance;
            set
            {
                // Assigning a configured user also resets WorkingUser, which re-clones it and
                // rebuilds the controls, so any unapplied edits are dropped.
                ConfiguredNestedInstance = value;
                WorkingUser = ConfiguredUser;
            }
        }
        public UserCodeUser WorkingUser
        {
            get => (UserCodeUser)WorkingNestedInstance;
            set
            {
                // Edits go to a clone, so the listed object stays untouched until Add or Apply
                // copies the properties back.
                WorkingNestedInstance = ObjectCopier.Clone(value);
                GenerateUserControls();
                RefreshBindings();
            }
        }

        public UserCodeUserConfig()
        {
            InitializeComponent();
            DefaultButtons.ParentControl = this;
            DataboundControlProperties.Add("WorkingUser");
        }

        public void SetUser(UserCodeUser configuredUser)
        {
            // AddMode is set before assignment so the RefreshBindings call inside the setter sees
            // edit mode.
            AddMode = false;
            ConfiguredUser = configuredUser;
        }

        public void InitializeNewUser(int newId)
        {
            AddMode = true;
            // Version 1 uses the V1 status enum and any other version uses V2; both start with an
            // empty code. The parent keeps newId at or below 65535, so the UInt16 cast never
            // wraps.
            if (CommandClassModel.Version == 1)
            {
                ConfiguredUser = new UserCodeUser((UInt16)newId, UserCodeUserIdStatusV1.Available, new byte[] { });
            }
            else
            {
                ConfiguredUser = new UserCodeUser((UInt16)newId, UserCodeUserIdStatusV2.Available, new byte[] { });
            }
        }

        protected override void AddInstance(bool switchToInstance = true)
        {
            // Properties are copied onto ConfiguredUser instead of adding WorkingUser, so the
            // parent list holds the same reference that Delete later removes.
            ObjectCopier.CopyProperties(WorkingUser, ConfiguredUser);
            AddMode = false;
            ParentControl.AddUser(ConfiguredUser, switchToInstance);
        }

        protected override void ApplyInstance()
        {
            // The listed object is updated in place, so the parent only has to redraw.
            ObjectCopier.CopyProperties(WorkingUser, ConfiguredUser);
            ParentControl.UpdateUser();
        }

        #region Event Handlers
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
            if (ConfirmDeletion("User"))
            {
                ParentControl.RemoveUser(ConfiguredUser);
            }
        }

        public void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Outside add mode the working copy is rebuilt from the saved user. In add mode
            // nothing is saved; the parent resets the selection for this instance type.
            if (!AddMode)
            {
                WorkingUser = ConfiguredUser;
            }
            else
            {
                DiscardChanges = true;
                ParentControl.ResetItemSelection(InstanceType);
            }
        }

        private void GenerateUserControls()
        {
            // Clearing first makes the new list the only child, so the cast of Children[0] refers
            // to it.
            UserConfigParams.Children.Clear();
            UserConfigParams.Children.Insert(0, new GenericParameterList<UserCodeUser>(WorkingUser, CommandClassModel, Mode));
            GenericParameters = (IParameterList)UserConfigParams.Children[0];
        }
        #endregion
    }
}
