using ZWave;

namespace Zats.Services
{
    /// <summary>
    /// Base of the typed results: whether the operation completed, its trace log and how long it took. A result
    /// is true when its operation completed.
    /// </summary>
    public class _ActionResult
    {
        public bool IsStateCompleted { get; protected set; }
        public string TraceLog { get; protected set; }
        public long ElapsedMs { get; set; }

        public _ActionResult()
        {
        }

        public _ActionResult(bool isStateCompleted)
        {
            IsStateCompleted = isStateCompleted;
        }

        public _ActionResult(ActionResult value)
        {
            Init(value, value?.TraceLog);
        }

        public void Init(ActionResult value, string traceLog)
        {
            Init(value != null && value.IsStateCompleted, traceLog);
        }

        public void Init(bool isStateCompleted, string traceLog)
        {
            IsStateCompleted = isStateCompleted;
            TraceLog = traceLog;
        }

        public static implicit operator bool(_ActionResult result)
        {
            return result != null && result.IsStateCompleted;
        }
    }
}
