// Stand-in for the maker's Z-Wave and Utils libraries: the types only the front end (and the Zats JSON helper it reaches) names.
using System;
using System.Collections.Generic;
using System.IO;

namespace ZWave
{
    /// <summary>
    /// The token of an operation run on a device (the front end only holds one).
    /// </summary>
    public class ActionToken
    {
    }
}

namespace ZWave.CommandClasses
{
    public enum ZWaveCmdClassIDs : byte
    {
        ASSOCIATION_GROUP_INFO = 0x59,
        MULTI_CHANNEL_ASSOCIATION = 0x8E
    }
}

namespace Utils
{
    /// <summary>
    /// One reader of a file at a time in this process.
    /// </summary>
    public static class FileAccessMonitor
    {
        private static readonly Dictionary<string, object> locks = new Dictionary<string, object>();

        public static void Read(string path, Action action)
        {
            object fileLock;
            lock (locks)
            {
                string key = Path.GetFullPath(path);
                if (!locks.TryGetValue(key, out fileLock))
                {
                    fileLock = new object();
                    locks[key] = fileLock;
                }
            }
            lock (fileLock)
            {
                action();
            }
        }
    }
}
