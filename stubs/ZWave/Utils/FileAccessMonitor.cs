// Stand-in for the maker's Utils library: one reader or writer of a file at a time in this process, and the names the services use of it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Utils
{
    public static class FileAccessMonitor
    {
        private static readonly Dictionary<string, object> _locks = new Dictionary<string, object>();

        public static void Read(string path, Action action)
        {
            object fileLock;
            lock (_locks)
            {
                string key = Path.GetFullPath(path);
                if (!_locks.TryGetValue(key, out fileLock))
                {
                    fileLock = new object();
                    _locks[key] = fileLock;
                }
            }
            lock (fileLock)
            {
                action();
            }
        }
    }

    public class ActionResult
    {
    }

    /// <summary>
    /// Intel HEX files: a memory image by address.
    /// </summary>
    public static class HexFileHelper
    {
        /// <summary>
        /// The data records of the file by address (extended linear and segment addresses applied); the fill
        /// value is what GetBytes puts in the gaps. A line that is not a record throws FileFormatException.
        /// </summary>
        public static SortedDictionary<int, byte> ReadIntelHexFile(string path, byte fill)
        {
            SortedDictionary<int, byte> image = new SortedDictionary<int, byte>();
            int baseAddress = 0;
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                if (line[0] != ':' || line.Length < 11)
                {
                    throw new FileFormatException("Not an Intel HEX record: " + line);
                }
                byte[] record = Tools.GetBytes(line.Substring(1));
                int count = record[0];
                int address = (record[1] << 8) | record[2];
                switch (record[3])
                {
                    case 0x00:
                        for (int i = 0; i < count; i++)
                        {
                            image[baseAddress + address + i] = record[4 + i];
                        }
                        break;
                    case 0x02:
                        baseAddress = ((record[4] << 8) | record[5]) << 4;
                        break;
                    case 0x04:
                        baseAddress = ((record[4] << 8) | record[5]) << 16;
                        break;
                }
            }
            return image;
        }

        /// <summary>
        /// The bytes from the lowest to the highest address, gaps filled with the fill value.
        /// </summary>
        public static byte[] GetBytes(SortedDictionary<int, byte> image, byte fill)
        {
            if (image.Count == 0)
            {
                return new byte[0];
            }
            int first = image.Keys.First();
            byte[] data = Enumerable.Repeat(fill, image.Keys.Last() - first + 1).ToArray();
            foreach (KeyValuePair<int, byte> item in image)
            {
                data[item.Key - first] = item.Value;
            }
            return data;
        }
    }
}
