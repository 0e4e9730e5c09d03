// Stand-in for the maker's Utils library: the exception log line.
using System;
using System.Diagnostics;

namespace Utils
{
    public static class StringExt
    {
        /// <summary>
        /// Logs an error text to the trace listeners and the error output.
        /// </summary>
        public static void _EXLOG(string message)
        {
            Trace.TraceError(message);
            Console.Error.WriteLine(message);
        }
    }
}
