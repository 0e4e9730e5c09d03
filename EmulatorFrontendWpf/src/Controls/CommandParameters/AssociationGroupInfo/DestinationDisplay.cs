/*
 * Display item that exposes its base item as a NodeIdEx destination and labels itself
 * "Destination".
 */
using static Zats.Services.AssociationGroupEx;

namespace EmulatorFrontendWpf.Controls.CommandParameters.AssociationGroupInfo
{
    public class DestinationDisplay : NestedDisplayBase
    {
        public NodeIdEx Destination => (NodeIdEx)BaseItem;

        public override string DisplayName { get; set; } = "Destination";
    }
}
