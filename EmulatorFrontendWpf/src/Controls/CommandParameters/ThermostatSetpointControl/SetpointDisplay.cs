/*
 * List entry for one configured thermostat setpoint. Setpoint casts the inherited BaseItem, so
 * reading it throws InvalidCastException if BaseItem holds some other type.
 */
using System.ComponentModel;
using EmulatorFrontendWpf.Models;
using Zats.Services;

namespace EmulatorFrontendWpf.Controls.CommandParameters.ThermostatSetpointControl
{
    public class SetpointDisplay : NestedDisplayBase
    {
        public override string DisplayName { get; set; } = "Setpoint";
        public ThermostatSetpoint Setpoint { get => (ThermostatSetpoint)BaseItem; }
    }
}
