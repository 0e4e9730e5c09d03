/*
 * User-facing texts held as constants and grouped in nested static classes, so a caller writes,
 * for example, GlobalMessages.Utils.DeviceDataModelUtils followed by the constant name.
 */
namespace EmulatorFrontendWpf.Utils
{
    /// <summary>
    /// The texts shown to the user, grouped by the view, action or helper that shows them.
    /// </summary>
    public static class GlobalMessages
    {
        /// <summary>
        /// The Views group holds texts shown by windows and views.
        /// </summary>
        public static class Views
        {
            public static class AddCommandClassesWindow
            {
                /// <summary>
                /// The three texts in this group contain no placeholders and are shown as they are.
                /// </summary>
                public const string AssociationCommandClassRequired = "The Association Command Class is required by other selected command classes and stays selected.";
                public const string MultiChannelCommandClassRequired = "The Multi Channel Command Class is required by a device with end points and stays selected.";
                public const string AntiTheftCommandClassRequired = "The Anti-Theft Command Class is required by the Anti-Theft Unlock Command Class and stays selected.";
            }

            public static class CommandClassesView
            {
                /// <summary>
                /// The {0} placeholder is filled with string.Format before display. Showing the
                /// constant unformatted would show the braces.
                /// </summary>
                public const string RemoveCommandClassConfirmation = "Remove the command class '{0}' from all end points?";
            }
        }

        public static class Actions
        {
            public static class DeviceViewActions
            {
                /// <summary>
                /// This also uses {0} and must be formatted the same way.
                /// </summary>
                public const string RemoveEndPointQuestion = "Remove the end point '{0}' with its command class data?";
            }
        }

        public static class Utils
        {
            public static class DeviceDataModelUtils
            {
                /// <summary>
                /// In this group, four of the five constants carry {0}; only
                /// DeviceDataModelsErrorMessage is complete as it stands.
                /// </summary>
                public const string DeviceDataModelsErrorMessage = "The device models could not be loaded.";
                public const string FailedToLoadTemplatesErrorMessage = "Failed to load the {0} templates.";
                public const string InvalidTemplatePathErrorMessage = "Invalid template path: {0}";
                public const string FailedToSaveTemplateErrorMessage = "Failed to save the template '{0}'.";
                /// <summary>
                /// The {0} placeholder here is filled with the failure detail.
                /// </summary>
                public const string CreateUserConfigBackupErrorMessage = "Failed to back up the user settings: {0}";
            }

            public static class DeviceViewUtils
            {
                /// <summary>
                /// The DeviceViewUtils group holds a single constant, a tooltip text with no
                /// placeholder.
                /// </summary>
                public const string OnlyAllowedOnRootDeviceToolTip = "This command class is only allowed on the root device.";
            }
        }
    }
}
