// Stand-in for the maker's Z-Wave library: the generated messages of the Supervision command class (0x6C).
using System.Collections.Generic;
using ZWave;

public class COMMAND_CLASS_SUPERVISION
{
    public const byte ID = 0x6C;

    public class SUPERVISION_GET // 0x01
    {
        public const byte ID = 0x01;
        public Tproperties1 properties1 = (byte)0x00;
        public ByteValue encapsulatedCommandLength = (byte)0x00;
        public IList<byte> encapsulatedCommand = new List<byte>();

        public static implicit operator SUPERVISION_GET(byte[] data)
        {
            SUPERVISION_GET command = new SUPERVISION_GET();
            if (data != null)
            {
                int i = 2;
                command.properties1 = data.Length > i ? (Tproperties1)data[i++] : Tproperties1.Empty;
                command.encapsulatedCommandLength = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                command.encapsulatedCommand = new List<byte>();
                for (int j = 0; j < command.encapsulatedCommandLength; j++)
                {
                    if (data.Length > i)
                    {
                        command.encapsulatedCommand.Add(data[i++]);
                    }
                }
            }
            return command;
        }

        public static implicit operator byte[](SUPERVISION_GET command)
        {
            List<byte> data = new List<byte>();
            data.Add(COMMAND_CLASS_SUPERVISION.ID);
            data.Add(ID);
            if (command.properties1.HasValue)
            {
                data.Add((byte)command.properties1);
            }
            if (command.encapsulatedCommandLength.HasValue)
            {
                data.Add((byte)command.encapsulatedCommandLength);
            }
            if (command.encapsulatedCommand != null)
            {
                data.AddRange(command.encapsulatedCommand);
            }
            return data.ToArray();
        }

        /// <summary>
        /// Bit layout: bits 0-5 sessionId, bit 6 reserved, bit 7 statusUpdates.
        /// </summary>
        public struct Tproperties1
        {
            byte _value;
            public bool HasValue { get; private set; }
            public static Tproperties1 Empty { get { return new Tproperties1 { _value = 0, HasValue = false }; } }
            public byte sessionId
            {
                get { return (byte)(_value & 0x3F); }
                set { HasValue = true; _value &= unchecked((byte)(~0x3F)); _value += (byte)((value << (0)) & 0x3F); }
            }
            public byte statusUpdates
            {
                get { return (byte)((_value >> 7) & 0x01); }
                set { HasValue = true; _value &= unchecked((byte)(~0x80)); _value += (byte)((value << (7)) & 0x80); }
            }

            public static implicit operator Tproperties1(byte data)
            {
                return new Tproperties1 { _value = data, HasValue = true };
            }

            public static implicit operator byte(Tproperties1 prm)
            {
                return prm._value;
            }
        }
    }

    /// <summary>
    /// This stub only writes the report to bytes. The library's generated class can also be built
    /// from a received byte array.
    /// </summary>
    public class SUPERVISION_REPORT // 0x02
    {
        public const byte ID = 0x02;
        public Tproperties1 properties1 = (byte)0x00;
        public ByteValue status = (byte)0x00;
        public ByteValue duration = (byte)0x00;

        public static implicit operator byte[](SUPERVISION_REPORT command)
        {
            List<byte> data = new List<byte>();
            data.Add(COMMAND_CLASS_SUPERVISION.ID);
            data.Add(ID);
            if (command.properties1.HasValue)
            {
                data.Add((byte)command.properties1);
            }
            if (command.status.HasValue)
            {
                data.Add((byte)command.status);
            }
            if (command.duration.HasValue)
            {
                data.Add((byte)command.duration);
            }
            return data.ToArray();
        }

        /// <summary>
        /// Bit layout: bits 0-5 sessionId, bit 6 wakeUpRequest, bit 7 moreStatusUpdates.
        /// </summary>
        public struct Tproperties1
        {
            /// <summary>
            /// This stub has only the sessionId accessor and no Empty. Bits 6 and 7 are reachable
            /// only through the whole byte. The library's struct gives each named field its own
            /// property.
            /// </summary>
            byte _value;
            public bool HasValue { get; private set; }
            public byte sessionId
            {
                get { return (byte)(_value & 0x3F); }
                set { HasValue = true; _value &= unchecked((byte)(~0x3F)); _value += (byte)((value << (0)) & 0x3F); }
            }

            public static implicit operator Tproperties1(byte data)
            {
                return new Tproperties1 { _value = data, HasValue = true };
            }

            public static implicit operator byte(Tproperties1 prm)
            {
                return prm._value;
            }
        }
    }
}
