/*
 * Display item for an indicator: it carries the label "Indicator" and exposes BaseItem cast to
 * Indicator, which IndicatorSupportDataConfig reads when an entry is selected.
 */
using EmulatorFrontendWpf.Utils.ControlUtils;

namespace EmulatorFrontendWpf.Controls.CommandParameters.Indicator {
    public class IndicatorDisplay : NestedDisplayBase {
        #region Databound properties
        public override string DisplayName { get; set; } = "Indicator";
        public Zats.Services.Indicator Indicator => (Zats.Services.Indicator)BaseItem;
        #endregion

        public IndicatorDisplay() { }
    }
}
