/*
 * Edits one notification type for the parent NotificationConfig. It holds the configured instance
 * and a cloned working copy, so edits stay local until Add or Apply copies the working values back
 * and notifies the parent. In Configure mode the user picks a type and ticks supported events
 * through generated checkboxes. In other modes the supported events become a selectable list, and
 * the chosen event can be triggered: the parent's support data is cloned, the configured entry is
 * swapped for the working copy, and the result goes to the backend. Cancel either restores the
 * working copy or, in add mode, drops the new entry and resets the parent's selection.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using EmulatorFrontendWpf.Utils;
using EmulatorFrontendWpf.Utils.ControlUtils;
using Zats.Services;
using Zats.Services.CommandClassesImpl;
using NotificationTypeDisplay = EmulatorFrontendWpf.Controls.CommandParameters.Notification.NotificationTypeDisplay;

#endregion Using Directives

namespace EmulatorFrontendWpf.Controls.CommandParameters.Notification;

/// <summary>
///     Interaction logic for NotificationTypeConfig.xaml
/// </summary>
public partial class NotificationTypeConfig : INestedControlWithButtons
{
    public override NotificationConfig ParentControl => (NotificationConfig)base.ParentControl;

    public NestedControlDefaultButtons DefaultButtons => Buttons;

    public NotificationTypeData ConfiguredNotificationType
    {
        get => (NotificationTypeData)ConfiguredNestedInstance;
        set
        {
            ConfiguredNestedInstance = value;
            // Going through the WorkingNotificationType setter clones the instance, so edits never
            // touch the configured object before Add or Apply.
            WorkingNotificationType = ConfiguredNotificationType;
        }
    }

    public NotificationTypeData WorkingNotificationType
    {
        get => (NotificationTypeData)WorkingNestedInstance;
        set
        {
            WorkingNestedInstance = ObjectCopier.Clone(value);
            if (Mode != NestedControlUtils.ControlMode.Configure)
            {
                // Outside Configure mode the supported-events list is rebuilt from the fresh copy.
                GenerateSupportedNotificationEventsList();
            }

            RefreshBindings();
        }
    }

    public Visibility ConfigVisible => Mode != NestedControlUtils.ControlMode.Configure ? Visibility.Hidden : Visibility.Visible;

    public bool ConfigEnabled => Mode == NestedControlUtils.ControlMode.Configure;

    public bool SequenceNumberSupportedAndRuntime => EditEnabled && WorkingNotificationType != null && WorkingNotificationType.SequenceNumberSupported;

    public string EventParameterStr
    {
        get
        {
            // A missing working instance and a null EventParameter both give an empty array, so
            // the conversion never receives null.
            var eventParamInBytes = (WorkingNotificationType != null ? WorkingNotificationType.EventParameter : new byte[0]) ??
                                    new byte[0];
            return NestedControlUtils.ObjToString(eventParamInBytes, InputType.ByteArray);
        }
        set
        {
            // Null or empty text stores an empty array instead of going through the byte-array
            // cast.
            if(WorkingNotificationType != null)
                WorkingNotificationType.EventParameter = string.IsNullOrEmpty(value) ? new byte[0] : NestedControlUtils.CastObject<byte[]>(value);
        }
    }

    public List<NotificationTypeNames> AvailableTypeNames { get; set; } = new();

    public List<NotificationStatusNames> TotalStatusNames { get; } =
        Enum.GetValues<NotificationStatusNames>().ToList();

    public NotificationTypeConfig()
    {
        InitializeComponent();

        DefaultButtons.ParentControl = this;

        ValidatedInputs.Add("Event Parameter", eventParameter);
        ValidatedInputs.Add("Sequence Number", sequenceNumber);

        DataboundControlProperties.Add(nameof(AvailableTypeNames));
        DataboundControlProperties.Add(nameof(WorkingNotificationType));
        DataboundControlProperties.Add(nameof(ConfigVisible));
        DataboundControlProperties.Add(nameof(ConfigEnabled));
        DataboundControlProperties.Add(nameof(EditEnabled));
        DataboundControlProperties.Add(nameof(SequenceNumberSupportedAndRuntime));
        DataboundControlProperties.Add(nameof(EventParameterStr));
    }

    public void SetNotificationType(NotificationTypeData configuredNotificationType, List<NotificationTypeNames> availableTypeNames)
    {
        AddMode = false;
        AvailableTypeNames = availableTypeNames;
        ConfiguredNotificationType = configuredNotificationType;
    }

    public void InitializeNewNotificationType(List<NotificationTypeNames> availableTypeNames)
    {
        AddMode = true;
        AvailableTypeNames = availableTypeNames;
        // A new instance takes the first available type name and the first status, which are the
        // enum defaults when the lists are empty, plus an empty byte list.
        ConfiguredNotificationType =
            new NotificationTypeData(AvailableTypeNames.FirstOrDefault(), TotalStatusNames.FirstOrDefault(), new List<byte>());
    }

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
        if (ConfirmDeletion("Notification Type"))
        {
            ParentControl.RemoveNotificationType(ConfiguredNotificationType);
        }
    }

    public void Cancel_Click(object sender, RoutedEventArgs e)
    {
        if (!AddMode)
        {
            // Recloning the configured instance throws away the unsaved edits.
            WorkingNotificationType = ConfiguredNotificationType;
        }
        else
        {
            // In add mode nothing is configured yet, so the entry is discarded and the parent
            // picks another item.
            DiscardChanges = true;
            ParentControl.ResetItemSelection(InstanceType);
        }
    }

    private void TypeSelected(object sender, EventArgs e)
    {
        GenerateNotificationEventList();
    }

    private void SupportedEventSelected(object sender, EventArgs e)
    {
        if (SupportedEventsList.SelectedValue != null)
        {
            TriggerEventButton.IsEnabled = EditEnabled;
            // Stores the selected event's byte. With nothing selected the event falls back to 0
            // and triggering is disabled.
            WorkingNotificationType.EventOrState = (byte)SupportedEventsList.SelectedValue;
        }
        else
        {
            TriggerEventButton.IsEnabled = false;
            WorkingNotificationType.EventOrState = 0;
        }
        
    }

    private void SeqNumberSupportChanged(object sender, EventArgs e)
    {
        RaisePropertyChanged(nameof(SequenceNumberSupportedAndRuntime));
    }
    
    private void TriggerEventButtonClicked(object sender, EventArgs e)
    {
        // The trigger flag is set only while the backend update runs. The clone of the parent's
        // data carries the working copy in place of the configured entry, so the parent's own data
        // is left unchanged.
        WorkingNotificationType.TriggerNotificationEvent = true;
        NotificationSupportData workingSupportData =
            ObjectCopier.Clone(ParentControl.ConfiguredSupportData);
         
        NestedControlUtils.ReplaceItem(workingSupportData.Notifications, ConfiguredNotificationType, WorkingNotificationType);
        CCSupportUtils.UpdateBackendCommandClassSupportData(CommandClassModel, workingSupportData);
        WorkingNotificationType.TriggerNotificationEvent = false;
    }

    private void GenerateNotificationEventList()
    {
        NotificationTypeEventsContainer.Children.Clear();
        // The event enum comes from the working type, so changing the type away from the
        // configured one clears the events ticked for the old type.
        if (WorkingNotificationType.NotificationType != ConfiguredNotificationType.NotificationType)
        {
            WorkingNotificationType.EventSupportedList.Clear();
        }

        // One checkbox is made per value of the type's event enum. It starts checked when its byte
        // is already in the supported list.
        foreach (var eventByte in Enum.GetValues(WorkingNotificationType.GetAvailableEventsEnumType()))
        {
            if(eventByte == null) continue;
            var checkBox = new CheckBox
            {
                Content = TypeUtils.GetDescription(eventByte), 
                Margin = new Thickness(0, 1, 0, 1)
            };
            foreach (var eventByteSupported in WorkingNotificationType.EventSupportedList)
            {
                if (eventByteSupported == (byte)eventByte) checkBox.IsChecked = true;
            }
            // The handlers are attached after the initial IsChecked is set, so building the list
            // adds nothing. The Contains checks keep the list free of duplicates.
            checkBox.Checked += (s, e) =>
            {
                if(!WorkingNotificationType.EventSupportedList.Contains((byte)eventByte))
                    WorkingNotificationType.EventSupportedList.Add((byte) eventByte);
            };
            checkBox.Unchecked += (s, e) =>
            {
                if (WorkingNotificationType.EventSupportedList.Contains((byte) eventByte)) 
                    WorkingNotificationType.EventSupportedList.Remove((byte) eventByte);
            };
            NotificationTypeEventsContainer.Children.Add(checkBox);
        }
    }

    private void GenerateSupportedNotificationEventsList()
    {
        var supportedNotifications = new Dictionary<string, byte>();
        foreach (var eventByte in Enum.GetValues(WorkingNotificationType.GetAvailableEventsEnumType()))
        {
            if (eventByte != null && WorkingNotificationType.EventSupportedList.Contains((byte)eventByte))
            {
                supportedNotifications.Add(TypeUtils.GetDescription(eventByte), (byte)eventByte);
            }
        }
        
        // The handler is detached while ItemsSource is replaced, so the reset selection cannot
        // fire SupportedEventSelected and zero EventOrState.
        SupportedEventsList.SelectionChanged -= SupportedEventSelected;
        SupportedEventsList.ItemsSource = supportedNotifications;
        SupportedEventsList.SelectionChanged += SupportedEventSelected;
        // The previous event is kept if it is still supported, otherwise 0 is used. For example,
        // an EventOrState of 5 becomes 0 when 5 is not among the ticked events.
        SupportedEventsList.SelectedValue = supportedNotifications.ContainsValue(WorkingNotificationType.EventOrState) ? WorkingNotificationType.EventOrState : (byte)0;
    }

    protected override void AddInstance(bool switchToInstance = true)
    {
        ObjectCopier.CopyProperties(WorkingNotificationType, ConfiguredNotificationType);
        // AddMode is cleared before the parent is told, so the parent sees an ordinary instance.
        AddMode = false;
        ParentControl.AddNotificationType(ConfiguredNotificationType, switchToInstance);
    }

    protected override void ApplyInstance()
    {
        ObjectCopier.CopyProperties(WorkingNotificationType, ConfiguredNotificationType);
        // The configured object is updated in place, so the parent only needs to refresh its
        // displays.
        ParentControl.UpdateNotificationType();
    }
}
