// Stand-in for the maker's Utils library: hex and node-id text conversions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Utils
{
    public static class Tools
    {
        public static string GetHex(byte value)
        {
            return value.ToString("X2");
        }

        /// <summary>
        /// "0A 1B 2C" for { 0x0A, 0x1B, 0x2C }.
        /// </summary>
        public static string GetHex(byte[] data)
        {
            return data == null ? "" : string.Join(" ", data.Select(b => b.ToString("X2")));
        }

        /// <summary>
        /// The bytes of a hex text; spaces are ignored, a trailing odd digit is dropped.
        /// </summary>
        public static byte[] GetBytes(string hex)
        {
            string digits = new string((hex ?? "").Where(Uri.IsHexDigit).ToArray());
            return Enumerable.Range(0, digits.Length / 2)
                .Select(i => byte.Parse(digits.Substring(i * 2, 2), NumberStyles.HexNumber)).ToArray();
        }

        /// <summary>
        /// The node ids as decimals, joined by the separator: "1 5 232".
        /// </summary>
        public static string GetNodeIds(byte[] nodeIds, string separator)
        {
            return nodeIds == null ? "" : string.Join(separator, nodeIds);
        }

        /// <summary>
        /// The node ids of a text of decimals split by any of the separators; parts that are not a
        /// byte value are skipped.
        /// </summary>
        public static byte[] ToNodeIds(string text, params char[] separators)
        {
            List<byte> ids = new List<byte>();
            foreach (string part in (text ?? "").Split(separators, StringSplitOptions.RemoveEmptyEntries))
            {
                if (byte.TryParse(part.Trim(), out byte id))
                {
                    ids.Add(id);
                }
            }
            return ids.ToArray();
        }
    }
}
