/*
 * List display entry that exposes its wrapped item as a SupportedAvCommand and its code as hex
 * text.
 */
using EmulatorFrontendWpf.Models;
using EmulatorFrontendWpf.Utils.ControlUtils;
using Zats.Services;

namespace EmulatorFrontendWpf.Controls.CommandParameters.SimpleAvControl
{
    public class CommandDisplay : NestedDisplayBase
    {
        public SupportedAvCommand Command => (SupportedAvCommand)BaseItem;
        /// <summary>
        /// For example, 26 gives "0x001A".
        /// </summary>
        public string CommandString => $"0x{Command?.Command:X4}";

        public override string DisplayName { get; set; } = "Command";
    }
}
