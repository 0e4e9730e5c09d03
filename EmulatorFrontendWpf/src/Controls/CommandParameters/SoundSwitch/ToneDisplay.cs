/*
 * List display entry whose wrapped BaseItem is read back as a SoundSwitchTone, labeled "Tone" by
 * default.
 */
using EmulatorFrontendWpf.Models;
using EmulatorFrontendWpf.Utils.ControlUtils;
using Zats.Services;

namespace EmulatorFrontendWpf.Controls.CommandParameters.SoundSwitch
{
    public class ToneDisplay : NestedDisplayBase
    {
        public SoundSwitchTone Tone => (SoundSwitchTone)BaseItem;

        public override string DisplayName { get; set; } = "Tone";
    }
}
