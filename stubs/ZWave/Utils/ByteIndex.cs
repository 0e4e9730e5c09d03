// Stand-in for the maker's Utils library: a byte pattern item (a value under a mask) that a received frame is matched with, a thread-safe list, and types the services only name.
using System.Linq;

namespace Utils
{
    public enum Presence
    {
        FULL,
        ANY
    }

    public class ByteIndex
    {
        public byte Value { get; }
        public byte Mask { get; }
        public Presence Presence { get; }

        public static ByteIndex AnyValue { get { return new ByteIndex(0, 0, Presence.ANY); } }

        public ByteIndex(byte value, byte mask, Presence presence)
        {
            Value = value;
            Mask = mask;
            Presence = presence;
        }

        public static explicit operator ByteIndex(byte value)
        {
            return new ByteIndex(value, 0xFF, Presence.FULL);
        }

        public bool Matches(byte data)
        {
            return Presence == Presence.ANY || (data & Mask) == (Value & Mask);
        }

        /// <summary>
        /// True when the data is at least as long as the pattern and each byte matches its item.
        /// </summary>
        public static bool Matches(ByteIndex[] pattern, byte[] data)
        {
            return pattern == null || (data != null && data.Length >= pattern.Length && pattern.Select((p, i) => p.Matches(data[i])).All(m => m));
        }
    }
}

namespace Utils.Threading
{
    using System.Collections;
    using System.Collections.Generic;

    public class ConcurrentList<T> : IEnumerable<T>
    {
        private readonly List<T> _items = new List<T>();

        public void Add(T item) { lock (_items) { _items.Add(item); } }
        public void Clear() { lock (_items) { _items.Clear(); } }
        public IEnumerator<T> GetEnumerator() { lock (_items) { return _items.ToList().GetEnumerator(); } }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}

namespace Utils.UI.Enums
{
    public class HtmlFile
    {
    }

    public enum LogLevels
    {
        Default,
        Trace,
        Warning
    }
}
