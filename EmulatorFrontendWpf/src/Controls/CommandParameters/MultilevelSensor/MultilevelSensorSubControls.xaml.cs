/*
 * Wraps sensor scales and types as list entries for the multilevel sensor editors, each with a
 * fixed display name.
 */
using System.Linq;

using Zats.Services;

using EmulatorFrontendWpf.Utils;

namespace EmulatorFrontendWpf.Controls.CommandParameters.MultilevelSensor
{
    public class ScaleDisplay : NestedDisplayBase
    {
        public override string DisplayName { get; set; } = "Scale";

        public MultilevelSensorScale Scale => (MultilevelSensorScale)BaseItem;
    }

    public class TypeDisplay : NestedDisplayBase
    {
        public override string DisplayName { get; set; } = "Type";

        public MultilevelSensorType Type { get; set; }

        public string TypeScales { get; set; }
        public override ZatsServices_netcore.CommandClassesImpl.Definitions.Interfaces.INestedItem BaseItem
        {
            get => Type;
            set
            {
                Type = (MultilevelSensorType)value;
                // Setting the item also builds TypeScales from the scales' NestedIds, for example
                // "1, 3" for scales with IDs 1 and 3; a null type gives null.
                TypeScales = Type is not null ? string.Join(", ", Type.Scales.Select(sc => sc.NestedId).ToList()) : null;
            }
        }
    }
}
