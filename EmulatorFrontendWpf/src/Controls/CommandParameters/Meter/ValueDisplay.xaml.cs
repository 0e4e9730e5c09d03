/*
 * Shows one meter value in the parent's list, labelled with the description of its scale number;
 * creator and placeholder items have no value and keep no scale label.
 */
using EmulatorFrontendWpf.Utils.ControlUtils;
using System.Collections.Generic;
using System.Linq;
using Zats.Services;

namespace EmulatorFrontendWpf.Controls.CommandParameters.Meter
{
    /// <summary>
    /// Interaction logic for ValueDisplay.xaml
    /// </summary>
    public partial class ValueDisplay : NestedDisplayBase
    {
        public MeterValue Value => (MeterValue)BaseItem;
        public string ScaleDescription { get; set; }
        public override string DisplayName { get; set; } = "Value";

        public ValueDisplay()
        {
        }

        public void SetNames(Dictionary<string, byte> scaleNames)
        {
            if (!IsCreator && !IsPlaceholder)
            {
                // A scale number absent from scaleNames gives a null description.
                ScaleDescription = scaleNames.FirstOrDefault(x => x.Value == (int)Value.ScaleNumber).Key;
            }
        }
    }
}
