/*
 * Display item for a firmware target: it carries the label "Firmware Target" and exposes BaseItem
 * cast to FirmwareTarget as TargetObject, so a non-FirmwareTarget base item throws on access.
 */
using EmulatorFrontendWpf.Utils.ControlUtils;
using Zats.Services;

namespace EmulatorFrontendWpf.Controls.CommandParameters.FirmwareUpdateMd {
    public class FirmwareTargetDisplay : NestedDisplayBase {
        #region Databoung Properties
        public override string DisplayName { get; set; } = "Firmware Target";
        public Zats.Services.FirmwareTarget TargetObject => (Zats.Services.FirmwareTarget)BaseItem;
        #endregion

        public FirmwareTargetDisplay() { }
    }
}
