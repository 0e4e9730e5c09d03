/*
 * Display entry wrapping an operating state log; Log casts the base item held by
 * NestedDisplayBase.
 */
using Zats.Services;

namespace EmulatorFrontendWpf.Controls.CommandParameters.ThermostatOperatingState
{
    public class LogDisplay : NestedDisplayBase
    {
        public override string DisplayName { get; set; } = "Log";
        public OperatingStateLog Log { get => (OperatingStateLog)BaseItem; }
    }
}
