using Zats.Services;

namespace JsonRPC.Shared.Classes
{
    /// <summary>
    /// The front end's options the backend works with: where unsolicited reports go and where the chips' programmer tool is.
    /// </summary>
    public class BackendOptions
    {
        public BackendOptions(ReportDestinationTypes unsolicitedReports, ushort reportingNodeId, bool endPointReporting, byte reportingEndPoint, string simplicityCommanderPath)
        {
            UnsolicitedReports = unsolicitedReports;
            ReportingNodeId = reportingNodeId;
            EndPointReporting = endPointReporting;
            ReportingEndPoint = reportingEndPoint;
            SimplicityCommanderPath = simplicityCommanderPath;
        }

        public ReportDestinationTypes UnsolicitedReports { get; }
        public ushort ReportingNodeId { get; }
        public bool EndPointReporting { get; }
        public byte ReportingEndPoint { get; }
        public string SimplicityCommanderPath { get; }
    }
}
