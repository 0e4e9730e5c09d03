using System.Collections.Generic;

namespace Zats.Services
{
    public static class CommandClassSupportUtils
    {
        /// <summary>
        /// Messages below this level are not logged.
        /// </summary>
        public static int LogLevel { get; set; }

        /// <summary>
        /// Receives the handlers' log messages.
        /// </summary>
        public static LogMessageCallback LogCallback { get; set; }

        public static void ReportAddLog(int logLevel, string format, params object[] args)
        {
            if (logLevel >= LogLevel)
            {
                LogCallback?.Invoke(LogLocation.Backend, (Zats.Services.LogLevel)logLevel, string.Format(format, args));
            }
        }

        /// <summary>
        /// Bit (value - offset) set for each value, e.g. {1, 3, 9} gives 0x0A 0x02 (with offset 0); the mask is as
        /// long as its highest bit needs, and an empty list gives no byte unless includeEmpty (then one 0x00).
        /// </summary>
        public static List<byte> CreateBitmaskFromList(List<byte> values, int offset, bool includeEmpty)
        {
            List<byte> mask = new List<byte>();
            foreach (byte value in values)
            {
                int bit = value - offset;
                if (bit < 0)
                {
                    continue;
                }
                while (mask.Count <= bit / 8)
                {
                    mask.Add(0);
                }
                mask[bit / 8] |= (byte)(1 << (bit % 8));
            }
            if (includeEmpty && mask.Count == 0)
            {
                mask.Add(0);
            }
            return mask;
        }
    }
}
