// Stand-in for the maker's Z-Wave library: the generated messages of the Indicator command class (0x87), versions 1, 2 and 4.
using System.Collections.Generic;
using ZWave;

/// <summary>
/// Each message converts in one direction only in this stub. The Set is read from bytes and the
/// Report is written to bytes, and only the Report has an ID constant. The library's generated
/// message classes give every message an ID and both conversions.
/// </summary>
public class COMMAND_CLASS_INDICATOR
{
    public const byte ID = 0x87;

    public class INDICATOR_SET // 0x01
    {
        public ByteValue value = (byte)0x00;

        public static implicit operator INDICATOR_SET(byte[] data)
        {
            INDICATOR_SET command = new INDICATOR_SET();
            if (data != null)
            {
                int i = 2;
                command.value = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
            }
            return command;
        }
    }

    public class INDICATOR_REPORT // 0x03
    {
        public const byte ID = 0x03;
        public ByteValue value = (byte)0x00;

        public static implicit operator byte[](INDICATOR_REPORT command)
        {
            List<byte> data = new List<byte>();
            data.Add(COMMAND_CLASS_INDICATOR.ID);
            data.Add(ID);
            if (command.value.HasValue)
            {
                data.Add((byte)command.value);
            }
            return data.ToArray();
        }
    }
}

/// <summary>
/// Set and the two Gets are only read from bytes here, and the two Reports are only written to
/// bytes. Only the Reports carry an ID constant. The library's generated classes give every message
/// its ID and convert both from and to a byte array.
/// </summary>
public class COMMAND_CLASS_INDICATOR_V2
{
    public const byte ID = 0x87;

    /// <summary>
    /// Set and Report share one layout: the Indicator 0 value, the object count (bits 0-4) and the objects.
    /// </summary>
    public class INDICATOR_SET // 0x01
    {
        public ByteValue indicator0Value = (byte)0x00;
        public Tproperties1 properties1 = (byte)0x00;
        public IList<TVG1> vg1 = new List<TVG1>();

        public class TVG1
        {
            public ByteValue indicatorId = (byte)0x00;
            public ByteValue propertyId = (byte)0x00;
            public ByteValue value = (byte)0x00;
        }

        public static implicit operator INDICATOR_SET(byte[] data)
        {
            INDICATOR_SET command = new INDICATOR_SET();
            if (data != null)
            {
                int i = 2;
                command.indicator0Value = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                command.properties1 = data.Length > i ? (Tproperties1)data[i++] : Tproperties1.Empty;
                command.vg1 = new List<TVG1>();
                for (int j = 0; j < command.properties1.indicatorObjectCount; j++)
                {
                    TVG1 tvg1 = new TVG1();
                    tvg1.indicatorId = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    tvg1.propertyId = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    tvg1.value = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    command.vg1.Add(tvg1);
                }
            }
            return command;
        }
    }

    public class INDICATOR_GET // 0x02
    {
        public ByteValue indicatorId = (byte)0x00;

        public static implicit operator INDICATOR_GET(byte[] data)
        {
            INDICATOR_GET command = new INDICATOR_GET();
            if (data != null)
            {
                int i = 2;
                command.indicatorId = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
            }
            return command;
        }
    }

    public class INDICATOR_REPORT // 0x03
    {
        public const byte ID = 0x03;
        public ByteValue indicator0Value = (byte)0x00;
        public Tproperties1 properties1 = (byte)0x00;
        public IList<TVG1> vg1 = new List<TVG1>();

        public class TVG1
        {
            public ByteValue indicatorId = (byte)0x00;
            public ByteValue propertyId = (byte)0x00;
            public ByteValue value = (byte)0x00;
        }

        public static implicit operator byte[](INDICATOR_REPORT command)
        {
            List<byte> data = new List<byte>();
            data.Add(COMMAND_CLASS_INDICATOR_V2.ID);
            data.Add(ID);
            if (command.indicator0Value.HasValue)
            {
                data.Add((byte)command.indicator0Value);
            }
            if (command.properties1.HasValue)
            {
                data.Add((byte)command.properties1);
            }
            if (command.vg1 != null)
            {
                foreach (TVG1 tvg1 in command.vg1)
                {
                    if (tvg1.indicatorId.HasValue) data.Add((byte)tvg1.indicatorId);
                    if (tvg1.propertyId.HasValue) data.Add((byte)tvg1.propertyId);
                    if (tvg1.value.HasValue) data.Add((byte)tvg1.value);
                }
            }
            return data.ToArray();
        }
    }

    public class INDICATOR_SUPPORTED_GET // 0x04
    {
        public ByteValue indicatorId = (byte)0x00;

        public static implicit operator INDICATOR_SUPPORTED_GET(byte[] data)
        {
            INDICATOR_SUPPORTED_GET command = new INDICATOR_SUPPORTED_GET();
            if (data != null)
            {
                int i = 2;
                command.indicatorId = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
            }
            return command;
        }
    }

    /// <summary>
    /// propertySupportedBitMaskLength (bits 0-4 of properties1) gives the number of mask bytes.
    /// </summary>
    public class INDICATOR_SUPPORTED_REPORT // 0x05
    {
        public const byte ID = 0x05;
        public ByteValue indicatorId = (byte)0x00;
        public ByteValue nextIndicatorId = (byte)0x00;
        public Tproperties1 properties1 = (byte)0x00;
        public IList<byte> propertySupportedBitMask = new List<byte>();

        public static implicit operator byte[](INDICATOR_SUPPORTED_REPORT command)
        {
            List<byte> data = new List<byte>();
            data.Add(COMMAND_CLASS_INDICATOR_V2.ID);
            data.Add(ID);
            if (command.indicatorId.HasValue)
            {
                data.Add((byte)command.indicatorId);
            }
            if (command.nextIndicatorId.HasValue)
            {
                data.Add((byte)command.nextIndicatorId);
            }
            if (command.properties1.HasValue)
            {
                data.Add((byte)command.properties1);
            }
            if (command.propertySupportedBitMask != null)
            {
                data.AddRange(command.propertySupportedBitMask);
            }
            return data.ToArray();
        }
    }

    /// <summary>
    /// Bit layout of the count byte: bits 0-4 the count, bits 5-7 reserved. Set, Report and Supported Report
    /// name the count differently and share this struct.
    /// </summary>
    public struct Tproperties1
    {
        byte _value;
        public bool HasValue { get; private set; }
        public static Tproperties1 Empty { get { return new Tproperties1 { _value = 0, HasValue = false }; } }
        public byte indicatorObjectCount
        {
            get { return (byte)(_value & 0x1F); }
            set { HasValue = true; _value &= unchecked((byte)(~0x1F)); _value += (byte)((value << (0)) & 0x1F); }
        }
        public byte propertySupportedBitMaskLength
        {
            get { return indicatorObjectCount; }
            set { indicatorObjectCount = value; }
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
/// Here Supported Get is only read from bytes, has no ID constant, and Description Report is only
/// written to bytes. The library's generated messages carry both conversions and an ID.
/// </summary>
public class COMMAND_CLASS_INDICATOR_V4
{
    public const byte ID = 0x87;

    public class INDICATOR_SUPPORTED_GET // 0x04
    {
        public ByteValue indicatorId = (byte)0x00;

        public static implicit operator INDICATOR_SUPPORTED_GET(byte[] data)
        {
            INDICATOR_SUPPORTED_GET command = new INDICATOR_SUPPORTED_GET();
            if (data != null)
            {
                int i = 2;
                command.indicatorId = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
            }
            return command;
        }
    }

    public class INDICATOR_DESCRIPTION_REPORT // 0x07
    {
        public const byte ID = 0x07;
        public ByteValue indicatorId = (byte)0x00;
        public ByteValue descriptionLength = (byte)0x00;
        public IList<byte> description = new List<byte>();

        public static implicit operator byte[](INDICATOR_DESCRIPTION_REPORT command)
        {
            List<byte> data = new List<byte>();
            data.Add(COMMAND_CLASS_INDICATOR_V4.ID);
            data.Add(ID);
            if (command.indicatorId.HasValue)
            {
                data.Add((byte)command.indicatorId);
            }
            if (command.descriptionLength.HasValue)
            {
                data.Add((byte)command.descriptionLength);
            }
            if (command.description != null)
            {
                data.AddRange(command.description);
            }
            return data.ToArray();
        }
    }
}
