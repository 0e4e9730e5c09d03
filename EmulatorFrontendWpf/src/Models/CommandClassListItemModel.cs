/*
 * An empty model type whose only member is a parameterless constructor.
 */
namespace EmulatorFrontendWpf.Models
{
    public class CommandClassListItemModel
    {
        public CommandClassListItemModel()
        {
        }
    }
}
