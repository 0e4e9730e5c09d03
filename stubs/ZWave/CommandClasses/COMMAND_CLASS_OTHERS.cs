// Stand-in for the maker's Z-Wave library: generated command classes the services only name (Basic, Security, Version, Z/IP).
public class COMMAND_CLASS_BASIC_V2
{
    public class BASIC_REPORT // 0x03
    {
    }
}

public class COMMAND_CLASS_SECURITY
{
    public class SECURITY_MESSAGE_ENCAPSULATION // 0x81
    {
    }

    public class SECURITY_MESSAGE_ENCAPSULATION_NONCE_GET // 0xC1
    {
    }
}

public class COMMAND_CLASS_VERSION
{
    public class VERSION_REPORT // 0x12
    {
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
        /// The header extension options of a packet.
        /// </summary>
        public class PacketOption
        {
        }
    }
}
