/*
 * Edits a single SupportedAvCommand for SimpleAvControlConfig. The configured instance stays
 * unchanged while the user edits a cloned working copy. Add and Apply copy the working values into
 * the configured instance and notify the parent. Cancel either abandons a new entry or reloads the
 * clone. The command code is edited as hex text through a binding built in code, whose rule
 * rejects codes listed in BlockedCommands. SetCommand and InitializeNewCommand must set
 * BlockedCommands before the instance, because assigning the instance rebuilds that binding.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Zats.Services;
using EmulatorFrontendWpf.Controls.CommandParameters.SimpleAvControl;
using static EmulatorFrontendWpf.Utils.ControlUtils.NestedControlUtils;
using EmulatorFrontendWpf.Utils;
using EmulatorFrontendWpf.Utils.ControlUtils.Validation;

namespace EmulatorFrontendWpf.Controls.CommandParameters.SimpleAvControl
{
    /// <summary>
    /// Interaction logic for SimpleAvControlCommandConfig.xaml
    /// </summary>
    public partial class SimpleAvControlCommandConfig : NestedControlBase, INestedControlWithButtons
    {
        /// <summary>
        /// Cast throws if the parent is not a SimpleAvControlConfig.
        /// </summary>
        public override SimpleAvControlConfig ParentControl => (SimpleAvControlConfig)base.ParentControl;
        public NestedControlDefaultButtons DefaultButtons => Buttons;

        public SupportedAvCommand ConfiguredCommand
        {
            get => (SupportedAvCommand)ConfiguredNestedInstance;
            set
            {
                ConfiguredNestedInstance = value;
                // Every new configured instance also resets the working copy to a fresh clone.
                WorkingCommand = ConfiguredCommand;
            }
        }
        public SupportedAvCommand WorkingCommand
        {
            get => (SupportedAvCommand)WorkingNestedInstance;
            set
            {
                // The binding is rebuilt on each load, so the validator always uses the current
                // BlockedCommands.
                WorkingNestedInstance = ObjectCopier.Clone(value);
                AdjustNumberBinding();
                RefreshBindings();
            }
        }

        public string CommandString
        {
            // X4 pads to four hex digits: code 26 shows as "0x001A". With nothing loaded the text
            // is "0x0000".
            get => InstanceLoaded ? $"0x{WorkingCommand.Command:X4}" : "0x0000";
            // Base-16 Convert.ToInt32 accepts an optional "0x" prefix, so "0x001A" parses to 26.
            // The cast keeps only the low 16 bits.
            set => WorkingCommand.Command = (ushort)Convert.ToInt32(value, 16);
        }
        /// <summary>
        /// Codes of the sibling commands; a typed code in this list fails validation.
        /// </summary>
        public List<int> BlockedCommands { get; set; } = new List<int>();

        public SimpleAvControlCommandConfig()
        {
            InitializeComponent();
            DefaultButtons.ParentControl = this;
            // Registers commandText for validation under the name "Command".
            ValidatedInputs.Add(nameof(Command), commandText);
            DataboundControlProperties.Add(nameof(CommandString));
        }

        public void SetCommand(SupportedAvCommand configuredCommand, List<int> usedCommands)
        {
            AddMode = false;
            // Must precede the ConfiguredCommand assignment, whose setter builds the validator
            // from this list.
            BlockedCommands = usedCommands;
            ConfiguredCommand = configuredCommand;
        }

        public void InitializeNewCommand(List<int> usedCommands)
        {
            AddMode = true;
            BlockedCommands = usedCommands;
            // A new command starts at code 0, which fails validation if a sibling already uses 0.
            ConfiguredCommand = new SupportedAvCommand(0);
        }

        #region Callbacks

        public void Add_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is added unless every validated input passes.
            if (InputValidationWithToolTip((Button)sender))
                AddInstance();
        }

        public void Apply_Click(object sender, RoutedEventArgs e)
        {
            if (InputValidationWithToolTip((Button)sender))
                ApplyInstance();
        }

        public void Delete_Click(object sender, RoutedEventArgs e)
        {
            // Removal happens in the parent, which rebuilds its list.
            if (ConfirmDeletion(nameof(Command)))
                ParentControl.RemoveCommand(ConfiguredCommand);
        }

        public void Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (AddMode)
            {
                // The unsaved new instance is abandoned and the parent's selection is reset.
                // Outside add mode, recloning drops the edits.
                DiscardChanges = true;
                ParentControl.ResetItemSelection(InstanceType);
            }
            else
            {
                WorkingCommand = ConfiguredCommand;
            }
        }
        #endregion

        #region Private Functions
        private void AdjustNumberBinding()
        {
            HexBlacklistRule hexNumberValidator = new HexBlacklistRule(16, BlockedCommands, nameof(Command));
            // Runs the rule when a value is pushed into the TextBox, not only when the user types.
            hexNumberValidator.ValidatesOnTargetUpdated = true;
            Binding commandBinding = new Binding
            {
                Source = this,
                Mode = BindingMode.TwoWay,
                Path = new PropertyPath(nameof(CommandString)),
                ValidatesOnDataErrors = true,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };

            commandBinding.ValidationRules.Add(hexNumberValidator);
            commandText.SetBinding(TextBox.TextProperty, commandBinding);
            // Validates the loaded text at once, so a blocked code is flagged before any edit.
            BindingOperations.GetBindingExpression(commandText, TextBox.TextProperty).ValidateWithoutUpdate();
        }

        protected override void AddInstance(bool switchToInstance = true)
        {
            // Copies into the existing configured object rather than replacing it, so the object
            // handed to AddCommand is the one this control keeps.
            ObjectCopier.CopyProperties(WorkingCommand, ConfiguredCommand);
            AddMode = false;
            ParentControl.AddCommand(ConfiguredCommand, switchToInstance);
        }

        protected override void ApplyInstance()
        {
            // Same copy as AddInstance; the parent then only refreshes its displays.
            ObjectCopier.CopyProperties(WorkingCommand, ConfiguredCommand);
            ParentControl.UpdateCommand();
        }
        #endregion
    }
}
