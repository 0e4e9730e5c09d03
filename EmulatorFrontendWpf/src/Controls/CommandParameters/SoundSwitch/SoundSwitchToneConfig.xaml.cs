using EmulatorFrontendWpf.Models;
using EmulatorFrontendWpf.Utils;
using EmulatorFrontendWpf.Utils.ControlUtils;
using static EmulatorFrontendWpf.Utils.ControlUtils.NestedControlUtils;
using System.Windows;
using System.Windows.Controls;
using Zats.Services;

namespace EmulatorFrontendWpf.Controls.CommandParameters.SoundSwitch
{
    public partial class SoundSwitchToneConfig : NestedControlBase, INestedControlWithButtons
    {
        /// <summary>
        /// The parent is always a SoundSwitchConfig; the cast fails under any other parent.
        /// </summary>
        public override SoundSwitchConfig ParentControl => (SoundSwitchConfig)base.ParentControl;
        public NestedControlDefaultButtons DefaultButtons => Buttons;

        // The actual instance data corresponding to the inputs above
        public SoundSwitchTone ConfiguredTone { get => (SoundSwitchTone)ConfiguredNestedInstance; set { ConfiguredNestedInstance = value; WorkingTone = ConfiguredTone; } }

        // The instance data that is associated with the inputs of the user control above.
        // This handles separating AddMode instances and changes without approvals from the actual parent data.
        public SoundSwitchTone WorkingTone { get => (SoundSwitchTone)WorkingNestedInstance; set { WorkingNestedInstance = ObjectCopier.Clone(value); GenerateToneControls(); RefreshBindings(); } }

        public SoundSwitchToneConfig()
        {
            InitializeComponent();
            DefaultButtons.ParentControl = this;
        }

        /// <summary>
        /// Update the config panel to edit an existing tone
        /// </summary>
        public void SetTone(SoundSwitchTone configuredTone)
        {
            AddMode = false;
            ConfiguredTone = configuredTone;
        }

        /// <summary>
        /// Update the config panel to create a new tone
        /// </summary>
        public void InitializeNewTone(int newId)
        {
            AddMode = true;
            // The id is cast to byte, so a value above 255 wraps around; the other values start at
            // 0 and an empty name.
            ConfiguredTone = new((byte)newId, 0, "");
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
            if (ConfirmDeletion("Tone"))
            {
                // The parent finds the tone by reference, so this must be the same instance stored
                // in its list.
                ParentControl.RemoveTone(ConfiguredTone);
            }
        }

        public void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // In edit mode, cancel restores a fresh copy of the saved tone; in add mode the
            // selection is reset and the draft discarded.
            if (!AddMode)
            {
                WorkingTone = ConfiguredTone;
            }
            else
            {
                DiscardChanges = true;
                ParentControl.ResetItemSelection(InstanceType);
            }
        }


        /// <summary>
        /// Generates a <see cref="GenericParameterList"/> re-initialized with the <see cref="WorkingTone"/>'s parameters
        /// </summary>
        private void GenerateToneControls()
        {
            ToneConfigParams.Children.Clear();
            ToneConfigParams.Children.Insert(0, new GenericParameterList<SoundSwitchTone>(WorkingTone, CommandClassModel, Mode));
            GenericParameters = (IParameterList)ToneConfigParams.Children[0];
        }

        /// <summary>
        /// Add a new tone to the parent's child list
        /// </summary>
        /// <param name="switchToInstance">Display back button if false</param>
        protected override void AddInstance(bool switchToInstance = true)
        {
            // Copying into the existing ConfiguredTone keeps its reference valid after it is added
            // to the parent list.
            ObjectCopier.CopyProperties(WorkingTone, ConfiguredTone);
            AddMode = false;
            ParentControl.AddTone(ConfiguredTone, switchToInstance);
        }

        /// <summary>
        /// Applies the <see cref="WorkingTone"/> changes to the <see cref="ConfiguredTone"/> tones list
        /// </summary>
        protected override void ApplyInstance()
        {
            // An in-place copy keeps the parent's list entry unchanged as an object; the parent
            // then only refreshes its displays.
            ObjectCopier.CopyProperties(WorkingTone, ConfiguredTone);
            ParentControl.UpdateTone();
        }
    }
}
