/*
 * Display item for an indicator property: it carries the label "Property" and exposes BaseItem
 * cast to IndicatorProperty, which IndicatorConfig reads to load the property editor.
 */
using EmulatorFrontendWpf.Utils.ControlUtils;

namespace EmulatorFrontendWpf.Controls.CommandParameters.Indicator {
    public class IndicatorPropertyDisplay : NestedDisplayBase {
        #region Databound Properties
        public override string DisplayName { get; set; } = "Property";
        public Zats.Services.IndicatorProperty IndicatorProperty => (Zats.Services.IndicatorProperty)BaseItem;
        #endregion

        public IndicatorPropertyDisplay() { }
    }
}
