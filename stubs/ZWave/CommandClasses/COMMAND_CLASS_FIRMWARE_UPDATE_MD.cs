// Stand-in for the maker's Z-Wave library: the generated messages of the Firmware Update Meta Data command class (0x7A), versions 1, 2, 3 and 5.
using System.Collections.Generic;
using System.Linq;
using ZWave;

/// <summary>
/// Reads the fields of a message after its two header bytes; a field past the end is empty.
/// </summary>
internal class MessageReader
{
    private readonly byte[] _data;
    private int _i = 2;
    public MessageReader(byte[] data) { _data = data ?? new byte[0]; }
    public ByteValue Byte() { return _data.Length > _i ? (ByteValue)_data[_i++] : ByteValue.Empty; }
    public byte[] Bytes(int count)
    {
        byte[] bytes = _data.Skip(_i).Take(count).ToArray();
        _i += bytes.Length;
        return bytes;
    }
}

/// <summary>
/// Writes a message: the two header bytes, then the fields that hold a value.
/// </summary>
internal class MessageWriter
{
    private readonly List<byte> _data;
    public MessageWriter(byte commandClass, byte command) { _data = new List<byte> { commandClass, command }; }
    public MessageWriter Byte(ByteValue value) { if (value.HasValue) _data.Add(value); return this; }
    public MessageWriter Bytes(IEnumerable<byte> bytes) { if (bytes != null) _data.AddRange(bytes); return this; }
    public byte[] ToArray() { return _data.ToArray(); }
}

public class COMMAND_CLASS_FIRMWARE_UPDATE_MD
{
    public const byte ID = 0x7A;

    public class FIRMWARE_UPDATE_MD_GET // 0x05
    {
        public const byte ID = 0x05;
        public ByteValue numberOfReports = (byte)0x00;
        public Tproperties1 properties1 = new Tproperties1();
        public ByteValue reportNumber2 = (byte)0x00;

        public struct Tproperties1
        {
            public byte reportNumber1;
            public byte zero;
            public static explicit operator Tproperties1(byte data) { return new Tproperties1 { reportNumber1 = (byte)(data & 0x7F), zero = (byte)(data >> 7) }; }
            public static implicit operator byte(Tproperties1 prm) { return (byte)((prm.reportNumber1 & 0x7F) | (prm.zero << 7)); }
        }

        public static implicit operator FIRMWARE_UPDATE_MD_GET(byte[] data)
        {
            MessageReader r = new MessageReader(data);
            FIRMWARE_UPDATE_MD_GET m = new FIRMWARE_UPDATE_MD_GET { numberOfReports = r.Byte() };
            ByteValue p = r.Byte();
            m.properties1 = (Tproperties1)(byte)p;
            m.reportNumber2 = r.Byte();
            return m;
        }

        public static implicit operator byte[](FIRMWARE_UPDATE_MD_GET m)
        {
            return new MessageWriter(COMMAND_CLASS_FIRMWARE_UPDATE_MD.ID, ID).Byte(m.numberOfReports).Byte((byte)m.properties1).Byte(m.reportNumber2).ToArray();
        }
    }

    public class FIRMWARE_UPDATE_MD_STATUS_REPORT // 0x07
    {
        public const byte ID = 0x07;
        public ByteValue status = (byte)0x00;
        public static implicit operator byte[](FIRMWARE_UPDATE_MD_STATUS_REPORT m) { return new MessageWriter(COMMAND_CLASS_FIRMWARE_UPDATE_MD.ID, ID).Byte(m.status).ToArray(); }
    }
}

public class COMMAND_CLASS_FIRMWARE_UPDATE_MD_V2
{
    public const byte ID = 0x7A;

    public class FIRMWARE_MD_GET // 0x01
    {
        public const byte ID = 0x01;
        public static implicit operator byte[](FIRMWARE_MD_GET m) { return new MessageWriter(COMMAND_CLASS_FIRMWARE_UPDATE_MD_V2.ID, ID).ToArray(); }
    }

    public class FIRMWARE_MD_REPORT // 0x02
    {
        public const byte ID = 0x02;
        public byte[] manufacturerId = new byte[2];
        public byte[] firmwareId = new byte[2];
        public byte[] checksum = new byte[2];
        public static implicit operator FIRMWARE_MD_REPORT(byte[] data)
        {
            MessageReader r = new MessageReader(data);
            return new FIRMWARE_MD_REPORT { manufacturerId = r.Bytes(2), firmwareId = r.Bytes(2), checksum = r.Bytes(2) };
        }
        public static implicit operator byte[](FIRMWARE_MD_REPORT m)
        {
            return new MessageWriter(COMMAND_CLASS_FIRMWARE_UPDATE_MD_V2.ID, ID).Bytes(m.manufacturerId).Bytes(m.firmwareId).Bytes(m.checksum).ToArray();
        }
    }

    public class FIRMWARE_UPDATE_MD_REQUEST_GET // 0x03
    {
        public const byte ID = 0x03;
        public byte[] manufacturerId = new byte[2];
        public byte[] firmwareId = new byte[2];
        public byte[] checksum = new byte[2];
        public static implicit operator byte[](FIRMWARE_UPDATE_MD_REQUEST_GET m)
        {
            return new MessageWriter(COMMAND_CLASS_FIRMWARE_UPDATE_MD_V2.ID, ID).Bytes(m.manufacturerId).Bytes(m.firmwareId).Bytes(m.checksum).ToArray();
        }
    }

    public class FIRMWARE_UPDATE_MD_REQUEST_REPORT // 0x04
    {
        public const byte ID = 0x04;
        public ByteValue status = (byte)0x00;
        public static implicit operator FIRMWARE_UPDATE_MD_REQUEST_REPORT(byte[] data) { return new FIRMWARE_UPDATE_MD_REQUEST_REPORT { status = new MessageReader(data).Byte() }; }
        public static implicit operator byte[](FIRMWARE_UPDATE_MD_REQUEST_REPORT m) { return new MessageWriter(COMMAND_CLASS_FIRMWARE_UPDATE_MD_V2.ID, ID).Byte(m.status).ToArray(); }
    }
}

public class COMMAND_CLASS_FIRMWARE_UPDATE_MD_V3
{
    public const byte ID = 0x7A;

    public class FIRMWARE_MD_GET // 0x01
    {
        public const byte ID = 0x01;
        public static implicit operator byte[](FIRMWARE_MD_GET m) { return new MessageWriter(COMMAND_CLASS_FIRMWARE_UPDATE_MD_V3.ID, ID).ToArray(); }
    }

    public class FIRMWARE_MD_REPORT // 0x02
    {
        public const byte ID = 0x02;
        public byte[] manufacturerId = new byte[2];
        public byte[] firmware0Id = new byte[2];
        public byte[] firmware0Checksum = new byte[2];
        public ByteValue firmwareUpgradable = (byte)0xFF;
        public ByteValue numberOfFirmwareTargets = (byte)0x00;
        public byte[] maxFragmentSize = new byte[2];
        /// <summary>
        /// As with the V5 report, this stub drops the two-byte ids of the further firmware targets
        /// that follow maxFragmentSize, which the library's class reads into a list. A report with
        /// targets loses them both here and when it is encoded again.
        /// </summary>
        public static implicit operator FIRMWARE_MD_REPORT(byte[] data)
        {
            MessageReader r = new MessageReader(data);
            return new FIRMWARE_MD_REPORT
            {
                manufacturerId = r.Bytes(2), firmware0Id = r.Bytes(2), firmware0Checksum = r.Bytes(2), firmwareUpgradable = r.Byte(),
                numberOfFirmwareTargets = r.Byte(), maxFragmentSize = r.Bytes(2)
            };
        }
        public static implicit operator byte[](FIRMWARE_MD_REPORT m)
        {
            return new MessageWriter(COMMAND_CLASS_FIRMWARE_UPDATE_MD_V3.ID, ID).Bytes(m.manufacturerId).Bytes(m.firmware0Id).Bytes(m.firmware0Checksum)
                .Byte(m.firmwareUpgradable).Byte(m.numberOfFirmwareTargets).Bytes(m.maxFragmentSize).ToArray();
        }
    }

    public class FIRMWARE_UPDATE_MD_REQUEST_GET // 0x03
    {
        public const byte ID = 0x03;
        public byte[] manufacturerId = new byte[2];
        public byte[] firmwareId = new byte[2];
        public byte[] checksum = new byte[2];
        public ByteValue firmwareTarget = (byte)0x00;
        public byte[] fragmentSize = new byte[2];
        public static implicit operator byte[](FIRMWARE_UPDATE_MD_REQUEST_GET m)
        {
            return new MessageWriter(COMMAND_CLASS_FIRMWARE_UPDATE_MD_V3.ID, ID).Bytes(m.manufacturerId).Bytes(m.firmwareId).Bytes(m.checksum)
                .Byte(m.firmwareTarget).Bytes(m.fragmentSize).ToArray();
        }
    }

    public class FIRMWARE_UPDATE_MD_REQUEST_REPORT // 0x04
    {
        public const byte ID = 0x04;
        public ByteValue status = (byte)0x00;
        public static implicit operator FIRMWARE_UPDATE_MD_REQUEST_REPORT(byte[] data) { return new FIRMWARE_UPDATE_MD_REQUEST_REPORT { status = new MessageReader(data).Byte() }; }
        public static implicit operator byte[](FIRMWARE_UPDATE_MD_REQUEST_REPORT m) { return new MessageWriter(COMMAND_CLASS_FIRMWARE_UPDATE_MD_V3.ID, ID).Byte(m.status).ToArray(); }
    }
}

public class COMMAND_CLASS_FIRMWARE_UPDATE_MD_V5
{
    public const byte ID = 0x7A;

    public class FIRMWARE_MD_GET // 0x01
    {
        public const byte ID = 0x01;
        public static implicit operator byte[](FIRMWARE_MD_GET m) { return new MessageWriter(COMMAND_CLASS_FIRMWARE_UPDATE_MD_V5.ID, ID).ToArray(); }
    }

    public class FIRMWARE_MD_REPORT // 0x02
    {
        public const byte ID = 0x02;
        public byte[] manufacturerId = new byte[2];
        public byte[] firmware0Id = new byte[2];
        public byte[] firmware0Checksum = new byte[2];
        public ByteValue firmwareUpgradable = (byte)0xFF;
        public ByteValue numberOfFirmwareTargets = (byte)0x00;
        public byte[] maxFragmentSize = new byte[2];
        public ByteValue hardwareVersion = (byte)0x00;
        /// <summary>
        /// This stub reads no firmware ids for the further targets. The library's class, following
        /// the Z-Wave command class definition, reads numberOfFirmwareTargets two-byte ids after
        /// maxFragmentSize and only then hardwareVersion. Here hardwareVersion is the byte right
        /// after maxFragmentSize, so it is right only when numberOfFirmwareTargets is 0. With one
        /// target it gets the first byte of that target's id, and the encoder below writes no ids
        /// either.
        /// </summary>
        public static implicit operator FIRMWARE_MD_REPORT(byte[] data)
        {
            MessageReader r = new MessageReader(data);
            return new FIRMWARE_MD_REPORT
            {
                manufacturerId = r.Bytes(2), firmware0Id = r.Bytes(2), firmware0Checksum = r.Bytes(2), firmwareUpgradable = r.Byte(),
                numberOfFirmwareTargets = r.Byte(), maxFragmentSize = r.Bytes(2), hardwareVersion = r.Byte()
            };
        }
        public static implicit operator byte[](FIRMWARE_MD_REPORT m)
        {
            return new MessageWriter(COMMAND_CLASS_FIRMWARE_UPDATE_MD_V5.ID, ID).Bytes(m.manufacturerId).Bytes(m.firmware0Id).Bytes(m.firmware0Checksum)
                .Byte(m.firmwareUpgradable).Byte(m.numberOfFirmwareTargets).Bytes(m.maxFragmentSize).Byte(m.hardwareVersion).ToArray();
        }
    }

    public class FIRMWARE_UPDATE_MD_REQUEST_GET // 0x03
    {
        public const byte ID = 0x03;
        public byte[] manufacturerId = new byte[2];
        public byte[] firmwareId = new byte[2];
        public byte[] checksum = new byte[2];
        public ByteValue firmwareTarget = (byte)0x00;
        public byte[] fragmentSize = new byte[2];
        public Tproperties1 properties1 = new Tproperties1();
        public ByteValue hardwareVersion = (byte)0x00;

        public struct Tproperties1
        {
            public byte activation;
            public byte reserved;
            public static explicit operator Tproperties1(byte data) { return new Tproperties1 { activation = (byte)(data & 0x01), reserved = (byte)(data >> 1) }; }
            public static implicit operator byte(Tproperties1 prm) { return (byte)((prm.activation & 0x01) | (prm.reserved << 1)); }
        }

        public static implicit operator byte[](FIRMWARE_UPDATE_MD_REQUEST_GET m)
        {
            return new MessageWriter(COMMAND_CLASS_FIRMWARE_UPDATE_MD_V5.ID, ID).Bytes(m.manufacturerId).Bytes(m.firmwareId).Bytes(m.checksum)
                .Byte(m.firmwareTarget).Bytes(m.fragmentSize).Byte((byte)m.properties1).Byte(m.hardwareVersion).ToArray();
        }
    }

    public class FIRMWARE_UPDATE_MD_REQUEST_REPORT // 0x04
    {
        public const byte ID = 0x04;
        public ByteValue status = (byte)0x00;
        public static implicit operator FIRMWARE_UPDATE_MD_REQUEST_REPORT(byte[] data) { return new FIRMWARE_UPDATE_MD_REQUEST_REPORT { status = new MessageReader(data).Byte() }; }
        public static implicit operator byte[](FIRMWARE_UPDATE_MD_REQUEST_REPORT m) { return new MessageWriter(COMMAND_CLASS_FIRMWARE_UPDATE_MD_V5.ID, ID).Byte(m.status).ToArray(); }
    }

    public class FIRMWARE_UPDATE_MD_STATUS_REPORT // 0x07
    {
        public const byte ID = 0x07;
        public ByteValue status = (byte)0x00;
        public byte[] waittime = new byte[2];
        public static implicit operator byte[](FIRMWARE_UPDATE_MD_STATUS_REPORT m) { return new MessageWriter(COMMAND_CLASS_FIRMWARE_UPDATE_MD_V5.ID, ID).Byte(m.status).Bytes(m.waittime).ToArray(); }
    }

    public class FIRMWARE_UPDATE_ACTIVATION_SET // 0x08
    {
        public const byte ID = 0x08;
        public byte[] manufacturerId = new byte[2];
        public byte[] firmwareId = new byte[2];
        public byte[] checksum = new byte[2];
        public ByteValue firmwareTarget = (byte)0x00;
        public ByteValue hardwareVersion = (byte)0x00;
        public static implicit operator byte[](FIRMWARE_UPDATE_ACTIVATION_SET m)
        {
            return new MessageWriter(COMMAND_CLASS_FIRMWARE_UPDATE_MD_V5.ID, ID).Bytes(m.manufacturerId).Bytes(m.firmwareId).Bytes(m.checksum)
                .Byte(m.firmwareTarget).Byte(m.hardwareVersion).ToArray();
        }
    }

    public class FIRMWARE_UPDATE_ACTIVATION_STATUS_REPORT // 0x09
    {
        public const byte ID = 0x09;
        public byte[] manufacturerId = new byte[2];
        public byte[] firmwareId = new byte[2];
        public byte[] checksum = new byte[2];
        public ByteValue firmwareTarget = (byte)0x00;
        public ByteValue firmwareUpdateStatus = (byte)0x00;
        public ByteValue hardwareVersion = (byte)0x00;
        public static implicit operator FIRMWARE_UPDATE_ACTIVATION_STATUS_REPORT(byte[] data)
        {
            MessageReader r = new MessageReader(data);
            return new FIRMWARE_UPDATE_ACTIVATION_STATUS_REPORT
            {
                manufacturerId = r.Bytes(2), firmwareId = r.Bytes(2), checksum = r.Bytes(2), firmwareTarget = r.Byte(), firmwareUpdateStatus = r.Byte(), hardwareVersion = r.Byte()
            };
        }
        public static implicit operator byte[](FIRMWARE_UPDATE_ACTIVATION_STATUS_REPORT m)
        {
            return new MessageWriter(COMMAND_CLASS_FIRMWARE_UPDATE_MD_V5.ID, ID).Bytes(m.manufacturerId).Bytes(m.firmwareId).Bytes(m.checksum)
                .Byte(m.firmwareTarget).Byte(m.firmwareUpdateStatus).Byte(m.hardwareVersion).ToArray();
        }
    }
}
