// Stand-in for the maker's Z-Wave library: the generated messages of the Z-Wave Plus Info command class (0x5E), version 2.
using System.Collections.Generic;
using ZWave;

namespace ZWave.CommandClasses
{
    /// <summary>
    /// Command class ids.
    /// </summary>
    public enum COMMAND_CLASS : byte
    {
        ZWAVEPLUS_INFO = 0x5E
    }
}

public class COMMAND_CLASS_ZWAVEPLUS_INFO_V2
{
    public const byte ID = 0x5E;

    public enum ZWAVEPLUS_INFO_CMD : byte
    {
        ZWAVEPLUS_INFO_GET = 0x01
    }

    public class ZWAVEPLUS_INFO_REPORT // 0x02
    {
        public const byte ID = 0x02;
        public const byte installerIconTypeBytesCount = (byte)2;
        public const byte userIconTypeBytesCount = (byte)2;
        public ByteValue zWaveVersion = (byte)0x00;
        public ByteValue roleType = (byte)0x00;
        public ByteValue nodeType = (byte)0x00;
        public byte[] installerIconType = new byte[installerIconTypeBytesCount];
        public byte[] userIconType = new byte[userIconTypeBytesCount];

        /// <summary>
        /// This stub only writes the report to bytes. The library's generated class also reads one
        /// from a byte array.
        /// </summary>
        public static implicit operator byte[](ZWAVEPLUS_INFO_REPORT command)
        {
            List<byte> data = new List<byte>();
            data.Add(COMMAND_CLASS_ZWAVEPLUS_INFO_V2.ID);
            data.Add(ID);
            if (command.zWaveVersion.HasValue)
            {
                data.Add((byte)command.zWaveVersion);
            }
            if (command.roleType.HasValue)
            {
                data.Add((byte)command.roleType);
            }
            if (command.nodeType.HasValue)
            {
                data.Add((byte)command.nodeType);
            }
            if (command.installerIconType != null)
            {
                data.AddRange(command.installerIconType);
            }
            if (command.userIconType != null)
            {
                data.AddRange(command.userIconType);
            }
            return data.ToArray();
        }
    }
}
