/*
 * Edits the list of notification types held in a NotificationSupportData. Each configured
 * NotificationTypeData appears as a display in ConfiguredTypesList. Selecting a display loads that
 * entry, a creator or a placeholder into the TypeConfig child editor. The child reports back
 * through AddNotificationType, RemoveNotificationType and UpdateNotificationType, and each of
 * these rebuilds the displays. The names offered to the child leave out those already configured,
 * so adding is disabled once every name is in use. The constructor assigns the support data last,
 * because that setter rebuilds ConfiguredTypesList, which exists only after InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using EmulatorFrontendWpf.Models;
using System.Linq;
using static EmulatorFrontendWpf.Utils.ControlUtils.NestedControlUtils;
using System.Collections.Generic;
using Zats.Services;
using EmulatorFrontendWpf.Controls.CommandParameters.Notification;
using System;
using EmulatorFrontendWpf.Utils;

namespace EmulatorFrontendWpf.Controls.CommandParameters.Notification
{
    /// <summary>
    /// Interaction logic for NotificationConfig.xaml
    /// </summary>
    public partial class NotificationConfig : NestedControlBase
    {
        /// <summary>
        /// Backing field for Mode; the setter also refreshes bindings so mode-dependent UI follows
        /// the change.
        /// </summary>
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

        /// <summary>
        /// Every NotificationTypeNames value in enum order. GetAvailableTypeNames only reads this
        /// list through a clone, so it is never trimmed itself.
        /// </summary>
        public List<NotificationTypeNames> TotalTypeNames { get; } = Enum.GetValues<NotificationTypeNames>().ToList();

        public override CommandClassModel CommandClassModel { get; set; }
        public NotificationSupportData ConfiguredSupportData
        {
            get => (NotificationSupportData)SupportDataInstance;
            // A new support object rebuilds the displays with events not suppressed and the first
            // notification preselected, or null when the list is empty.
            set
            {
                SupportDataInstance = value;

                UpdateNotificationTypeDisplays(false, ConfiguredSupportData.Notifications.FirstOrDefault());
                RefreshBindings();
            }
        }

        /// <summary>
        /// Beyond the base rule, at least one type name must still be unconfigured.
        /// </summary>
        public override bool AddChildEnabled => base.AddChildEnabled && GetAvailableTypeNames().Any();
        /// <summary>
        /// The button also stays disabled while TypeConfig is in add mode.
        /// </summary>
        public override bool AddChildButtonEnabled => AddChildEnabled && TypeConfig is not null && TypeConfig.AddMode is false;

        public NotificationConfig(NotificationSupportData configuredNotification, CommandClassModel commandClassModel, ControlMode mode = ControlMode.Configure)
        {
            CommandClassModel = commandClassModel;
            Mode = mode;
            InitializeComponent();
            ChildControls.Add(new NestedChildDefinition(typeof(Zats.Services.NotificationTypeData), ConfiguredTypesList, TypeConfig, true));
            SetAsParent();
            Tag = "Notifications";
            // Assigned last because its setter needs ConfiguredTypesList and the registered child.
            ConfiguredSupportData = configuredNotification;
        }

        public void RemoveNotificationType(NotificationTypeData notificationType)
        {
            // After removal the displays are rebuilt with default arguments and no selected entry.
            RemoveItem(ConfiguredSupportData.Notifications, notificationType);
            UpdateNotificationTypeDisplays();
        }

        public void AddNotificationType(NotificationTypeData configuredNotificationType, bool switchToInstance)
        {
            ConfiguredSupportData.Notifications.Add(configuredNotificationType);
            // With switchToInstance true, events run and the new entry is selected. With false,
            // events are suppressed and no selection is passed.
            UpdateNotificationTypeDisplays(!switchToInstance, switchToInstance ? configuredNotificationType : null);
        }

        public void UpdateNotificationType()
        {
            // Called after the child applied edits to an existing entry. Only the displays are
            // rebuilt, with noEvents set.
            UpdateNotificationTypeDisplays(true);
        }

        #region Callbacks

        public void ChildAdd_Click(object sender, RoutedEventArgs e)
        {
            // The creator item is handled by the IsCreator branch of TypeSelected.
            ConfiguredTypesList.SelectedItem = GetInstanceCreator<NotificationTypeDisplay>(ConfiguredTypesList);
        }

        private void TypeSelected(object sender, System.EventArgs e)
        {
            NotificationTypeDisplay display = (NotificationTypeDisplay)ConfiguredTypesList.SelectedItem;
            if (display != null)
            {
                NotificationTypeDisplay loadedDisplay = GetLoadedDisplay<NotificationTypeDisplay>(TypeConfig, ConfiguredTypesList);

                // Reselecting the loaded display skips validation. Leaving it requires TypeConfig
                // and its children to pass recursive validation.
                if (loadedDisplay is not null && 
                    display != loadedDisplay && 
                    TypeConfig.InputValidationRecursive(true) is false)
                {
                    Notify("Please fix any validation errors in child instances before switching instances!");
                    // Puts the selection back so the list keeps matching what TypeConfig holds.
                    ConfiguredTypesList.SelectedItem = loadedDisplay;
                    return;
                }

                if (display.IsCreator)
                {
                    // A new entry may choose only from names no configured entry uses.
                    TypeConfig.InitializeNewNotificationType(GetAvailableTypeNames());
                }
                else if (display.IsPlaceholder)
                {
                    TypeConfig.SetAsPlaceholder();
                }
                else
                {
                    // The entry's own name is kept available. For example, with A and B configured
                    // and B loaded, the choices are B plus every unconfigured name.
                    TypeConfig.SetNotificationType(display.NotificationType, GetAvailableTypeNames(display.NotificationType.NotificationType));
                }

                RefreshBindings();
            }

        }
        #endregion

        #region Private Functions
        private List<NotificationTypeNames> GetAvailableTypeNames(NotificationTypeNames? selectedTypeName = null)
        {
            // With no support data yet the result is empty, which makes AddChildEnabled false.
            if (ConfiguredSupportData is null) return new List<NotificationTypeNames>();

            // Works on a clone so removals never touch TotalTypeNames.
            List<NotificationTypeNames> availableTypes = ObjectCopier.Clone(TotalTypeNames);
            foreach (NotificationTypeData type in ConfiguredSupportData.Notifications)
            {
                // The name of the entry being edited is exempt, so it stays selectable for that
                // entry.
                if (type.NotificationType != selectedTypeName)
                {
                    availableTypes.Remove(type.NotificationType);
                }
            }
            return availableTypes;
        }

        private void UpdateNotificationTypeDisplays(bool noEvents = false, NotificationTypeData selectedType = null)
        {
            // Passes AddChildEnabled so the rebuilt list knows whether to offer a creator item,
            // and TypeSelected as the selection callback.
            UpdateDisplays<NotificationTypeDisplay, NotificationTypeData>(ConfiguredTypesList,
                           ConfiguredSupportData.Notifications,
                           AddChildEnabled,
                           TypeSelected,
                           noEvents,
                           selectedType);
        }

        /// <summary>
        /// Hides the base member with new and only forwards to it.
        /// </summary>
        private new void Panel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            base.Panel_SizeChanged(sender, e);
        }
        #endregion
    }
}
