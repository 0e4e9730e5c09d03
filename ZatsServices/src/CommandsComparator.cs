/*
 * Compares two byte arrays by their leading bytes only; the one-argument overload compares the
 * first two bytes.
 */
using System;
using System.Linq;

namespace Zats.Services
{
    public static class CommandsComparator
    {
        public static bool IsEquals(byte[] first, byte[] second)
        {
            return IsEquals(first, second, 2);
        }

        public static bool IsEquals(byte[] first, byte[] second, int bytesCountToCompare)
        {
            // Both arrays must hold at least the requested count, so a one-byte array under the
            // default count of 2 throws instead of returning false.
            if (first.Length < bytesCountToCompare || second.Length < bytesCountToCompare)
            {
                throw new ArgumentException();
            }

            return first.Take(bytesCountToCompare).SequenceEqual(second.Take(bytesCountToCompare));
        }
    }
}
