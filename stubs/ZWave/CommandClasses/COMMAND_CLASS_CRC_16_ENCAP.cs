// Stand-in for the maker's Z-Wave library: the generated CRC-16 Encapsulated Command message (0x56).
using System.Collections.Generic;
using ZWave;

public class COMMAND_CLASS_CRC_16_ENCAP
{
    public const byte ID = 0x56;

    public class CRC_16_ENCAP // 0x01
    {
        public const byte ID = 0x01;
        public const byte checksumBytesCount = (byte)2;
        public ByteValue commandClass = (byte)0x00;
        public ByteValue command = (byte)0x00;
        public IList<byte> data = new List<byte>();
        public byte[] checksum = new byte[checksumBytesCount];

        /// <summary>
        /// The last two bytes are the checksum, the bytes between the command and them the data.
        /// </summary>
        public static implicit operator CRC_16_ENCAP(byte[] data)
        {
            CRC_16_ENCAP command = new CRC_16_ENCAP();
            if (data != null)
            {
                int i = 2;
                command.commandClass = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                command.command = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                command.data = new List<byte>();
                while (data.Length - checksumBytesCount > i)
                {
                    command.data.Add(data[i++]);
                }
                command.checksum = new byte[System.Math.Max(data.Length - i, 0)];
                for (int j = 0; j < command.checksum.Length; j++)
                {
                    command.checksum[j] = data[i++];
                }
            }
            return command;
        }

        public static implicit operator byte[](CRC_16_ENCAP command)
        {
            List<byte> data = new List<byte>();
            data.Add(COMMAND_CLASS_CRC_16_ENCAP.ID);
            data.Add(ID);
            if (command.commandClass.HasValue)
            {
                data.Add((byte)command.commandClass);
            }
            if (command.command.HasValue)
            {
                data.Add((byte)command.command);
            }
            if (command.data != null)
            {
                data.AddRange(command.data);
            }
            if (command.checksum != null)
            {
                data.AddRange(command.checksum);
            }
            return data.ToArray();
        }
    }
}
