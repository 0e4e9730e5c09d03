/*
 * Shows a configuration parameter in a list, with its value as a hex string padded to the
 * parameter's byte size.
 */
using Zats.Services;
using System;
using System.Xml.Linq;
using Zats.Services.CommandClassesImpl;

namespace EmulatorFrontendWpf.Controls.CommandParameters.Configuration
{
    public class ParameterDisplay : NestedDisplayBase
    {
        public new ConfigurationParam Parameter
        {
            get => (ConfigurationParam)BaseItem;
        }

        public override string DisplayName { get; set; } = "Parameter";

        /// <summary>
        /// Size 1 gives two digits (5 → "0x05"), size 2 four, size 4 eight; any other size uses the
        /// shortest form, and creator rows show nothing.
        /// </summary>
        public string ValueHexString
        {
            get { return IsCreator ? string.Empty : $"0x{(Parameter.Size == 1 ? Parameter.Value.ToString("X2") : Parameter.Size == 2 ? ((Int16)Parameter.Value).ToString("X4") : Parameter.Size == 4 ? Parameter.Value.ToString("X8") : Parameter.Value.ToString("X"))}"; }
        }
    }
}
