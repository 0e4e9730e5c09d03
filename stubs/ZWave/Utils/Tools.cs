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

        public static string FormatStr(string format, params object[] args)
        {
            return string.Format(format, args);
        }

        /// <summary>
        /// "0A1B2C" for { 0x0A, 0x1B, 0x2C }.
        /// </summary>
        public static string GetHexShort(byte[] data)
        {
            return data == null ? "" : string.Concat(data.Select(b => b.ToString("X2")));
        }

        /// <summary>
        /// The bytes as a big-endian number: { 0x01, 0x2C } is 300.
        /// </summary>
        public static int GetInt32(byte[] data)
        {
            return (data ?? new byte[0]).Aggregate(0, (value, b) => (value << 8) | b);
        }

        /// <summary>
        /// The data cut into parts of the given size (the last one may be shorter).
        /// </summary>
        public static List<byte[]> ArraySplit(byte[] data, int size)
        {
            List<byte[]> parts = new List<byte[]>();
            for (int i = 0; i < data.Length; i += size)
            {
                parts.Add(data.Skip(i).Take(size).ToArray());
            }
            return parts;
        }

        /// <summary>
        /// CRC-CCITT (polynomial 0x1021) over the first headerLength bytes of header, then the first dataLength
        /// bytes of data, from the start value 0x1D0F.
        /// </summary>
        public static ushort ZW_CreateCrc16(byte[] header, int headerLength, byte[] data, byte dataLength)
        {
            ushort crc = 0x1D0F;
            foreach (byte b in (header ?? new byte[0]).Take(headerLength).Concat((data ?? new byte[0]).Take(dataLength)))
            {
                crc ^= (ushort)(b << 8);
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
                }
            }
            return crc;
        }

        public static short CalculateCrc16(List<byte> data)
        {
            return (short)ZW_CreateCrc16(data.ToArray(), data.Count, null, 0);
        }

        /// <summary>
        /// The CRC-CCITT of the data, high byte first.
        /// </summary>
        public static byte[] CalculateCrc16Array(byte[] data)
        {
            ushort crc = ZW_CreateCrc16(data, data.Length, null, 0);
            return new byte[] { (byte)(crc >> 8), (byte)crc };
        }
    }
}
