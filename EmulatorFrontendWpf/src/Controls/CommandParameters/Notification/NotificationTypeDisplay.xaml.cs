/*
 * Wraps a NotificationTypeData as an entry in the notification type list, labelled "Type" by
 * default.
 */
#region Using Directives

using Zats.Services;

#endregion Using Directives

namespace EmulatorFrontendWpf.Controls.CommandParameters.Notification;

public class NotificationTypeDisplay : NestedDisplayBase
{
    public NotificationTypeData NotificationType => (NotificationTypeData) BaseItem;
    public override string DisplayName { get; set; } = "Type";
}
