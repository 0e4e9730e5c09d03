/*
 * Parent control that edits the Users list of a UserCodeSupportData. Each user appears as a
 * UserDisplay in ConfiguredUsersList. Selecting an entry loads it into the UserConfig child
 * editor, which calls back AddUser, UpdateUser or RemoveUser to change the shared list and redraw
 * it. New users get the next NestedId after the current highest. Adding stops once that highest id
 * reaches UInt16.MaxValue, so every id fits the UInt16 the editor casts it to. Switching entries
 * is refused while the loaded editor fails validation.
 */
using EmulatorFrontendWpf.Utils.ControlUtils;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using EmulatorFrontendWpf.Models;
using Zats.Services;
using static EmulatorFrontendWpf.Utils.ControlUtils.NestedControlUtils;

namespace EmulatorFrontendWpf.Controls.CommandParameters.UserCode
{
    /// <summary>
    /// Interaction logic for UserCodeConfig.xaml
    /// </summary>
    public partial class UserCodeConfig : NestedControlBase
    {
        private ControlMode _mode;
        public override ControlMode Mode
        {
            get => _mode;
            set
            {
                _mode = value;
                RefreshBindings();
            }
        }

        public override bool AddChildEnabled
        {
            get
            {
                if (base.AddChildEnabled && ConfiguredSupportData != null)
                {
                    // The check uses the highest id, not the count. Ids 1 and 5 give max 5 <
                    // 65535, so adding is allowed. A max of 65535 blocks adding, because the next
                    // id 65536 would not fit a UInt16. An empty list always allows adding.
                    return ConfiguredSupportData.Users.Any() ? ConfiguredSupportData.Users.Max(x => x.NestedId) < UInt16.MaxValue : true;
                }
                return false;
            }
        }

        public override bool AddChildButtonEnabled
        {
            get
            {
                return AddChildEnabled && UserConfig != null && !UserConfig.AddMode;
            }
        }

        public UserCodeSupportData ConfiguredSupportData 
        { 
            get => (UserCodeSupportData)SupportDataInstance; 
            // SupportDataInstance is set before the displays are rebuilt, which reads Users. The
            // first user, or null, is selected. A null value throws.
            set 
            { 
                SupportDataInstance = value;
                UpdateUserDisplays(selectedUser: ConfiguredSupportData.Users.FirstOrDefault());
                RefreshBindings();
            }
        }

        public override CommandClassModel CommandClassModel { get; set; }

        /// <summary>
        /// Child registration and SetAsParent come before the support data is assigned, because
        /// that setter builds the list and selects an entry.
        /// </summary>
        public UserCodeConfig(UserCodeSupportData configuredUserCode, CommandClassModel commandClassModel, ControlMode mode = ControlMode.Configure)
        {
            CommandClassModel = commandClassModel;
            Mode = mode;
            InitializeComponent();
            ChildControls.Add(new NestedChildDefinition(typeof(UserCodeUser), ConfiguredUsersList, UserConfig));
            SetAsParent();
            Tag = "Users";

            ConfiguredSupportData = configuredUserCode;
        }

        /// <summary>
        /// Removal goes through the id-adjusting helper; the displays are then rebuilt with events
        /// enabled.
        /// </summary>
        public void RemoveUser(UserCodeUser user)
        {
            RemoveItemAdjustIds(ConfiguredSupportData.Users, user);
            UpdateUserDisplays();
        }

        public void AddUser(UserCodeUser configuredUser, bool switchToInstance)
        {
            ConfiguredSupportData.Users.Add(configuredUser);
            // If switchToInstance is true, the new user is selected with events on. If false, the
            // list is redrawn silently.
            UpdateUserDisplays(!switchToInstance, switchToInstance ? configuredUser : null);
        }

        public void UpdateUser()
        {
            UpdateUserDisplays(true);
        }

        public void ChildAdd_Click(object sender, RoutedEventArgs e)
        {
            ConfiguredUsersList.SelectedItem = GetInstanceCreator<UserDisplay>(ConfiguredUsersList);
        }

        private void UserSelected(object sender, System.EventArgs e)
        {
            UserDisplay selectedDisplay = (UserDisplay)ConfiguredUsersList.SelectedItem;
            if (selectedDisplay != null)
            {
                var oldDisplay = GetLoadedDisplay<UserDisplay>(UserConfig, ConfiguredUsersList);
                // Only a switch away from a loaded entry is checked. Restoring SelectedItem
                // re-enters this handler with the old display, which then passes the guard.
                if (oldDisplay != null && selectedDisplay != oldDisplay && !UserConfig.InputValidationRecursive(true))
                {
                    Notify($"Please fix any validation errors in child instances before switching instances!");
                    ConfiguredUsersList.SelectedItem = oldDisplay;
                    return;
                }
                if (selectedDisplay.IsCreator)
                {
                    // Ids 1, 2 and 7 give 8, so gaps are never reused. An empty list starts at 1.
                    int nextIndex = ConfiguredSupportData.Users.Any() ? ConfiguredSupportData.Users.Max(x => x.NestedId) + 1 : 1;
                    UserConfig.InitializeNewUser(nextIndex);
                }
                else if (selectedDisplay.IsPlaceholder)
                {
                    UserConfig.SetAsPlaceholder();
                }
                else
                {
                    UserConfig.SetUser(selectedDisplay.User);
                }

                RefreshBindings();
            }
        }

        private void UpdateUserDisplays(bool noEvents = false, UserCodeUser selectedUser = null)
        {
            // The command class version is passed along with the list so each display can be built
            // for that version.
            UpdateDisplays<UserDisplay, UserCodeUser>(ConfiguredUsersList, ConfiguredSupportData.Users, 
                AddChildEnabled, new SelectionChangedEventHandler(UserSelected), noEvents, selectedUser, CommandClassModel.Version);
        }

        private void Panel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            base.Panel_SizeChanged(sender, e);
        }
    }
}
