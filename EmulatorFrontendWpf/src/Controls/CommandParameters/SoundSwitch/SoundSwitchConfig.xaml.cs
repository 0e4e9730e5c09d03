/*
 * Edits the tone list of a SoundSwitchSupportData. ConfiguredTonesList shows one ToneDisplay per
 * tone, and choosing an entry loads a new, placeholder or existing tone into the ToneConfig child
 * editor. The editor reports back through AddTone, RemoveTone and UpdateTone, each of which
 * changes or keeps the Tones list and then rebuilds the displays. The constructor registers the
 * list and editor as a child pair before the support data is assigned, because that assignment
 * rebuilds the list and selects a tone.
 */
using EmulatorFrontendWpf.Models;
using EmulatorFrontendWpf.Utils;
using EmulatorFrontendWpf.Utils.ControlUtils;
using static EmulatorFrontendWpf.Utils.ControlUtils.NestedControlUtils;
using System.Windows;
using System.Windows.Controls.Primitives;
using Zats.Services;

namespace EmulatorFrontendWpf.Controls.CommandParameters.SoundSwitch
{
    public partial class SoundSwitchConfig : NestedControlBase
    {
        private ControlMode _mode = ControlMode.Configure;

        public override ControlMode Mode { get => _mode; set { _mode = value; RefreshBindings(); } }
        public override CommandClassModel CommandClassModel { get; set; }

        // The actual instance data
        public SoundSwitchSupportData ConfiguredSupportData { get => (SoundSwitchSupportData)SupportDataInstance; set { SupportDataInstance = value; UpdateToneDisplays(selectedTone: ConfiguredSupportData.Tones.FirstOrDefault()); RefreshBindings(); } }
        /// <summary>
        /// The add button stays disabled while the editor is already building a new tone.
        /// </summary>
        public override bool AddChildButtonEnabled => AddChildEnabled && ToneConfig != null && !ToneConfig.AddMode;


        public SoundSwitchConfig(SoundSwitchSupportData configuredSwitch, CommandClassModel commandClassModel, ControlMode mode = ControlMode.Configure)
        {
            CommandClassModel = commandClassModel;
            Mode = mode;

            InitializeComponent();

            ChildControls.Add(new(typeof(SoundSwitchTone), ConfiguredTonesList, ToneConfig, true));
            SetAsParent();
            Tag = "Sound Switch Tones";

            // The setter rebuilds the displays and selects the first tone, or passes null when
            // Tones is empty.
            ConfiguredSupportData = configuredSwitch;
        }

        /// <summary>
        /// Remove a child tone.
        /// </summary>
        public void RemoveTone(SoundSwitchTone tone)
        {
            NestedControlUtils.RemoveItemAdjustIds(ConfiguredSupportData.Tones, tone);
            UpdateToneDisplays();
        }

        /// <summary>
        /// Adds a tone after updating the ConfiguredSupportData and selects the new tone in the ComboBox
        /// </summary>
        public void AddTone(SoundSwitchTone configuredTone, bool switchToInstance)
        {
            ConfiguredSupportData.Tones.Add(configuredTone);
            // When switchToInstance is false, the rebuild runs with events suppressed and no tone
            // to select.
            this.UpdateToneDisplays(noEvents: !switchToInstance, selectedTone: switchToInstance ? configuredTone : null);
        }

        /// <summary>
        /// Updates a tone without changing the ComboBox's selected item
        /// </summary>
        public void UpdateTone()
        {
            UpdateToneDisplays(noEvents: true);
        }

        public void ChildAdd_Click(object sender, RoutedEventArgs e)
        {
            // Selecting the creator entry sends ToneSelected down its IsCreator branch, which
            // starts a new tone.
            ConfiguredTonesList.SelectedItem = GetInstanceCreator<ToneDisplay>(ConfiguredTonesList);
        }

        /// <summary>
        /// Get the tone instance from the selected display and set it to the control panel to be edited
        /// </summary>
        private void ToneSelected(object sender, EventArgs e)
        {
            var display = (ToneDisplay)ConfiguredTonesList.SelectedItem;
            if (display != null)
            {
                var authorizedBackDisplay = GetLoadedDisplay<ToneDisplay>(ToneConfig, ConfiguredTonesList);
                // The handler refuses to leave the loaded display for another while the editor's
                // recursive validation fails. It puts the selection back on the loaded display and
                // stops.
                if (authorizedBackDisplay != null && display != authorizedBackDisplay && !ToneConfig.InputValidationRecursive(true))
                {
                    Notify("Please fix any validation errors in child instances before switching instances!");
                    ConfiguredTonesList.SelectedItem = authorizedBackDisplay;
                    return;
                }

                if (display.IsCreator)
                {
                    // New ids follow the highest NestedId, not the count: ids 1, 2 and 5 give 6,
                    // and an empty list gives 1. InitializeNewTone stores the value as a byte.
                    int nextTone = ConfiguredSupportData.Tones.Any() ? ConfiguredSupportData.Tones.Max(x => x.NestedId) + 1 : 1;
                    ToneConfig.InitializeNewTone(nextTone);
                }
                else if (display.IsPlaceholder)
                {
                    ToneConfig.SetAsPlaceholder();
                }
                else
                {
                    ToneConfig.SetTone(display.Tone);
                }
                // Refreshed after loading so that AddChildButtonEnabled, which reads
                // ToneConfig.AddMode, is re-evaluated.
                RefreshBindings();
            }
        }

        /// <summary>
        /// Regenerate all displays for the tones
        /// </summary>
        /// <param name="selectedTone">The tone object to reselect after refreshed</param>
        private void UpdateToneDisplays(bool noEvents = false, SoundSwitchTone? selectedTone = null)
        {
            // ToneSelected is handed over as the selection handler, and noEvents and selectedTone
            // pass through unchanged.
            UpdateDisplays<ToneDisplay, SoundSwitchTone>(ConfiguredTonesList, ConfiguredSupportData.Tones, AddChildEnabled, ToneSelected, noEvents, selectedTone);
        }

        private void Panel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            base.Panel_SizeChanged(sender, e);
        }
    }
}
