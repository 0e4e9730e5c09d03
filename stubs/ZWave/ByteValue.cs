// Stand-in for the maker's Z-Wave library: a byte field of a command-class message that may be absent from a frame.
namespace ZWave
{
    public struct ByteValue
    {
        byte _value;
        public bool HasValue { get; private set; }
        public static ByteValue Empty { get { return new ByteValue(); } }

        public static implicit operator ByteValue(byte data)
        {
            return new ByteValue { _value = data, HasValue = true };
        }

        public static implicit operator byte(ByteValue prm)
        {
            return prm._value;
        }
    }
}
