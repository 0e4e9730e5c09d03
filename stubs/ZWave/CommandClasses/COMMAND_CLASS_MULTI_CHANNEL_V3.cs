// Stand-in for the maker's Z-Wave library: the generated Multi Channel Command Encapsulation message (0x60, version 3).
using System.Collections.Generic;
using ZWave;

public class COMMAND_CLASS_MULTI_CHANNEL_V3
{
    public const byte ID = 0x60;

    public class MULTI_CHANNEL_CMD_ENCAP // 0x0D
    {
        public const byte ID = 0x0D;
        public Tproperties1 properties1 = (byte)0x00;
        public Tproperties2 properties2 = (byte)0x00;
        public ByteValue commandClass = (byte)0x00;
        public ByteValue command = (byte)0x00;
        public IList<byte> parameter = new List<byte>();

        /// <summary>
        /// The encapsulated command's parameters are the rest of the frame.
        /// </summary>
        public static implicit operator MULTI_CHANNEL_CMD_ENCAP(byte[] data)
        {
            MULTI_CHANNEL_CMD_ENCAP command = new MULTI_CHANNEL_CMD_ENCAP();
            if (data != null)
            {
                int i = 2;
                command.properties1 = data.Length > i ? (Tproperties1)data[i++] : Tproperties1.Empty;
                command.properties2 = data.Length > i ? (Tproperties2)data[i++] : Tproperties2.Empty;
                command.commandClass = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                command.command = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                command.parameter = new List<byte>();
                while (data.Length > i)
                {
                    command.parameter.Add(data[i++]);
                }
            }
            return command;
        }

        public static implicit operator byte[](MULTI_CHANNEL_CMD_ENCAP command)
        {
            List<byte> data = new List<byte>();
            data.Add(COMMAND_CLASS_MULTI_CHANNEL_V3.ID);
            data.Add(ID);
            if (command.properties1.HasValue)
            {
                data.Add((byte)command.properties1);
            }
            if (command.properties2.HasValue)
            {
                data.Add((byte)command.properties2);
            }
            if (command.commandClass.HasValue)
            {
                data.Add((byte)command.commandClass);
            }
            if (command.command.HasValue)
            {
                data.Add((byte)command.command);
            }
            if (command.parameter != null)
            {
                data.AddRange(command.parameter);
            }
            return data.ToArray();
        }

        /// <summary>
        /// Bit layout: bits 0-6 sourceEndPoint, bit 7 res.
        /// </summary>
        public struct Tproperties1
        {
            byte _value;
            public bool HasValue { get; private set; }
            public static Tproperties1 Empty { get { return new Tproperties1 { _value = 0, HasValue = false }; } }
            public byte sourceEndPoint
            {
                get { return (byte)(_value & 0x7F); }
                set { HasValue = true; _value &= unchecked((byte)(~0x7F)); _value += (byte)((value << (0)) & 0x7F); }
            }
            public byte res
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

        /// <summary>
        /// Bit layout: bits 0-6 destinationEndPoint (a bit mask of end points 1-7 when bitAddress is set), bit 7 bitAddress.
        /// </summary>
        public struct Tproperties2
        {
            byte _value;
            public bool HasValue { get; private set; }
            public static Tproperties2 Empty { get { return new Tproperties2 { _value = 0, HasValue = false }; } }
            public byte destinationEndPoint
            {
                get { return (byte)(_value & 0x7F); }
                set { HasValue = true; _value &= unchecked((byte)(~0x7F)); _value += (byte)((value << (0)) & 0x7F); }
            }
            public byte bitAddress
            {
                get { return (byte)((_value >> 7) & 0x01); }
                set { HasValue = true; _value &= unchecked((byte)(~0x80)); _value += (byte)((value << (7)) & 0x80); }
            }

            public static implicit operator Tproperties2(byte data)
            {
                return new Tproperties2 { _value = data, HasValue = true };
            }

            public static implicit operator byte(Tproperties2 prm)
            {
                return prm._value;
            }
        }
    }
}
