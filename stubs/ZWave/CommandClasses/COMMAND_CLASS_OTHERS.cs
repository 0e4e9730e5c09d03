// Stand-in for the maker's Z-Wave library: generated command classes the services only name (Basic, Security, Version, Z/IP).
using ZWave;

public class COMMAND_CLASS_BASIC_V2
{
    public const byte ID = 0x20;

    public class BASIC_REPORT // 0x03
    {
        public const byte ID = 0x03;
        public ByteValue currentValue = (byte)0x00;
        public ByteValue targetValue = (byte)0x00;
        public ByteValue duration = (byte)0x00;
        public static implicit operator BASIC_REPORT(byte[] data) { MessageReader r = new MessageReader(data); return new BASIC_REPORT { currentValue = r.Byte(), targetValue = r.Byte(), duration = r.Byte() }; }
        public static implicit operator byte[](BASIC_REPORT m) { return new MessageWriter(COMMAND_CLASS_BASIC_V2.ID, ID).Byte(m.currentValue).Byte(m.targetValue).Byte(m.duration).ToArray(); }
    }
}

public class COMMAND_CLASS_SECURITY
{
    public const byte ID = 0x98;

    public class SECURITY_MESSAGE_ENCAPSULATION // 0x81
    {
        public const byte ID = 0x81;
    }

    public class SECURITY_MESSAGE_ENCAPSULATION_NONCE_GET // 0xC1
    {
        public const byte ID = 0xC1;
    }
}

public class COMMAND_CLASS_VERSION
{
    public const byte ID = 0x86;

    public class VERSION_REPORT // 0x12
    {
        public const byte ID = 0x12;
    }
}

public class COMMAND_CLASS_ZIP_V5
{
    public const byte ID = 0x23;

    /// <summary>
    /// A Z/IP packet kept as its bytes.
    /// </summary>
    public class COMMAND_ZIP_PACKET // 0x02
    {
        public const byte ID = 0x02;
        private byte[] _data = new byte[] { COMMAND_CLASS_ZIP_V5.ID, ID };
        public static implicit operator COMMAND_ZIP_PACKET(byte[] data) { return new COMMAND_ZIP_PACKET { _data = data }; }
        public static implicit operator byte[](COMMAND_ZIP_PACKET m) { return m._data; }

        /// <summary>
        /// The header extension options of a packet, kept as their bytes.
        /// </summary>
        public class PacketOption
        {
            private byte[] _data = new byte[0];
            public static implicit operator PacketOption(byte[] data) { return new PacketOption { _data = data }; }
            public static implicit operator byte[](PacketOption m) { return m._data; }
        }
    }
}
