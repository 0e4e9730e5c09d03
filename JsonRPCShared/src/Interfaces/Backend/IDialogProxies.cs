using JsonRPC.Shared.Models.Dialog;

namespace JsonRPC.Shared.Interfaces.Backend
{
    /// <summary>
    /// The dialog calls made to the front end: one line, the end of the dialog, the answer.
    /// </summary>
    public interface IDialogProxies
    {
        void SendDialogLine(Line line);
        void SendDialogCompleted();
        void SendUltimateAnswer(string answer);
    }
}
