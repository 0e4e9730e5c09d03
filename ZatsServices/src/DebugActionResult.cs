using ZWave.TextApplication.Operations;

namespace Zats.Services
{
    /// <summary>
    /// Debug action result
    /// </summary>
    public static class DebugActionResult
    {
        /// <summary>
        /// Debug action results request
        /// </summary>
        public class Request : DebugResult.Request
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="Request"/> class.
            /// </summary>
            /// <param name="value">The value.</param>
            public Request(RequestResult value)
            {
                // Completion state and trace log go through Init; the received text and data are
                // then copied straight from the request result.
                Init(value.IsStateCompleted, value.TraceLog);

                ReceivedText = value.ReceivedText;
                ReceivedData = value.ReceivedData;
            }
        }
    }
}
