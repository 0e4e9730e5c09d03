/*
 * Display item that exposes its base item as an AssociationGroupEx and labels itself "Group".
 */
using Zats.Services;

namespace EmulatorFrontendWpf.Controls.CommandParameters.AssociationGroupInfo
{
    public class GroupDisplay : NestedDisplayBase
    {
        public AssociationGroupEx Group => (AssociationGroupEx)BaseItem;

        public override string DisplayName { get; set; } = "Group";
    }
}
