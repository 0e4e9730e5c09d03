/*
 * Display item for one command in an association group's command list. SetNames looks up the
 * stored command class id and command id in the available command class definitions, and fills in
 * the byte keys and the readable names that the view shows.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Zats.Services;
using ZWave.Xml.Application;

namespace EmulatorFrontendWpf.Controls.CommandParameters.AssociationGroupInfo
{
    public class CommandDisplay : NestedDisplayBase
    {
        public AgiCommandClassAndCommandId Command => (AgiCommandClassAndCommandId)BaseItem;

        public string CommandClassByte { get; set; }

        public string CommandByte { get; set; }

        public void SetNames(List<CommandClass> availableCommandClasses)
        {
            // Creator and placeholder entries keep their defaults. If the class id or the command
            // id is not found, the related fields keep their previous values, which are empty
            // names by default.
            if (!IsCreator && !IsPlaceholder)
            {
                CommandClass commandClass = availableCommandClasses.Where(cc => cc.KeyId == Command.CommandClassId).FirstOrDefault();

                if (commandClass != null)
                {
                    CommandClassByte = commandClass.Key;

                    CommandClassName = commandClass.Text;

                    Command command = commandClass.Command.Where(c => c.KeyId == Command.CommandId).FirstOrDefault();

                    if (command != null)
                    {
                        CommandByte = command.Key;
                        CommandName = command.Text;
                    }
                }
            }
        }

        public string CommandClassName { get; set; } = "";

        public string CommandName { get; set; } = "";

        public override string DisplayName { get; set; } = "Command";
    }
}
