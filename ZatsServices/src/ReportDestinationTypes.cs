namespace Zats.Services
{
    /// <summary>
    /// Where a command-class handler sends the reports it was not asked for.
    /// </summary>
    public enum ReportDestinationTypes
    {
        Lifeline = 0,
        Fixed,
        Unsolicited,
        Null
    }
}
