// Stand-in for the maker's Utils library: string helpers and the exception log line.
using System;
using System.Diagnostics;

namespace Utils
{
    public static class StringExt
    {
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// Logs an error text to the trace listeners and the error output.
        /// </summary>
        public static void _EXLOG(string message)
        {
            Trace.TraceError(message);
            Console.Error.WriteLine(message);
        }

        /// <summary>
        /// Logs a debug text to the trace listeners.
        /// </summary>
        public static void _DLOG(string message)
        {
            Trace.WriteLine(message);
        }
    }
}
