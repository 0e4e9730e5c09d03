namespace JsonRPC.Shared.Models.StatusReport
{
    /// <summary>
    /// The answer to giveStatusReport; the backend reports no fields yet.
    /// </summary>
    public class StatusReport
    {
    }
}
