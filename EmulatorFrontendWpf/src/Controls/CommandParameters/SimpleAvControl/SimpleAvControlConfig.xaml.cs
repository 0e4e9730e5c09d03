/*
 * Edits the SupportedAvCommands list of a SimpleAvControlSupportData. Each command appears as a
 * display in ConfiguredCommandsList. Selecting a display loads that command, a creator or a
 * placeholder into the CommandConfig child. The child calls AddCommand, RemoveCommand and
 * UpdateCommand, and each rebuilds the displays. Each load passes the codes of the other
 * configured commands so the child can reject duplicate codes. The constructor sets the support
 * data last, once the XAML list and the child registration exist.
 */
using System.Windows;
using System.Windows.Controls;
using Zats.Services;
using EmulatorFrontendWpf.Controls.CommandParameters.SimpleAvControl;
using EmulatorFrontendWpf.Models;
using System.Linq;
using static EmulatorFrontendWpf.Utils.ControlUtils.NestedControlUtils;
using System.Collections.Generic;

namespace EmulatorFrontendWpf.Controls.CommandParameters.SimpleAvControl
{
    /// <summary>
    /// Interaction logic for SimpleAvControlConfig.xaml
    /// </summary>
    public partial class SimpleAvControlConfig : NestedControlBase
    {
        private ControlMode _mode;

        public override ControlMode Mode
        {
            get => _mode;
            set
            {
                _mode = value;
                // Keeps mode-dependent bindings in step with the new mode.
                RefreshBindings();
            }
        }

        public override CommandClassModel CommandClassModel { get; set; }
        public SimpleAvControlSupportData ConfiguredSupportData
        {
            get => (SimpleAvControlSupportData)SupportDataInstance;
            set
            {
                SupportDataInstance = value;

                // Rebuilds the displays with events enabled and the first command preselected, or
                // null if there are none.
                UpdateCommandDisplays(false, ConfiguredSupportData.SupportedAvCommands.FirstOrDefault());
                RefreshBindings();
            }
        }

        /// <summary>
        /// Unlike the notification editor, only the base AddChildEnabled rule applies, plus the
        /// child not being in add mode.
        /// </summary>
        public override bool AddChildButtonEnabled => AddChildEnabled && CommandConfig is not null && CommandConfig.AddMode is false;

        public SimpleAvControlConfig(SimpleAvControlSupportData configuredSimpleAvControl, CommandClassModel commandClassModel, ControlMode mode = ControlMode.Configure)
        {
            CommandClassModel = commandClassModel;
            Mode = mode;
            InitializeComponent();
            ChildControls.Add(new NestedChildDefinition(typeof(Zats.Services.SupportedAvCommand), ConfiguredCommandsList, CommandConfig, true));
            SetAsParent();
            Tag = "Simple AV Control Commands";
            // Last, because the setter needs ConfiguredCommandsList and the registered child.
            ConfiguredSupportData = configuredSimpleAvControl;
        }

        public void RemoveCommand(SupportedAvCommand command)
        {
            // Removal goes through RemoveItemAdjustIds rather than plain RemoveItem. The list is
            // then rebuilt with no selection argument.
            RemoveItemAdjustIds(ConfiguredSupportData.SupportedAvCommands, command);

            UpdateCommandDisplays();
        }

        public void AddCommand(SupportedAvCommand configuredCommand, bool switchToInstance)
        {
            ConfiguredSupportData.SupportedAvCommands.Add(configuredCommand);
            // With switchToInstance true the new command is selected with events. Otherwise events
            // are suppressed and nothing is selected.
            UpdateCommandDisplays(!switchToInstance, switchToInstance ? configuredCommand : null);
        }

        public void UpdateCommand()
        {
            // The edited command was updated in place, so only the displays are rebuilt, with
            // noEvents set.
            UpdateCommandDisplays(true);
        }

        #region Callbacks

        public void ChildAdd_Click(object sender, RoutedEventArgs e)
        {
            // The creator item is handled by the IsCreator branch of CommandSelected.
            ConfiguredCommandsList.SelectedItem = GetInstanceCreator<CommandDisplay>(ConfiguredCommandsList);
        }

        private void CommandSelected(object sender, System.EventArgs e)
        {
            CommandDisplay display = (CommandDisplay)ConfiguredCommandsList.SelectedItem;
            if (display != null)
            {
                CommandDisplay loadedDisplay = GetLoadedDisplay<CommandDisplay>(CommandConfig, ConfiguredCommandsList);

                // Switching to another display is refused while CommandConfig fails recursive
                // validation. Reselecting the same display skips the check.
                if (loadedDisplay is not null &&
                    display != loadedDisplay &&
                    CommandConfig.InputValidationRecursive(true) is false)
                {
                    Notify("Please fix any validation errors in child instances before switching instances!");
                    // Restores the selection so the list matches what CommandConfig holds.
                    ConfiguredCommandsList.SelectedItem = loadedDisplay;
                    return;
                }

                if (display.IsCreator)
                {
                    // A new command is checked against every configured code.
                    CommandConfig.InitializeNewCommand(GetUsedCommands());
                }
                else if (display.IsPlaceholder)
                {
                    CommandConfig.SetAsPlaceholder();
                }
                else
                {
                    // The command's own code is left out of the blocked list, so keeping its
                    // current code passes validation.
                    CommandConfig.SetCommand(display.Command, GetUsedCommands(display.Command));
                }

                RefreshBindings();
            }
        }
        #endregion

        #region Private Functions
        private void UpdateCommandDisplays(bool noEvents = false, SupportedAvCommand selectedCommand = null)
        {
            UpdateDisplays<CommandDisplay, SupportedAvCommand>(ConfiguredCommandsList,
                           ConfiguredSupportData.SupportedAvCommands,
                           AddChildEnabled,
                           CommandSelected,
                           noEvents,
                           selectedCommand);
        }

        private new void Panel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Hides the base member with new and only forwards to it.
            base.Panel_SizeChanged(sender, e);
        }

        private List<int> GetUsedCommands(SupportedAvCommand selectedCommand = null)
        {
            // For example, codes 0x10 and 0x20 with 0x20 selected give [16]; with no selection
            // they give [16, 32].
            List<int> usedCommands = ConfiguredSupportData.SupportedAvCommands.Select(c => (int)c.Command).ToList();
            // List.Remove drops only the first match. If two commands share a code, one copy stays
            // and the code is still blocked.
            if (selectedCommand is not null) usedCommands.Remove(selectedCommand.Command);
            return usedCommands;
        }
        #endregion
    }
}
