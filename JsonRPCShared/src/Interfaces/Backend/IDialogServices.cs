using System.Collections.Generic;
using JsonRPC.Shared.Models.Dialog;

namespace JsonRPC.Shared.Interfaces.Backend
{
    /// <summary>
    /// Dialog calls served by the backend; GetDialog may leave out the character id, which is then
    /// null.
    /// </summary>
    public interface IDialogServices
    {
        IEnumerable<Line> GetDialog(int movieId, int? characterId = null);
        Line GetNextDialogLine(Line previousLine);
        void ReceiveDialogLine(Line line);
        void GiveUltimateAnswer();
        void AbortUltimateAnswer();
        void ReceiveDialogCompleted();
        Models.StatusReport.StatusReport GiveStatusReport();
    }
}
