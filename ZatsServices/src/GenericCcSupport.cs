/*
 * Dispatches any command class generically: a received command that targets this handler's
 * endpoint and passes the handling check goes to the command callback. A Supervision Get is
 * answered Success or NoSupport depending on whether a callback is registered for the encapsulated
 * command byte. UpdateSupportData ignores its input.
 */
using ZWave.CommandClasses;

namespace Zats.Services
{
    /// <summary>
    /// Generic Command Class.
    /// </summary>
    [CommandClassName("Generic Command Class")]
    [MinVersion(1)]
    [MaxVersion(255)]
    public class GenericCcSupport : CommandClassSupport
    {
        #region Public

        public override CommandClassSupportData CommandClassSupportData { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="commandClassId">command class byte.</param>
        public GenericCcSupport(byte commandClassId) : base(commandClassId)
        {
        }

        public override void SupervisionCallback(COMMAND_CLASS_SUPERVISION.SUPERVISION_GET supervisionGet, COMMAND_CLASS_SUPERVISION.SUPERVISION_REPORT supervisionReport)
        {
            // Index 1 is the command byte that follows the class byte in the encapsulated frame.
            if (IsCommandCallbackRegistered(supervisionGet.encapsulatedCommand[1]))
            {
                // Success
                supervisionReport.status = (byte)SupervisionCommandResults.Success;
            }
            else
            {
                // No support
                supervisionReport.status = (byte)SupervisionCommandResults.NoSupport;
            }
        }

        protected override void OnHandledDelayed(ZWave.DataReceivedUnit ou)
        {
            // This runs before any check, so next actions are set even when the command is then
            // dropped.
            ou.SetNextActionItems();

            // Frames addressed to another endpoint are ignored.
            if (DstNode.EndPointId == ReceivedAchData.DstNode.EndPointId)
            {
                byte[] command = ReceivedAchData.Command;
                var achSecurityScheme = ReceivedAchData.SecurityScheme;
                if (IsHandlingAllowed(Network, command, achSecurityScheme, Secure))
                {
                    // A command needs both a class byte and a command byte, so null or one-byte
                    // commands are silently skipped.
                    if (command != null && command.Length > 1)
                    {
                        CommandCallback(command);
                    }
                }
            }
        }

        public override void UpdateSupportData(CommandClassSupportData data)
        {
        }
        #endregion
    }
}
