/*
 * Converts the messages of command class 0x78 between byte arrays and objects through implicit
 * conversion operators, with one nested class per command. Each incoming conversion skips the
 * first two bytes (the class and command identifiers) without checking them. It then reads the
 * fields in order with a running index, and any byte past the end of the array becomes 0 instead
 * of throwing. Each outgoing conversion writes the class ID, the command's own ID and then the
 * fields in the same order the parser reads them. Three of the commands also carry a list of
 * metadata extensions, each starting with one byte that packs a critical flag and a 7-bit type.
 */
using System;
using System.Collections.Generic;
namespace Zats.Services
{
    public class COMMAND_CLASS_PROVISIONING_LIST
    {
        /// <summary>
        /// Written as the first byte of every serialized command here; the parsers skip this byte
        /// and never compare it.
        /// </summary>
        public const byte ID = 0x78;
        public const byte VERSION = 0x01;

        public class PROVISION_ITER_GET
        {
            public const byte ID = 0x03;
            public byte SeqNo = 0;		///Field - Sequence Number
            /// <summary>
            /// Defaults to 255 only when the object is constructed directly or parsed from null; an
            /// array too short to hold this byte yields 0 instead.
            /// </summary>
            public byte RemainingCounter = 255;

            /// <summary>
            /// Reading starts at index 2. For example, {0x78, 0x03, 0x07, 0x05} gives SeqNo 7 and
            /// RemainingCounter 5, and {0x78, 0x03} gives 0 and 0.
            /// </summary>
            public static implicit operator PROVISION_ITER_GET(byte[] data)
            {
                PROVISION_ITER_GET command = new PROVISION_ITER_GET();
                if (data != null)
                {
                    int Counter = 2;
                    command.SeqNo = data.Length > Counter ? data[Counter++] : (byte)0;
                    command.RemainingCounter = data.Length > Counter ? data[Counter++] : (byte)0;
                }
                return command;
            }

            /// <summary>
            /// Always produces exactly four bytes; command must be non-null because its fields are
            /// read directly.
            /// </summary>
            public static implicit operator byte[] (PROVISION_ITER_GET command)
            {
                List<byte> lstBytes = new List<byte>{
                    COMMAND_CLASS_PROVISIONING_LIST.ID,
                    PROVISION_ITER_GET.ID,
                    command.SeqNo,
                    command.RemainingCounter
                };
                return lstBytes.ToArray();
            }
        }

        public class PROVISION_ITER_REPORT
        {
            public const byte ID = 0x04;
            public byte SeqNo = 0;		///Field - Sequence Number
            public byte RemainingCount = 0;		///Field - Remaining Count
            /// <summary>
            /// Serialization writes this field as the length byte rather than Dsk.Count, so the two
            /// must agree for the output to parse back to the same DSK.
            /// </summary>
            public byte DskLength = 0;		///Field - DSK Length
            public IList<byte> Dsk = new List<byte>();
            /// <summary>
            /// Parsing appends to this list; serialization skips it entirely when it is set to
            /// null.
            /// </summary>
            public IList<MetaDataExtension> metadataExtension = new List<MetaDataExtension>();

            /// <summary>
            /// Packs a single byte: bit 0 is the critical flag and bits 1 to 7 are the type. For
            /// example, 0x05 reads as Critical 1 and Type 2.
            /// </summary>
            public struct MetaDataType
            {
                private byte _value;

                public byte Critical
                {
                    get { return (byte)(_value & 0x01); }
                    set 
                    {
                        // Clears bit 0 and then adds only the low bit of the new value, so the
                        // type bits are kept; setting 3 stores 1.
                        _value = (byte)(_value & 0xfe);
                        _value += (byte)(value & 0x01);
                    }
                }

                public byte Type
                {
                    get { return (byte)((_value >> 1) & (0x7f)); }
                    set 
                    {
                        // Keeps only the critical bit and then places the new type in bits 1 to 7.
                        // A type above 0x7F loses its top bit, so setting 0x81 reads back as 1.
                        _value = (byte)(_value & 0x01);
                        _value += (byte)((value << 1) & (0xfe));
                    }
                }

                /// <summary>
                /// Both byte conversions copy the packed byte unchanged, which is how the parser
                /// and serializer read and write the metadata type.
                /// </summary>
                public static implicit operator MetaDataType(byte data)
                {
                    MetaDataType prm = new MetaDataType();
                    prm._value = data;
                    return prm;
                }

                public static implicit operator byte(MetaDataType prm)
                {
                    return prm._value;
                }
            }

            /// <summary>
            /// Value starts null. The parser always assigns a list, but an extension built by hand
            /// needs Value set before serialization, because the serializer enumerates it.
            /// </summary>
            public class MetaDataExtension
            {
                public MetaDataType metaDataType = new MetaDataType();		///Field - MetaData Type
                public byte Length = 0;		///Field - Length
                public IList<byte> Value = null;
            }

            /// <summary>
            /// Layout after the two header bytes: SeqNo, RemainingCount, DskLength, then DskLength
            /// DSK bytes, then metadata extensions until the data runs out.
            /// </summary>
            public static implicit operator PROVISION_ITER_REPORT(byte[] data)
            {
                PROVISION_ITER_REPORT command = new PROVISION_ITER_REPORT();
                if (data != null)
                {
                    int Counter = 2;
                    command.SeqNo = data.Length > Counter ? data[Counter++] : (byte)0;
                    command.RemainingCount = data.Length > Counter ? data[Counter++] : (byte)0;
                    command.DskLength = data.Length > Counter ? data[Counter++] : (byte)0;
                    // Reads DskLength bytes even when the array is shorter and appends 0 for each
                    // missing one, so after parsing Dsk.Count always equals DskLength.
                    for (int i = 0; i < command.DskLength; i++)
                    {
                        command.Dsk.Add(data.Length > Counter ? data[Counter++] : (byte)0);
                    }
                    // Starts another extension only while at least two bytes remain (type and
                    // length); a single trailing byte is ignored. Example: after header 78 04,
                    // bytes 01 00 02 AA BB 03 01 7F give SeqNo 1, RemainingCount 0, Dsk AA BB, and
                    // one extension with Critical 1, Type 1, Length 1 and Value 7F.
                    while (Counter < data.Length - 1)
                    {
                        MetaDataExtension prm = new MetaDataExtension();

                        prm.metaDataType = (MetaDataType)(data.Length > Counter ? data[Counter++] : (byte)0);
                        prm.Length = data.Length > Counter ? data[Counter++] : (byte)0;
                        prm.Value = new List<byte>();
                        // If Length exceeds the bytes left, Value is padded with zeros and the
                        // outer loop then ends, because Counter has reached the array length.
                        for (int i = 0; i < prm.Length; i++)
                        {
                            prm.Value.Add(data.Length > Counter ? data[Counter++] : (byte)0);
                        }

                        command.metadataExtension.Add(prm);
                    }
                }
                return command;
            }

            /// <summary>
            /// Follows the parser's order, writing each extension as its packed type byte, the
            /// Length field and then the Value bytes; Length is not recomputed from Value.Count.
            /// </summary>
            public static implicit operator byte[] (PROVISION_ITER_REPORT command)
            {
                List<byte> lstBytes = new List<byte>();
                lstBytes.Add(COMMAND_CLASS_PROVISIONING_LIST.ID);
                lstBytes.Add(PROVISION_ITER_REPORT.ID);
                lstBytes.Add(command.SeqNo);
                lstBytes.Add(command.RemainingCount);
                lstBytes.Add(command.DskLength);
                // Dsk is enumerated without a null check here, so it must hold a list.
                foreach (byte prm in command.Dsk)
                    lstBytes.Add(prm);
                if (command.metadataExtension != null)
                    foreach (MetaDataExtension prm in command.metadataExtension)
                    {
                        lstBytes.Add(prm.metaDataType);
                        lstBytes.Add(prm.Length);
                        foreach (byte v in prm.Value)
                        {
                            lstBytes.Add(v);
                        }
                    }

                return lstBytes.ToArray();
            }
        }

        /// <summary>
        /// Carries only a sequence number and a DSK, with no metadata extensions.
        /// </summary>
        public class PROVISION_DELETE
        {
            public const byte ID = 0x02;
            public byte SeqNo = 0;		///Field - Sequence Number
            public byte DskLength = 0;		///Field - DSK Length
            public IList<byte> Dsk = new List<byte>();

            /// <summary>
            /// For example, {0x78, 0x02, 0x09, 0x00} gives SeqNo 9, DskLength 0 and an empty Dsk; a
            /// DskLength larger than the remaining bytes is padded with zeros.
            /// </summary>
            public static implicit operator PROVISION_DELETE(byte[] data)
            {
                PROVISION_DELETE command = new PROVISION_DELETE();
                if (data != null)
                {
                    int Counter = 2;
                    command.SeqNo = data.Length > Counter ? data[Counter++] : (byte)0;
                    command.DskLength = data.Length > Counter ? data[Counter++] : (byte)0;
                    for (int i = 0; i < command.DskLength; i++)
                    {
                        command.Dsk.Add(data.Length > Counter ? data[Counter++] : (byte)0);
                    }
                }
                return command;
            }

            public static implicit operator byte[] (PROVISION_DELETE command)
            {
                List<byte> lstBytes = new List<byte>();
                lstBytes.Add(COMMAND_CLASS_PROVISIONING_LIST.ID);
                lstBytes.Add(PROVISION_DELETE.ID);
                lstBytes.Add(command.SeqNo);
                lstBytes.Add(command.DskLength);
                // Unlike the other serializers, this one accepts a null Dsk and then writes only
                // the header, SeqNo and the DskLength byte.
                if (command.Dsk != null)
                    foreach (byte prm in command.Dsk)
                        lstBytes.Add(prm);

                return lstBytes.ToArray();
            }
        }

        /// <summary>
        /// Same byte layout as PROVISION_REPORT, but it declares its own nested MetaDataExtension
        /// and MetaDataType. Its extension objects are therefore distinct types from those of the
        /// report classes and cannot be added to their lists.
        /// </summary>
        public class PROVISION_SET
        {
            public const byte ID = 0x01;
            public byte SeqNo = 0;		///Field - Sequence Number
            public byte DskLength = 0;		///Field - DSK Length
            public IList<byte> Dsk = new List<byte>();
            public IList<MetaDataExtension> metadataExtension = new List<MetaDataExtension>();

            public class MetaDataExtension
            {
                /// <summary>
                /// Same bit packing as the report classes' MetaDataType, with bit 0 as the critical
                /// flag and bits 1 to 7 as the type, but declared inside the extension class.
                /// </summary>
                public struct MetaDataType
                {
                    private byte _value;

                    public byte Critical
                    {
                        get { return (byte)(_value & 0x01); }
                        set
                        {
                            _value = (byte)(_value & 0xfe);
                            _value += (byte)(value & 0x01);
                        }
                    }

                    public byte Type
                    {
                        get { return (byte)((_value >> 1) & (0x7f)); }
                        set
                        {
                            _value = (byte)(_value & 0x01);
                            _value += (byte)((value << 1) & (0xfe));
                        }
                    }

                    public static implicit operator MetaDataType(byte data)
                    {
                        MetaDataType prm = new MetaDataType();
                        prm._value = data;
                        return prm;
                    }

                    public static implicit operator byte(MetaDataType prm)
                    {
                        return prm._value;
                    }
                }
                public MetaDataType metaDataType = new MetaDataType();		///Field - MetaData Type
                public byte Length = 0;		///Field - Length
                public IList<byte> Value = null;
            }

            /// <summary>
            /// Reads SeqNo, DskLength and the DSK bytes, then extensions, with the same zero
            /// substitution for bytes past the end as the other parsers.
            /// </summary>
            public static implicit operator PROVISION_SET(byte[] data)
            {
                PROVISION_SET command = new PROVISION_SET();
                if (data != null)
                {
                    int Counter = 2;
                    command.SeqNo = data.Length > Counter ? data[Counter++] : (byte)0;
                    command.DskLength = data.Length > Counter ? data[Counter++] : (byte)0;
                    for (int i = 0; i < command.DskLength; i++)
                    {
                        command.Dsk.Add(data.Length > Counter ? data[Counter++] : (byte)0);
                    }
                    // An extension is read only while two or more bytes remain. For example, a
                    // payload ending in 02 00 adds an extension with Type 1, Critical 0 and an
                    // empty Value.
                    while (Counter < data.Length - 1)
                    {
                        MetaDataExtension prm = new MetaDataExtension();

                        // The cast is needed because this class's MetaDataType is nested one level
                        // deeper than in the report classes.
                        prm.metaDataType = (MetaDataExtension.MetaDataType)(data.Length > Counter ? data[Counter++] : (byte)0);
                        prm.Length = data.Length > Counter ? data[Counter++] : (byte)0;
                        prm.Value = new List<byte>();
                        for (int i = 0; i < prm.Length; i++)
                        {
                            prm.Value.Add(data.Length > Counter ? data[Counter++] : (byte)0);
                        }

                        command.metadataExtension.Add(prm);
                    }
                }
                return command;
            }

            /// <summary>
            /// Writes the header, SeqNo, DskLength and Dsk, then each extension as type byte,
            /// Length and Value, mirroring the parser.
            /// </summary>
            public static implicit operator byte[] (PROVISION_SET command)
            {
                List<byte> lstBytes = new List<byte>();
                lstBytes.Add(COMMAND_CLASS_PROVISIONING_LIST.ID);
                lstBytes.Add(PROVISION_SET.ID);
                lstBytes.Add(command.SeqNo);
                lstBytes.Add(command.DskLength);
                foreach (byte prm in command.Dsk)
                    lstBytes.Add(prm);
                if (command.metadataExtension != null)
                    foreach (MetaDataExtension prm in command.metadataExtension)
                    {
                        lstBytes.Add(prm.metaDataType);
                        lstBytes.Add(prm.Length);
                        foreach (byte v in prm.Value)
                        {
                            lstBytes.Add(v);
                        }
                    }

                return lstBytes.ToArray();
            }
        }

        /// <summary>
        /// Request form carrying a sequence number and a DSK, with the same layout as
        /// PROVISION_DELETE.
        /// </summary>
        public class PROVISION_GET
        {
            public const byte ID = 0x05;
            public byte SeqNo = 0;		///Field - Sequence Number
            public byte DskLength = 0;		///Field - DSK Length
            public IList<byte> Dsk = new List<byte>();

            /// <summary>
            /// A null array returns an object with SeqNo 0, DskLength 0 and an empty Dsk.
            /// </summary>
            public static implicit operator PROVISION_GET(byte[] data)
            {
                PROVISION_GET command = new PROVISION_GET();
                if (data != null)
                {
                    int Counter = 2;
                    command.SeqNo = data.Length > Counter ? data[Counter++] : (byte)0;
                    command.DskLength = data.Length > Counter ? data[Counter++] : (byte)0;
                    for (int i = 0; i < command.DskLength; i++)
                    {
                        command.Dsk.Add(data.Length > Counter ? data[Counter++] : (byte)0);
                    }
                }
                return command;
            }

            /// <summary>
            /// A DskLength of 0 with an empty Dsk yields the four-byte message 0x78, 0x05, SeqNo,
            /// 0.
            /// </summary>
            public static implicit operator byte[] (PROVISION_GET command)
            {
                List<byte> lstBytes = new List<byte>();
                lstBytes.Add(COMMAND_CLASS_PROVISIONING_LIST.ID);
                lstBytes.Add(PROVISION_GET.ID);
                lstBytes.Add(command.SeqNo);
                lstBytes.Add(command.DskLength);
                foreach (byte prm in command.Dsk)
                    lstBytes.Add(prm);

                return lstBytes.ToArray();
            }
        }

        /// <summary>
        /// Has the same layout as PROVISION_SET, with ID 0x06 and its own nested metadata types.
        /// </summary>
        public class PROVISION_REPORT
        {
            public const byte ID = 0x06;
            public byte SeqNo = 0;		///Field - Sequence Number
            public byte DskLength = 0;		///Field - DSK Length
            public IList<byte> Dsk = new List<byte>();
            public IList<MetaDataExtension> metadataExtension = new List<MetaDataExtension>();

            /// <summary>
            /// Identical bit layout to the MetaDataType in PROVISION_ITER_REPORT, but a separate
            /// type that the two classes cannot exchange.
            /// </summary>
            public struct MetaDataType
            {
                private byte _value;

                public byte Critical
                {
                    get { return (byte)(_value & 0x01); }
                    set 
                    {
                        _value = (byte)(_value & 0xfe);
                        _value += (byte)(value & 0x01);
                    }
                }

                public byte Type
                {
                    get { return (byte)((_value >> 1) & (0x7f)); }
                    set 
                    {
                        _value = (byte)(_value & 0x01);
                        _value += (byte)((value << 1) & (0xfe));
                    }
                }

                public static implicit operator MetaDataType(byte data)
                {
                    MetaDataType prm = new MetaDataType();
                    prm._value = data;
                    return prm;
                }

                public static implicit operator byte(MetaDataType prm)
                {
                    return prm._value;
                }
            }

            public class MetaDataExtension
            {
                public MetaDataType metaDataType = new MetaDataType();		///Field - MetaData Type
                public byte Length = 0;		///Field - Length
                public IList<byte> Value = null;
            }

            /// <summary>
            /// There is no RemainingCount byte here, so the DSK length is read from index 3, one
            /// position earlier than in PROVISION_ITER_REPORT.
            /// </summary>
            public static implicit operator PROVISION_REPORT(byte[] data)
            {
                PROVISION_REPORT command = new PROVISION_REPORT();
                if (data != null)
                {
                    int Counter = 2;
                    command.SeqNo = data.Length > Counter ? data[Counter++] : (byte)0;
                    command.DskLength = data.Length > Counter ? data[Counter++] : (byte)0;
                    for (int i = 0; i < command.DskLength; i++)
                    {
                        command.Dsk.Add(data.Length > Counter ? data[Counter++] : (byte)0);
                    }
                    // Extensions continue to be read while at least two bytes remain; a lone final
                    // byte is dropped, so it does not survive a parse and reserialize round trip.
                    while (Counter < data.Length - 1)
                    {
                        MetaDataExtension prm = new MetaDataExtension();

                        prm.metaDataType = (MetaDataType)(data.Length > Counter ? data[Counter++] : (byte)0);
                        prm.Length = data.Length > Counter ? data[Counter++] : (byte)0;
                        prm.Value = new List<byte>();
                        for (int i = 0; i < prm.Length; i++)
                        {
                            prm.Value.Add(data.Length > Counter ? data[Counter++] : (byte)0);
                        }

                        command.metadataExtension.Add(prm);
                    }
                }
                return command;
            }

            /// <summary>
            /// The output matches the input of the parser only when DskLength equals Dsk.Count and
            /// each Length equals its Value.Count.
            /// </summary>
            public static implicit operator byte[] (PROVISION_REPORT command)
            {
                List<byte> lstBytes = new List<byte>();
                lstBytes.Add(COMMAND_CLASS_PROVISIONING_LIST.ID);
                lstBytes.Add(PROVISION_REPORT.ID);
                lstBytes.Add(command.SeqNo);
                lstBytes.Add(command.DskLength);
                foreach (byte prm in command.Dsk)
                    lstBytes.Add(prm);
                // A null metadata list is skipped, but each extension in a non-null list must have
                // a non-null Value.
                if (command.metadataExtension != null)
                    foreach (MetaDataExtension prm in command.metadataExtension)
                    {
                        lstBytes.Add(prm.metaDataType);
                        lstBytes.Add(prm.Length);
                        foreach (byte v in prm.Value)
                        {
                            lstBytes.Add(v);
                        }
                    }

                return lstBytes.ToArray();
            }
        }
    }
}
