/*
 * Converts the commands of one command class between raw byte arrays and typed objects, with one
 * nested class per command. Each nested class pairs two implicit casts. The byte[]-to-object cast
 * starts reading at index 2 and marks missing trailing fields as Empty, or leaves arrays shorter.
 * The object-to-byte[] cast writes the class ID, the command ID and then each present field in
 * declaration order. Nested Tproperties structs pack several bit fields into one byte, and some of
 * those fields set how many later bytes are read or whether an optional byte exists. Every cast
 * builds a new object or array, so no state is shared between calls.
 */
using ZWave;

namespace Zats.Services
{
    public class ZWAVE_CMD_CLASS_LR
    {
        /// <summary>
        /// Every nested serializer writes this as byte 0 of its output. The parsers skip it unread,
        /// together with the command ID at index 1.
        /// </summary>
        public const byte ID = 0x04;
        public const byte VERSION = 0x01;

        /// <summary>
        /// Frame layout: class ID, command ID, then a single optional acceptStatus byte. A two-byte
        /// frame parses to an object whose acceptStatus is ByteValue.Empty.
        /// </summary>
        public class ACCEPT_LOST // 0x17
        {
            public const byte ID = 0x17;
            /// <summary>
            /// The parser overwrites this whenever the input array is non-null, so only hand-built
            /// commands and null-input results keep the starting value.
            /// </summary>
            public ByteValue acceptStatus = (byte)0x00;

            /// <summary>
            /// A null array returns a fresh command that still holds its field initializer value. A
            /// non-null array of three bytes or fewer fills only what is there. For example, {class
            /// ID, 0x17, 0x05} yields acceptStatus 5, and a two-byte array yields Empty.
            /// </summary>
            public static implicit operator ACCEPT_LOST(byte[] data)
            {
                ACCEPT_LOST command = new ACCEPT_LOST();
                if (data != null)
                {
                    // Index 2 skips the two header bytes. The ternary below advances i only when
                    // it actually consumes a byte, so a short array never reads past its end.
                    int i = 2;
                    command.acceptStatus = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                }
                return command;
            }

            /// <summary>
            /// Output is two header bytes plus acceptStatus when it has a value, so the result is
            /// either two or three bytes long.
            /// </summary>
            public static implicit operator byte[](ACCEPT_LOST command)
            {
                System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>();
                data.Add(ZWAVE_CMD_CLASS_LR.ID);
                data.Add(ID);
                // Leaving out an empty status keeps the frame at two bytes, and parsing that frame
                // gives Empty again, so the round trip preserves absence.
                if (command.acceptStatus.HasValue)
                {
                    data.Add((byte)command.acceptStatus);
                }
                return data.ToArray();
            }
        }

        /// <summary>
        /// Two fixed-width arrays follow the header: two bytes of newNodeId, then four of
        /// newHomeId, for eight bytes in a full frame. Neither array carries a length prefix, so
        /// only the counts below separate them.
        /// </summary>
        public class ASSIGN_ID // 0x03
        {
            public const byte ID = 0x03;
            /// <summary>
            /// These counts size the default arrays and cap what the parser allocates. The parser
            /// copies bytes one guarded line per index, so changing a count also means adding or
            /// removing copy lines there.
            /// </summary>
            public const byte newNodeIdBytesCount = (byte)2;
            public const byte newHomeIdBytesCount = (byte)4;
            public byte[] newNodeId = new byte[newNodeIdBytesCount];
            public byte[] newHomeId = new byte[newHomeIdBytesCount];

            /// <summary>
            /// Trace for a five-byte array: 3 bytes remain at i = 2, so newNodeId gets 2 bytes and
            /// i moves to 4. One byte remains, so newHomeId becomes a one-element array and only
            /// its first guarded copy runs. The parsed object therefore re-serializes to the same
            /// five bytes.
            /// </summary>
            public static implicit operator ASSIGN_ID(byte[] data)
            {
                ASSIGN_ID command = new ASSIGN_ID();
                if (data != null)
                {
                    int i = 2;
                    // Allocates the smaller of the remaining length and 2. With a full eight-byte
                    // frame 6 bytes remain and the array has 2 elements. With a three-byte frame 1
                    // byte remains, so the array has 1 element and the guard before index 1 stops
                    // the second copy.
                    command.newNodeId = data.Length - i < newNodeIdBytesCount ? new byte[data.Length - i] : new byte[newNodeIdBytesCount];
                    if (data.Length > i)
                    {
                        command.newNodeId[0] = data[i++];
                    }
                    if (data.Length > i)
                    {
                        command.newNodeId[1] = data[i++];
                    }
                    // This is computed after the node-ID copies have advanced i, so it counts only
                    // the bytes left for the home ID. A seven-byte frame leaves 3 here, and
                    // newHomeId ends up with 3 elements.
                    command.newHomeId = data.Length - i < newHomeIdBytesCount ? new byte[data.Length - i] : new byte[newHomeIdBytesCount];
                    if (data.Length > i)
                    {
                        command.newHomeId[0] = data[i++];
                    }
                    if (data.Length > i)
                    {
                        command.newHomeId[1] = data[i++];
                    }
                    if (data.Length > i)
                    {
                        command.newHomeId[2] = data[i++];
                    }
                    if (data.Length > i)
                    {
                        command.newHomeId[3] = data[i++];
                    }
                }
                return command;
            }

            /// <summary>
            /// Writes each array at whatever length it currently has, not at the declared counts. A
            /// shortened parse result therefore reproduces the shortened frame, and a null array
            /// adds nothing.
            /// </summary>
            public static implicit operator byte[](ASSIGN_ID command)
            {
                System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>();
                data.Add(ZWAVE_CMD_CLASS_LR.ID);
                data.Add(ID);
                if (command.newNodeId != null)
                {
                    foreach (byte newNodeId in command.newNodeId)
                    {
                        data.Add(newNodeId);
                    }
                }
                if (command.newHomeId != null)
                {
                    foreach (byte newHomeId in command.newHomeId)
                    {
                        data.Add(newHomeId);
                    }
                }
                return data.ToArray();
            }
        }

        /// <summary>
        /// Layout: staticControllerNodeId, a properties byte whose low nibble counts the repeater
        /// bytes that follow, the repeater bytes, then a second properties byte. The position of
        /// that last byte depends on the count.
        /// </summary>
        public class ASSIGN_RETURN_ROUTE // 0x0C
        {
            public const byte ID = 0x0C;
            public ByteValue staticControllerNodeId = (byte)0x00;
            /// <summary>
            /// Its numberOfRepeaters nibble drives the parser's repeater loop. The serializer
            /// writes the repeaters list independently, so this nibble must equal repeaters.Count
            /// for a serialized frame to parse back into the same fields.
            /// </summary>
            public Tproperties1 properties1 = (byte)0x00;
            public System.Collections.Generic.IList<byte> repeaters = new System.Collections.Generic.List<byte>();
            public Tproperties2 properties2 = (byte)0x00;

            /// <summary>
            /// Trace for {class ID, 0x0C, 0x01, 0x52, 0xAA, 0xBB, 0xD6}: staticControllerNodeId is
            /// 1. properties1 is 0x52, giving 2 repeaters and routeNumber 5. repeaters becomes
            /// [0xAA, 0xBB]. properties2 is 0xD6, giving destWakeup 3, destinationSpeed 2 and
            /// sourceWakeup 3.
            /// </summary>
            public static implicit operator ASSIGN_RETURN_ROUTE(byte[] data)
            {
                ASSIGN_RETURN_ROUTE command = new ASSIGN_RETURN_ROUTE();
                if (data != null)
                {
                    int i = 2;
                    command.staticControllerNodeId = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    // If the byte is missing, Empty holds _value 0, so numberOfRepeaters reads 0
                    // and the repeater loop below runs zero times.
                    command.properties1 = data.Length > i ? (Tproperties1)data[i++] : Tproperties1.Empty;
                    command.repeaters = new System.Collections.Generic.List<byte>();
                    // Loops numberOfRepeaters times (0 to 15), copying only while bytes remain. A
                    // frame cut off inside the repeaters yields fewer entries than the count, and
                    // properties2 then has no byte left and becomes Empty.
                    for (int j = 0; j < command.properties1.numberOfRepeaters; j++)
                    {
                        if (data.Length > i)
                        {
                            command.repeaters.Add(data[i++]);
                        }
                    }
                    // Read from wherever the repeater loop stopped, so its index is 4 plus the
                    // number of repeaters copied.
                    command.properties2 = data.Length > i ? (Tproperties2)data[i++] : Tproperties2.Empty;
                }
                return command;
            }

            /// <summary>
            /// Writes fields in the order the parser reads them, skipping the struct and ByteValue
            /// fields that have no value and a null repeaters list. The output length is 2 plus the
            /// present single bytes plus repeaters.Count.
            /// </summary>
            public static implicit operator byte[](ASSIGN_RETURN_ROUTE command)
            {
                System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>();
                data.Add(ZWAVE_CMD_CLASS_LR.ID);
                data.Add(ID);
                if (command.staticControllerNodeId.HasValue)
                {
                    data.Add((byte)command.staticControllerNodeId);
                }
                if (command.properties1.HasValue)
                {
                    data.Add((byte)command.properties1);
                }
                // The repeaters are written as one block between the two properties bytes, which
                // is where the parser's loop expects them.
                if (command.repeaters != null)
                {
                    foreach (byte repeaters in command.repeaters)
                    {
                        data.Add(repeaters);
                    }
                }
                if (command.properties2.HasValue)
                {
                    data.Add((byte)command.properties2);
                }
                return data.ToArray();
            }

            /// <summary>
            /// Packs three fields into one byte: bits 0-3 numberOfRepeaters, bits 4-6 routeNumber
            /// and bit 7 reserved1. For example, 0x5A reads as 10 repeaters, route 5 and reserved1
            /// 0.
            /// </summary>
            public struct Tproperties1
            {
                /// <summary>
                /// Holds the raw packed byte. The byte conversions copy it in and out unchanged, so
                /// reserved bits survive a parse-then-serialize round trip.
                /// </summary>
                byte _value;
                /// <summary>
                /// False only for Empty or default(Tproperties1). The byte conversion and every
                /// setter set it to true, and the serializers drop the byte when it is false.
                /// </summary>
                public bool HasValue { get; private set; }
                public static Tproperties1 Empty { get { return new Tproperties1 { _value = 0, HasValue = false }; } }
                public byte numberOfRepeaters
                {
                    get { return (byte)(_value & 0x0F); }
                    // Clears the field's bits, then adds the shifted and masked value. Because
                    // those bits were just cleared, the addition acts as a bitwise OR and can't
                    // carry into other fields. Values above 15 are cut: setting 0x13 stores 3.
                    set { HasValue = true; _value &= unchecked((byte)(~0x0F)); _value += (byte)((value << (0)) & 0x0F); }
                }
                public byte routeNumber
                {
                    get { return (byte)((_value >> 4) & 0x07); }
                    // Example: with _value 0x0A, the mask ~0x70 leaves 0x0A and adding 5 << 4
                    // gives 0x5A. Setting 9 would store 1, because 0x90 & 0x70 is 0x10.
                    set { HasValue = true; _value &= unchecked((byte)(~0x70)); _value += (byte)((value << (4)) & 0x70); }
                }
                public byte reserved1
                {
                    get { return (byte)((_value >> 7) & 0x01); }
                    // Only the lowest bit of the value is kept after shifting into bit 7, so
                    // setting 2 stores 0 and setting 3 stores 1.
                    set { HasValue = true; _value &= unchecked((byte)(~0x80)); _value += (byte)((value << (7)) & 0x80); }
                }

                /// <summary>
                /// Marks the result as present even for byte 0. This is why each command's
                /// (byte)0x00 initializer makes the properties byte present, so a new command
                /// serializes it as zero.
                /// </summary>
                public static implicit operator Tproperties1(byte data)
                {
                    return new Tproperties1 { _value = data, HasValue = true };
                }

                /// <summary>
                /// Returns the packed byte without checking HasValue, so Empty converts to 0. The
                /// serializers test HasValue before calling this.
                /// </summary>
                public static implicit operator byte(Tproperties1 prm)
                {
                    return prm._value;
                }
            }

            /// <summary>
            /// Splits the byte into bit 0 reserved2, bits 1-2 destWakeup, bits 3-5 destinationSpeed
            /// and bits 6-7 sourceWakeup. 0xD6 reads as 0, 3, 2 and 3, because 3&lt;&lt;6 +
            /// 2&lt;&lt;3 + 3&lt;&lt;1 = 192 + 16 + 6 = 214.
            /// </summary>
            public struct Tproperties2
            {
                byte _value;
                public bool HasValue { get; private set; }
                public static Tproperties2 Empty { get { return new Tproperties2 { _value = 0, HasValue = false }; } }
                public byte reserved2
                {
                    get { return (byte)((_value >> 0) & 0x01); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x01)); _value += (byte)((value << (0)) & 0x01); }
                }
                public byte destWakeup
                {
                    get { return (byte)((_value >> 1) & 0x03); }
                    // Example: on _value 0xD0, setting destWakeup to 2 clears bits 1-2 and adds 2
                    // << 1, giving 0xD4. A value of 4 would store 0, since 8 & 0x06 is 0.
                    set { HasValue = true; _value &= unchecked((byte)(~0x06)); _value += (byte)((value << (1)) & 0x06); }
                }
                public byte destinationSpeed
                {
                    get { return (byte)((_value >> 3) & 0x07); }
                    // Three bits at shift 3: setting 7 adds 0x38, and setting 8 stores 0 because
                    // 0x40 & 0x38 is 0.
                    set { HasValue = true; _value &= unchecked((byte)(~0x38)); _value += (byte)((value << (3)) & 0x38); }
                }
                public byte sourceWakeup
                {
                    get { return (byte)((_value >> 6) & 0x03); }
                    // Occupies the top two bits. Setting 5 stores 1, since 5 << 6 is 0x140 and
                    // masking with 0xC0 leaves 0x40.
                    set { HasValue = true; _value &= unchecked((byte)(~0xC0)); _value += (byte)((value << (6)) & 0xC0); }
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

        /// <summary>
        /// Uses the same byte layout and parsing rules as ASSIGN_RETURN_ROUTE; only the command ID
        /// differs. Its nested structs are separate types, so a properties value moves between the
        /// two classes only by converting through byte.
        /// </summary>
        public class CMD_ASSIGN_SUC_RETURN_ROUTE // 0x14
        {
            public const byte ID = 0x14;
            public ByteValue staticControllerNodeId = (byte)0x00;
            public Tproperties1 properties1 = (byte)0x00;
            public System.Collections.Generic.IList<byte> repeaters = new System.Collections.Generic.List<byte>();
            public Tproperties2 properties2 = (byte)0x00;

            /// <summary>
            /// Trace for {class ID, 0x14, 0x03, 0x30, 0x08}: staticControllerNodeId is 3.
            /// properties1 is 0x30, giving 0 repeaters and routeNumber 3. The loop is skipped, and
            /// properties2 is 0x08, so destinationSpeed is 1 and the other fields are 0.
            /// </summary>
            public static implicit operator CMD_ASSIGN_SUC_RETURN_ROUTE(byte[] data)
            {
                CMD_ASSIGN_SUC_RETURN_ROUTE command = new CMD_ASSIGN_SUC_RETURN_ROUTE();
                if (data != null)
                {
                    int i = 2;
                    command.staticControllerNodeId = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    command.properties1 = data.Length > i ? (Tproperties1)data[i++] : Tproperties1.Empty;
                    command.repeaters = new System.Collections.Generic.List<byte>();
                    // With a zero count this loop never runs, and the byte right after properties1
                    // is taken as properties2.
                    for (int j = 0; j < command.properties1.numberOfRepeaters; j++)
                    {
                        if (data.Length > i)
                        {
                            command.repeaters.Add(data[i++]);
                        }
                    }
                    command.properties2 = data.Length > i ? (Tproperties2)data[i++] : Tproperties2.Empty;
                }
                return command;
            }

            /// <summary>
            /// Example: staticControllerNodeId 3, numberOfRepeaters set to 1 on the zero
            /// initializer, repeaters [0x07] and properties2 set to Empty give {class ID, 0x14,
            /// 0x03, 0x01, 0x07}.
            /// </summary>
            public static implicit operator byte[](CMD_ASSIGN_SUC_RETURN_ROUTE command)
            {
                System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>();
                data.Add(ZWAVE_CMD_CLASS_LR.ID);
                data.Add(ID);
                if (command.staticControllerNodeId.HasValue)
                {
                    data.Add((byte)command.staticControllerNodeId);
                }
                if (command.properties1.HasValue)
                {
                    data.Add((byte)command.properties1);
                }
                if (command.repeaters != null)
                {
                    foreach (byte repeaters in command.repeaters)
                    {
                        data.Add(repeaters);
                    }
                }
                if (command.properties2.HasValue)
                {
                    data.Add((byte)command.properties2);
                }
                return data.ToArray();
            }

            /// <summary>
            /// Same bit split as the other route command's Tproperties1: a four-bit repeater count,
            /// a three-bit route number and one reserved top bit.
            /// </summary>
            public struct Tproperties1
            {
                byte _value;
                public bool HasValue { get; private set; }
                public static Tproperties1 Empty { get { return new Tproperties1 { _value = 0, HasValue = false }; } }
                public byte numberOfRepeaters
                {
                    get { return (byte)(_value & 0x0F); }
                    // Setting numberOfRepeaters to 4 on 0xF3 gives 0xF4: the mask ~0x0F keeps
                    // 0xF0, then 4 is added. The route and reserved bits are unchanged.
                    set { HasValue = true; _value &= unchecked((byte)(~0x0F)); _value += (byte)((value << (0)) & 0x0F); }
                }
                public byte routeNumber
                {
                    get { return (byte)((_value >> 4) & 0x07); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x70)); _value += (byte)((value << (4)) & 0x70); }
                }
                public byte reserved1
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
            /// The four masks 0x01, 0x06, 0x38 and 0xC0 cover all eight bits exactly once. Setting
            /// any one field therefore never disturbs another.
            /// </summary>
            public struct Tproperties2
            {
                byte _value;
                public bool HasValue { get; private set; }
                public static Tproperties2 Empty { get { return new Tproperties2 { _value = 0, HasValue = false }; } }
                public byte reserved2
                {
                    get { return (byte)((_value >> 0) & 0x01); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x01)); _value += (byte)((value << (0)) & 0x01); }
                }
                public byte destWakeup
                {
                    get { return (byte)((_value >> 1) & 0x03); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x06)); _value += (byte)((value << (1)) & 0x06); }
                }
                public byte destinationSpeed
                {
                    get { return (byte)((_value >> 3) & 0x07); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x38)); _value += (byte)((value << (3)) & 0x38); }
                }
                public byte sourceWakeup
                {
                    get { return (byte)((_value >> 6) & 0x03); }
                    // Setting 5 stores 1 here, because 5 << 6 is 0x140 and masking with 0xC0
                    // leaves only 0x40.
                    set { HasValue = true; _value &= unchecked((byte)(~0xC0)); _value += (byte)((value << (6)) & 0xC0); }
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

        /// <summary>
        /// Has no payload fields: its serializer returns exactly the two header bytes.
        /// </summary>
        public class CMD_AUTOMATIC_CONTROLLER_UPDATE_START // 0x10
        {
            public const byte ID = 0x10;

            /// <summary>
            /// Ignores the input entirely, including null and any extra bytes, and returns a new
            /// instance.
            /// </summary>
            public static implicit operator CMD_AUTOMATIC_CONTROLLER_UPDATE_START(byte[] data)
            {
                CMD_AUTOMATIC_CONTROLLER_UPDATE_START command = new CMD_AUTOMATIC_CONTROLLER_UPDATE_START();
                return command;
            }

            public static implicit operator byte[](CMD_AUTOMATIC_CONTROLLER_UPDATE_START command)
            {
                System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>();
                data.Add(ZWAVE_CMD_CLASS_LR.ID);
                data.Add(ID);
                return data.ToArray();
            }
        }

        /// <summary>
        /// Layout: nodeMaskType, numNodeMask, then mask bytes up to the end of the frame. Because
        /// the mask runs to the end, nothing can follow it.
        /// </summary>
        public class CMD_NODES_EXIST // 0x1F
        {
            public const byte ID = 0x1F;
            public ByteValue nodeMaskType = (byte)0x00;
            public ByteValue numNodeMask = (byte)0x00;
            public System.Collections.Generic.IList<byte> nodeMask = new System.Collections.Generic.List<byte>();

            /// <summary>
            /// Example: {class ID, 0x1F, 0x01, 0x02, 0xFF, 0x0F} gives nodeMaskType 1, numNodeMask
            /// 2 and nodeMask [0xFF, 0x0F]. The count byte is stored but does not limit the copy
            /// loop.
            /// </summary>
            public static implicit operator CMD_NODES_EXIST(byte[] data)
            {
                CMD_NODES_EXIST command = new CMD_NODES_EXIST();
                if (data != null)
                {
                    int i = 2;
                    command.nodeMaskType = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    command.numNodeMask = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    command.nodeMask = new System.Collections.Generic.List<byte>();
                    // Consumes every byte from index 4 onward. A frame of four bytes or fewer
                    // leaves nodeMask as a new empty list.
                    while (data.Length > i)
                    {
                        if (data.Length > i)
                        {
                            command.nodeMask.Add(data[i++]);
                        }
                    }
                }
                return command;
            }

            /// <summary>
            /// numNodeMask is written exactly as stored and is not recomputed from nodeMask.Count,
            /// so callers keep the two in step themselves.
            /// </summary>
            public static implicit operator byte[](CMD_NODES_EXIST command)
            {
                System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>();
                data.Add(ZWAVE_CMD_CLASS_LR.ID);
                data.Add(ID);
                if (command.nodeMaskType.HasValue)
                {
                    data.Add((byte)command.nodeMaskType);
                }
                if (command.numNodeMask.HasValue)
                {
                    data.Add((byte)command.numNodeMask);
                }
                if (command.nodeMask != null)
                {
                    foreach (byte nodeMask in command.nodeMask)
                    {
                        data.Add(nodeMask);
                    }
                }
                return data.ToArray();
            }
        }

        /// <summary>
        /// Two single-byte fields, nodeMaskType and status, with no bit packing.
        /// </summary>
        public class CMD_NODES_EXIST_REPLY // 0x20
        {
            public const byte ID = 0x20;
            public ByteValue nodeMaskType = (byte)0x00;
            public ByteValue status = (byte)0x00;

            /// <summary>
            /// Fields are read by position only: a three-byte frame fills nodeMaskType and leaves
            /// status Empty.
            /// </summary>
            public static implicit operator CMD_NODES_EXIST_REPLY(byte[] data)
            {
                CMD_NODES_EXIST_REPLY command = new CMD_NODES_EXIST_REPLY();
                if (data != null)
                {
                    int i = 2;
                    command.nodeMaskType = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    command.status = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                }
                return command;
            }

            /// <summary>
            /// Fields are written by position without tags. Leaving out an empty nodeMaskType would
            /// move status to index 2, where a parser reads it as nodeMaskType.
            /// </summary>
            public static implicit operator byte[](CMD_NODES_EXIST_REPLY command)
            {
                System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>();
                data.Add(ZWAVE_CMD_CLASS_LR.ID);
                data.Add(ID);
                if (command.nodeMaskType.HasValue)
                {
                    data.Add((byte)command.nodeMaskType);
                }
                if (command.status.HasValue)
                {
                    data.Add((byte)command.status);
                }
                return data.ToArray();
            }
        }

        /// <summary>
        /// Two single bytes, mode then timeout, both kept as raw values.
        /// </summary>
        public class CMD_SET_NWI_MODE // 0x22
        {
            public const byte ID = 0x22;
            public ByteValue mode = (byte)0x00;
            public ByteValue timeout = (byte)0x00;

            /// <summary>
            /// Example: {class ID, 0x22, 0x01, 0x3C} gives mode 1 and timeout 0x3C. A two-byte
            /// frame leaves both Empty.
            /// </summary>
            public static implicit operator CMD_SET_NWI_MODE(byte[] data)
            {
                CMD_SET_NWI_MODE command = new CMD_SET_NWI_MODE();
                if (data != null)
                {
                    int i = 2;
                    command.mode = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    command.timeout = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                }
                return command;
            }

            /// <summary>
            /// Produces two to four bytes depending on which of the two fields hold values.
            /// </summary>
            public static implicit operator byte[](CMD_SET_NWI_MODE command)
            {
                System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>();
                data.Add(ZWAVE_CMD_CLASS_LR.ID);
                data.Add(ID);
                if (command.mode.HasValue)
                {
                    data.Add((byte)command.mode);
                }
                if (command.timeout.HasValue)
                {
                    data.Add((byte)command.timeout);
                }
                return data.ToArray();
            }
        }

        /// <summary>
        /// One sequenceNumber byte after the header.
        /// </summary>
        public class COMMAND_COMPLETE // 0x07
        {
            public const byte ID = 0x07;
            public ByteValue sequenceNumber = (byte)0x00;

            /// <summary>
            /// Takes index 2 as sequenceNumber when it exists and ignores any bytes after it.
            /// </summary>
            public static implicit operator COMMAND_COMPLETE(byte[] data)
            {
                COMMAND_COMPLETE command = new COMMAND_COMPLETE();
                if (data != null)
                {
                    int i = 2;
                    command.sequenceNumber = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                }
                return command;
            }

            public static implicit operator byte[](COMMAND_COMPLETE command)
            {
                System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>();
                data.Add(ZWAVE_CMD_CLASS_LR.ID);
                data.Add(ID);
                if (command.sequenceNumber.HasValue)
                {
                    data.Add((byte)command.sequenceNumber);
                }
                return data.ToArray();
            }
        }

        /// <summary>
        /// Layout: a properties byte whose low five bits count the mask bytes that follow, then
        /// those mask bytes.
        /// </summary>
        public class FIND_NODES_IN_RANGE // 0x04
        {
            public const byte ID = 0x04;
            public Tproperties1 properties1 = (byte)0x00;
            public System.Collections.Generic.IList<byte> maskByteS = new System.Collections.Generic.List<byte>();

            public static implicit operator FIND_NODES_IN_RANGE(byte[] data)
            {
                FIND_NODES_IN_RANGE command = new FIND_NODES_IN_RANGE();
                if (data != null)
                {
                    int i = 2;
                    // A missing properties byte gives Empty, whose zero count makes the mask loop
                    // below do nothing.
                    command.properties1 = data.Length > i ? (Tproperties1)data[i++] : Tproperties1.Empty;
                    command.maskByteS = new System.Collections.Generic.List<byte>();
                    // The count reads only bits 0-4, so it ranges from 0 to 31. With properties
                    // byte 0x83 the count is 3 and speedPresent is 1, and up to three mask bytes
                    // are copied, fewer if the array ends first.
                    for (int j = 0; j < command.properties1.numberOfMaskBytes; j++)
                    {
                        if (data.Length > i)
                        {
                            command.maskByteS.Add(data[i++]);
                        }
                    }
                }
                return command;
            }

            /// <summary>
            /// Writes the properties byte and then every entry of maskByteS. numberOfMaskBytes must
            /// equal maskByteS.Count for the output to parse back to the same lists.
            /// </summary>
            public static implicit operator byte[](FIND_NODES_IN_RANGE command)
            {
                System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>();
                data.Add(ZWAVE_CMD_CLASS_LR.ID);
                data.Add(ID);
                if (command.properties1.HasValue)
                {
                    data.Add((byte)command.properties1);
                }
                if (command.maskByteS != null)
                {
                    foreach (byte maskByteS in command.maskByteS)
                    {
                        data.Add(maskByteS);
                    }
                }
                return data.ToArray();
            }

            /// <summary>
            /// Bits 0-4 numberOfMaskBytes, bits 5-6 reserved, bit 7 speedPresent.
            /// </summary>
            public struct Tproperties1
            {
                byte _value;
                public bool HasValue { get; private set; }
                public static Tproperties1 Empty { get { return new Tproperties1 { _value = 0, HasValue = false }; } }
                public byte numberOfMaskBytes
                {
                    get { return (byte)(_value & 0x1F); }
                    // The five-bit mask limits the stored count: setting 40 stores 8, since 40 &
                    // 0x1F is 8.
                    set { HasValue = true; _value &= unchecked((byte)(~0x1F)); _value += (byte)((value << (0)) & 0x1F); }
                }
                public byte reserved
                {
                    get { return (byte)((_value >> 5) & 0x03); }
                    // Two bits at shift 5 under mask 0x60. Setting 3 adds 0x60, and setting 4
                    // stores 0.
                    set { HasValue = true; _value &= unchecked((byte)(~0x60)); _value += (byte)((value << (5)) & 0x60); }
                }
                public byte speedPresent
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
        /// Has no payload fields; serializing it gives just the two header bytes.
        /// </summary>
        public class GET_NODES_IN_RANGE // 0x05
        {
            public const byte ID = 0x05;

            /// <summary>
            /// Returns a new instance whatever the input, including null.
            /// </summary>
            public static implicit operator GET_NODES_IN_RANGE(byte[] data)
            {
                GET_NODES_IN_RANGE command = new GET_NODES_IN_RANGE();
                return command;
            }

            public static implicit operator byte[](GET_NODES_IN_RANGE command)
            {
                System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>();
                data.Add(ZWAVE_CMD_CLASS_LR.ID);
                data.Add(ID);
                return data.ToArray();
            }
        }

        /// <summary>
        /// One nodeId byte after the header.
        /// </summary>
        public class LOST // 0x16
        {
            public const byte ID = 0x16;
            public ByteValue nodeId = (byte)0x00;

            /// <summary>
            /// A three-byte frame fills nodeId; a two-byte frame leaves it Empty.
            /// </summary>
            public static implicit operator LOST(byte[] data)
            {
                LOST command = new LOST();
                if (data != null)
                {
                    int i = 2;
                    command.nodeId = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                }
                return command;
            }

            /// <summary>
            /// Output is two bytes, or three when nodeId holds a value.
            /// </summary>
            public static implicit operator byte[](LOST command)
            {
                System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>();
                data.Add(ZWAVE_CMD_CLASS_LR.ID);
                data.Add(ID);
                if (command.nodeId.HasValue)
                {
                    data.Add((byte)command.nodeId);
                }
                return data.ToArray();
            }
        }

        /// <summary>
        /// Layout: nodeId, two properties bytes, reserved2, basicDeviceClass only when the
        /// controller bit of properties2 is set, genericDeviceClass, then command class bytes to
        /// the end of the frame.
        /// </summary>
        public class NEW_NODE_REGISTERED // 0x0D
        {
            public const byte ID = 0x0D;
            public ByteValue nodeId = (byte)0x00;
            public Tproperties1 properties1 = (byte)0x00;
            /// <summary>
            /// Its controller bit decides whether basicDeviceClass appears, so it steers both the
            /// parser and the serializer.
            /// </summary>
            public Tproperties2 properties2 = (byte)0x00;
            public ByteValue reserved2 = (byte)0x00;
            public ByteValue basicDeviceClass = (byte)0x00;
            public ByteValue genericDeviceClass = (byte)0x00;
            public System.Collections.Generic.IList<byte> commandClasses = new System.Collections.Generic.List<byte>();

            /// <summary>
            /// Trace with properties2 0x02: {class ID, 0x0D, 0x05, 0xD3, 0x02, 0x00, 0x11, 0x22,
            /// 0x33} gives basicDeviceClass 0x11, genericDeviceClass 0x22 and commandClasses
            /// [0x33]. With properties2 0x00 the same bytes give genericDeviceClass 0x11 and
            /// commandClasses [0x22, 0x33].
            /// </summary>
            public static implicit operator NEW_NODE_REGISTERED(byte[] data)
            {
                NEW_NODE_REGISTERED command = new NEW_NODE_REGISTERED();
                if (data != null)
                {
                    int i = 2;
                    command.nodeId = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    command.properties1 = data.Length > i ? (Tproperties1)data[i++] : Tproperties1.Empty;
                    command.properties2 = data.Length > i ? (Tproperties2)data[i++] : Tproperties2.Empty;
                    command.reserved2 = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    // controller is bit 1 of properties2. Bytes like 0x02 or 0x03 make the next
                    // byte basicDeviceClass, while 0x00 or 0x01 leave it out, so that position
                    // becomes genericDeviceClass.
                    if (command.properties2.controller > 0)
                    {
                        command.basicDeviceClass = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    }
                    command.genericDeviceClass = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    command.commandClasses = new System.Collections.Generic.List<byte>();
                    // Everything after genericDeviceClass goes into commandClasses, so this list
                    // must stay the final field.
                    while (data.Length > i)
                    {
                        if (data.Length > i)
                        {
                            command.commandClasses.Add(data[i++]);
                        }
                    }
                }
                return command;
            }

            /// <summary>
            /// Mirrors the parser's order so that byte positions line up, including the same
            /// controller-bit condition for basicDeviceClass.
            /// </summary>
            public static implicit operator byte[](NEW_NODE_REGISTERED command)
            {
                System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>();
                data.Add(ZWAVE_CMD_CLASS_LR.ID);
                data.Add(ID);
                if (command.nodeId.HasValue)
                {
                    data.Add((byte)command.nodeId);
                }
                if (command.properties1.HasValue)
                {
                    data.Add((byte)command.properties1);
                }
                if (command.properties2.HasValue)
                {
                    data.Add((byte)command.properties2);
                }
                if (command.reserved2.HasValue)
                {
                    data.Add((byte)command.reserved2);
                }
                // Requires both the controller bit and a value. An assigned basicDeviceClass is
                // still dropped when the bit is clear, which keeps the output consistent with how
                // a parser will read it.
                if (command.properties2.controller > 0 && command.basicDeviceClass.HasValue)
                {
                    data.Add((byte)command.basicDeviceClass);
                }
                if (command.genericDeviceClass.HasValue)
                {
                    data.Add((byte)command.genericDeviceClass);
                }
                if (command.commandClasses != null)
                {
                    foreach (byte commandClasses in command.commandClasses)
                    {
                        data.Add(commandClasses);
                    }
                }
                return data.ToArray();
            }

            /// <summary>
            /// Bits 0-2 protocolVersion, bits 3-5 maxBaudRate, bit 6 routing, bit 7 listening. 0xD3
            /// reads as 3, 2, 1 and 1.
            /// </summary>
            public struct Tproperties1
            {
                byte _value;
                public bool HasValue { get; private set; }
                public static Tproperties1 Empty { get { return new Tproperties1 { _value = 0, HasValue = false }; } }
                public byte protocolVersion
                {
                    get { return (byte)(_value & 0x07); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x07)); _value += (byte)((value << (0)) & 0x07); }
                }
                public byte maxBaudRate
                {
                    get { return (byte)((_value >> 3) & 0x07); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x38)); _value += (byte)((value << (3)) & 0x38); }
                }
                public byte routing
                {
                    get { return (byte)((_value >> 6) & 0x01); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x40)); _value += (byte)((value << (6)) & 0x40); }
                }
                public byte listening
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
            /// Bit 0 security, bit 1 controller and bits 2-7 reserved. The controller bit is the
            /// only one that changes the frame layout.
            /// </summary>
            public struct Tproperties2
            {
                byte _value;
                public bool HasValue { get; private set; }
                public static Tproperties2 Empty { get { return new Tproperties2 { _value = 0, HasValue = false }; } }
                public byte security
                {
                    get { return (byte)((_value >> 0) & 0x01); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x01)); _value += (byte)((value << (0)) & 0x01); }
                }
                public byte controller
                {
                    get { return (byte)((_value >> 1) & 0x01); }
                    // Changing controller after basicDeviceClass has been set changes whether the
                    // serializer writes that byte, which shifts every later byte by one.
                    set { HasValue = true; _value &= unchecked((byte)(~0x02)); _value += (byte)((value << (1)) & 0x02); }
                }
                public byte reserved
                {
                    get { return (byte)((_value >> 2) & 0x3F); }
                    // Six bits at shift 2: setting 0x41 stores 1, because 0x41 << 2 is 0x104 and
                    // masking with 0xFC leaves 0x04.
                    set { HasValue = true; _value &= unchecked((byte)(~0xFC)); _value += (byte)((value << (2)) & 0xFC); }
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

        /// <summary>
        /// Layout: nodeId, a properties byte with a five-bit mask count, then that many mask bytes.
        /// </summary>
        public class NEW_RANGE_REGISTERED // 0x0E
        {
            public const byte ID = 0x0E;
            public ByteValue nodeId = (byte)0x00;
            public Tproperties1 properties1 = (byte)0x00;
            public System.Collections.Generic.IList<byte> maskByteS = new System.Collections.Generic.List<byte>();

            /// <summary>
            /// Example: {class ID, 0x0E, 0x09, 0x02, 0xF0, 0x0F} gives nodeId 9, a count of 2 and
            /// maskByteS [0xF0, 0x0F]. Any bytes past the counted masks are ignored.
            /// </summary>
            public static implicit operator NEW_RANGE_REGISTERED(byte[] data)
            {
                NEW_RANGE_REGISTERED command = new NEW_RANGE_REGISTERED();
                if (data != null)
                {
                    int i = 2;
                    command.nodeId = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    command.properties1 = data.Length > i ? (Tproperties1)data[i++] : Tproperties1.Empty;
                    command.maskByteS = new System.Collections.Generic.List<byte>();
                    // Stops at the count or at the end of the array, whichever comes first, so a
                    // short frame yields a shorter list without error.
                    for (int j = 0; j < command.properties1.numberOfMaskBytes; j++)
                    {
                        if (data.Length > i)
                        {
                            command.maskByteS.Add(data[i++]);
                        }
                    }
                }
                return command;
            }

            public static implicit operator byte[](NEW_RANGE_REGISTERED command)
            {
                System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>();
                data.Add(ZWAVE_CMD_CLASS_LR.ID);
                data.Add(ID);
                if (command.nodeId.HasValue)
                {
                    data.Add((byte)command.nodeId);
                }
                if (command.properties1.HasValue)
                {
                    data.Add((byte)command.properties1);
                }
                if (command.maskByteS != null)
                {
                    foreach (byte maskByteS in command.maskByteS)
                    {
                        data.Add(maskByteS);
                    }
                }
                return data.ToArray();
            }

            /// <summary>
            /// Bits 0-4 numberOfMaskBytes and bits 5-7 reserved, which makes the reserved field
            /// three bits wide and leaves no flag bit.
            /// </summary>
            public struct Tproperties1
            {
                byte _value;
                public bool HasValue { get; private set; }
                public static Tproperties1 Empty { get { return new Tproperties1 { _value = 0, HasValue = false }; } }
                public byte numberOfMaskBytes
                {
                    get { return (byte)(_value & 0x1F); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x1F)); _value += (byte)((value << (0)) & 0x1F); }
                }
                public byte reserved
                {
                    get { return (byte)((_value >> 5) & 0x07); }
                    // Setting reserved to 7 adds 0xE0. Setting 9 stores 1, because 9 << 5 is 0x120
                    // and masking with 0xE0 leaves 0x20.
                    set { HasValue = true; _value &= unchecked((byte)(~0xE0)); _value += (byte)((value << (5)) & 0xE0); }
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
        /// Layout: three properties bytes, basicDeviceClass only when the controller bit of
        /// properties2 is set, genericDeviceClass, specificDeviceClass, then command class bytes to
        /// the end.
        /// </summary>
        public class NODE_INFO // 0x01
        {
            public const byte ID = 0x01;
            public Tproperties1 properties1 = (byte)0x00;
            public Tproperties2 properties2 = (byte)0x00;
            public Tproperties3 properties3 = (byte)0x00;
            public ByteValue basicDeviceClass = (byte)0x00;
            public ByteValue genericDeviceClass = (byte)0x00;
            public ByteValue specificDeviceClass = (byte)0x00;
            public System.Collections.Generic.IList<byte> commandClasses = new System.Collections.Generic.List<byte>();

            /// <summary>
            /// Trace: {class ID, 0x01, 0xD3, 0x02, 0x00, 0x11, 0x22, 0x33, 0x44} gives basic 0x11,
            /// generic 0x22, specific 0x33 and commandClasses [0x44]. With properties2 0x00 it
            /// gives generic 0x11, specific 0x22 and commandClasses [0x33, 0x44].
            /// </summary>
            public static implicit operator NODE_INFO(byte[] data)
            {
                NODE_INFO command = new NODE_INFO();
                if (data != null)
                {
                    int i = 2;
                    command.properties1 = data.Length > i ? (Tproperties1)data[i++] : Tproperties1.Empty;
                    command.properties2 = data.Length > i ? (Tproperties2)data[i++] : Tproperties2.Empty;
                    command.properties3 = data.Length > i ? (Tproperties3)data[i++] : Tproperties3.Empty;
                    // Only properties2 bit 1 is tested; the other flag bits in that byte do not
                    // affect the layout.
                    if (command.properties2.controller > 0)
                    {
                        command.basicDeviceClass = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    }
                    command.genericDeviceClass = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    // If the frame ends before this byte, specificDeviceClass becomes Empty and
                    // commandClasses stays empty.
                    command.specificDeviceClass = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    command.commandClasses = new System.Collections.Generic.List<byte>();
                    // Copies the rest of the array, so any extra bytes a sender appends are
                    // counted as command classes.
                    while (data.Length > i)
                    {
                        if (data.Length > i)
                        {
                            command.commandClasses.Add(data[i++]);
                        }
                    }
                }
                return command;
            }

            /// <summary>
            /// Writes all three properties bytes before the device classes, then the command class
            /// list, matching the order the parser reads.
            /// </summary>
            public static implicit operator byte[](NODE_INFO command)
            {
                System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>();
                data.Add(ZWAVE_CMD_CLASS_LR.ID);
                data.Add(ID);
                if (command.properties1.HasValue)
                {
                    data.Add((byte)command.properties1);
                }
                if (command.properties2.HasValue)
                {
                    data.Add((byte)command.properties2);
                }
                if (command.properties3.HasValue)
                {
                    data.Add((byte)command.properties3);
                }
                // Uses the same two-part test as the parser's branch, so a value in
                // basicDeviceClass alone does not make it appear in the output.
                if (command.properties2.controller > 0 && command.basicDeviceClass.HasValue)
                {
                    data.Add((byte)command.basicDeviceClass);
                }
                if (command.genericDeviceClass.HasValue)
                {
                    data.Add((byte)command.genericDeviceClass);
                }
                if (command.specificDeviceClass.HasValue)
                {
                    data.Add((byte)command.specificDeviceClass);
                }
                if (command.commandClasses != null)
                {
                    foreach (byte commandClasses in command.commandClasses)
                    {
                        data.Add(commandClasses);
                    }
                }
                return data.ToArray();
            }

            /// <summary>
            /// Bits 0-2 protocolVersion, bits 3-5 maxBaudRate, bit 6 routing and bit 7 listening.
            /// Setting listening on a zero byte gives 0x80.
            /// </summary>
            public struct Tproperties1
            {
                byte _value;
                public bool HasValue { get; private set; }
                public static Tproperties1 Empty { get { return new Tproperties1 { _value = 0, HasValue = false }; } }
                public byte protocolVersion
                {
                    get { return (byte)(_value & 0x07); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x07)); _value += (byte)((value << (0)) & 0x07); }
                }
                public byte maxBaudRate
                {
                    get { return (byte)((_value >> 3) & 0x07); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x38)); _value += (byte)((value << (3)) & 0x38); }
                }
                public byte routing
                {
                    get { return (byte)((_value >> 6) & 0x01); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x40)); _value += (byte)((value << (6)) & 0x40); }
                }
                public byte listening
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
            /// Eight one-bit flags fill the byte, from security at bit 0 up to
            /// optionalFunctionality at bit 7. Only controller changes what the parsers read.
            /// </summary>
            public struct Tproperties2
            {
                byte _value;
                public bool HasValue { get; private set; }
                public static Tproperties2 Empty { get { return new Tproperties2 { _value = 0, HasValue = false }; } }
                public byte security
                {
                    get { return (byte)((_value >> 0) & 0x01); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x01)); _value += (byte)((value << (0)) & 0x01); }
                }
                public byte controller
                {
                    get { return (byte)((_value >> 1) & 0x01); }
                    // Setting controller to 1 adds 0x02, and the serializer then writes
                    // basicDeviceClass if it holds a value.
                    set { HasValue = true; _value &= unchecked((byte)(~0x02)); _value += (byte)((value << (1)) & 0x02); }
                }
                public byte specificDevice
                {
                    get { return (byte)((_value >> 2) & 0x01); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x04)); _value += (byte)((value << (2)) & 0x04); }
                }
                public byte routingSlave
                {
                    get { return (byte)((_value >> 3) & 0x01); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x08)); _value += (byte)((value << (3)) & 0x08); }
                }
                public byte beamCapability
                {
                    get { return (byte)((_value >> 4) & 0x01); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x10)); _value += (byte)((value << (4)) & 0x10); }
                }
                public byte sensor250ms
                {
                    get { return (byte)((_value >> 5) & 0x01); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x20)); _value += (byte)((value << (5)) & 0x20); }
                }
                public byte sensor1000ms
                {
                    get { return (byte)((_value >> 6) & 0x01); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x40)); _value += (byte)((value << (6)) & 0x40); }
                }
                public byte optionalFunctionality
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

            /// <summary>
            /// Bits 0-2 speedExtension and bits 3-7 reserved2. This byte affects no other field's
            /// position.
            /// </summary>
            public struct Tproperties3
            {
                byte _value;
                public bool HasValue { get; private set; }
                public static Tproperties3 Empty { get { return new Tproperties3 { _value = 0, HasValue = false }; } }
                public byte speedExtension
                {
                    get { return (byte)((_value >> 0) & 0x07); }
                    // Setting speedExtension to 10 stores 2, since 10 & 0x07 is 2. The upper five
                    // bits are unchanged.
                    set { HasValue = true; _value &= unchecked((byte)(~0x07)); _value += (byte)((value << (0)) & 0x07); }
                }
                public byte reserved2
                {
                    get { return (byte)((_value >> 3) & 0x1F); }
                    set { HasValue = true; _value &= unchecked((byte)(~0xF8)); _value += (byte)((value << (3)) & 0xF8); }
                }

                public static implicit operator Tproperties3(byte data)
                {
                    return new Tproperties3 { _value = data, HasValue = true };
                }

                public static implicit operator byte(Tproperties3 prm)
                {
                    return prm._value;
                }
            }
        }

        /// <summary>
        /// A properties byte with a five-bit mask count, then that many mask bytes.
        /// </summary>
        public class NODE_RANGE_INFO // 0x06
        {
            public const byte ID = 0x06;
            public Tproperties1 properties1 = (byte)0x00;
            public System.Collections.Generic.IList<byte> maskByteS = new System.Collections.Generic.List<byte>();

            /// <summary>
            /// Example of a short frame: {class ID, 0x06, 0x05, 0xAA, 0xBB} has a count of 5, but
            /// only 2 bytes follow, so maskByteS holds [0xAA, 0xBB].
            /// </summary>
            public static implicit operator NODE_RANGE_INFO(byte[] data)
            {
                NODE_RANGE_INFO command = new NODE_RANGE_INFO();
                if (data != null)
                {
                    int i = 2;
                    command.properties1 = data.Length > i ? (Tproperties1)data[i++] : Tproperties1.Empty;
                    command.maskByteS = new System.Collections.Generic.List<byte>();
                    // The guard inside the loop keeps a too-large count from reading past the end
                    // of the array.
                    for (int j = 0; j < command.properties1.numberOfMaskBytes; j++)
                    {
                        if (data.Length > i)
                        {
                            command.maskByteS.Add(data[i++]);
                        }
                    }
                }
                return command;
            }

            /// <summary>
            /// Writes the whole maskByteS list regardless of the count field. Setting
            /// numberOfMaskBytes to the list length keeps the frame self-consistent.
            /// </summary>
            public static implicit operator byte[](NODE_RANGE_INFO command)
            {
                System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>();
                data.Add(ZWAVE_CMD_CLASS_LR.ID);
                data.Add(ID);
                if (command.properties1.HasValue)
                {
                    data.Add((byte)command.properties1);
                }
                if (command.maskByteS != null)
                {
                    foreach (byte maskByteS in command.maskByteS)
                    {
                        data.Add(maskByteS);
                    }
                }
                return data.ToArray();
            }

            /// <summary>
            /// Bits 0-4 hold the mask count (0-31) and bits 5-7 are reserved.
            /// </summary>
            public struct Tproperties1
            {
                byte _value;
                public bool HasValue { get; private set; }
                public static Tproperties1 Empty { get { return new Tproperties1 { _value = 0, HasValue = false }; } }
                public byte numberOfMaskBytes
                {
                    get { return (byte)(_value & 0x1F); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x1F)); _value += (byte)((value << (0)) & 0x1F); }
                }
                public byte reserved
                {
                    get { return (byte)((_value >> 5) & 0x07); }
                    set { HasValue = true; _value &= unchecked((byte)(~0xE0)); _value += (byte)((value << (5)) & 0xE0); }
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
        /// Has no payload fields; its frame is just the two header bytes.
        /// </summary>
        public class ZWAVE_CMD_NOP // 0x00
        {
            public const byte ID = 0x00;

            /// <summary>
            /// Ignores the input, null included, and returns a new instance.
            /// </summary>
            public static implicit operator ZWAVE_CMD_NOP(byte[] data)
            {
                ZWAVE_CMD_NOP command = new ZWAVE_CMD_NOP();
                return command;
            }

            public static implicit operator byte[](ZWAVE_CMD_NOP command)
            {
                System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>();
                data.Add(ZWAVE_CMD_CLASS_LR.ID);
                data.Add(ID);
                return data.ToArray();
            }
        }

        /// <summary>
        /// Everything after the header is kept in powerLevel as raw bytes.
        /// </summary>
        public class CMD_NOP_POWER // 0x18
        {
            public const byte ID = 0x18;
            public System.Collections.Generic.IList<byte> powerLevel = new System.Collections.Generic.List<byte>();

            /// <summary>
            /// A null array keeps the default empty list. A two-byte frame gets a new empty list,
            /// and each byte from index 2 onward is appended in order.
            /// </summary>
            public static implicit operator CMD_NOP_POWER(byte[] data)
            {
                CMD_NOP_POWER command = new CMD_NOP_POWER();
                if (data != null)
                {
                    int i = 2;
                    command.powerLevel = new System.Collections.Generic.List<byte>();
                    while (data.Length > i)
                    {
                        if (data.Length > i)
                        {
                            command.powerLevel.Add(data[i++]);
                        }
                    }
                }
                return command;
            }

            /// <summary>
            /// Output is the header followed by powerLevel in list order; a null list adds nothing.
            /// </summary>
            public static implicit operator byte[](CMD_NOP_POWER command)
            {
                System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>();
                data.Add(ZWAVE_CMD_CLASS_LR.ID);
                data.Add(ID);
                if (command.powerLevel != null)
                {
                    foreach (byte powerLevel in command.powerLevel)
                    {
                        data.Add(powerLevel);
                    }
                }
                return data.ToArray();
            }
        }

        /// <summary>
        /// Has no payload fields; serializing it gives just the two header bytes.
        /// </summary>
        public class REQUEST_NODE_INFO // 0x02
        {
            public const byte ID = 0x02;

            /// <summary>
            /// Input bytes are not read at all, so any array, including null, produces the same
            /// object.
            /// </summary>
            public static implicit operator REQUEST_NODE_INFO(byte[] data)
            {
                REQUEST_NODE_INFO command = new REQUEST_NODE_INFO();
                return command;
            }

            public static implicit operator byte[](REQUEST_NODE_INFO command)
            {
                System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>();
                data.Add(ZWAVE_CMD_CLASS_LR.ID);
                data.Add(ID);
                return data.ToArray();
            }
        }

        /// <summary>
        /// One numberOfNodes byte after the header.
        /// </summary>
        public class ZWAVE_CMD_RESERVE_NODE_IDS // 0x19
        {
            public const byte ID = 0x19;
            public ByteValue numberOfNodes = (byte)0x00;

            /// <summary>
            /// Takes index 2 when it exists and ignores any later bytes.
            /// </summary>
            public static implicit operator ZWAVE_CMD_RESERVE_NODE_IDS(byte[] data)
            {
                ZWAVE_CMD_RESERVE_NODE_IDS command = new ZWAVE_CMD_RESERVE_NODE_IDS();
                if (data != null)
                {
                    int i = 2;
                    command.numberOfNodes = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                }
                return command;
            }

            public static implicit operator byte[](ZWAVE_CMD_RESERVE_NODE_IDS command)
            {
                System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>();
                data.Add(ZWAVE_CMD_CLASS_LR.ID);
                data.Add(ID);
                if (command.numberOfNodes.HasValue)
                {
                    data.Add((byte)command.numberOfNodes);
                }
                return data.ToArray();
            }
        }

        /// <summary>
        /// Layout: a numberOfNodes byte, then node ID bytes up to the end of the frame.
        /// </summary>
        public class CMD_RESERVED_IDS // 0x1A
        {
            public const byte ID = 0x1A;
            public ByteValue numberOfNodes = (byte)0x00;
            public System.Collections.Generic.IList<byte> nodeId = new System.Collections.Generic.List<byte>();

            /// <summary>
            /// Example: {class ID, 0x1A, 0x02, 0x10, 0x11} gives numberOfNodes 2 and nodeId [0x10,
            /// 0x11]. The loop copies all trailing bytes whatever the count says.
            /// </summary>
            public static implicit operator CMD_RESERVED_IDS(byte[] data)
            {
                CMD_RESERVED_IDS command = new CMD_RESERVED_IDS();
                if (data != null)
                {
                    int i = 2;
                    command.numberOfNodes = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    command.nodeId = new System.Collections.Generic.List<byte>();
                    // Runs from index 3 to the end, so a three-byte frame leaves nodeId empty.
                    while (data.Length > i)
                    {
                        if (data.Length > i)
                        {
                            command.nodeId.Add(data[i++]);
                        }
                    }
                }
                return command;
            }

            /// <summary>
            /// numberOfNodes and the nodeId list are written independently, so the caller sets the
            /// count to match the list.
            /// </summary>
            public static implicit operator byte[](CMD_RESERVED_IDS command)
            {
                System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>();
                data.Add(ZWAVE_CMD_CLASS_LR.ID);
                data.Add(ID);
                if (command.numberOfNodes.HasValue)
                {
                    data.Add((byte)command.numberOfNodes);
                }
                if (command.nodeId != null)
                {
                    foreach (byte nodeId in command.nodeId)
                    {
                        data.Add(nodeId);
                    }
                }
                return data.ToArray();
            }
        }

        /// <summary>
        /// A state byte followed by a properties byte with a single flag in bit 0.
        /// </summary>
        public class CMD_SET_SUC // 0x12
        {
            public const byte ID = 0x12;
            public ByteValue state = (byte)0x00;
            public Tproperties1 properties1 = (byte)0x00;

            /// <summary>
            /// A three-byte frame fills state and leaves properties1 Empty, which then converts to
            /// 0.
            /// </summary>
            public static implicit operator CMD_SET_SUC(byte[] data)
            {
                CMD_SET_SUC command = new CMD_SET_SUC();
                if (data != null)
                {
                    int i = 2;
                    command.state = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    command.properties1 = data.Length > i ? (Tproperties1)data[i++] : Tproperties1.Empty;
                }
                return command;
            }

            public static implicit operator byte[](CMD_SET_SUC command)
            {
                System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>();
                data.Add(ZWAVE_CMD_CLASS_LR.ID);
                data.Add(ID);
                if (command.state.HasValue)
                {
                    data.Add((byte)command.state);
                }
                if (command.properties1.HasValue)
                {
                    data.Add((byte)command.properties1);
                }
                return data.ToArray();
            }

            /// <summary>
            /// Bit 0 serverRunning and bits 1-7 reserved. 0x03 reads as serverRunning 1 and
            /// reserved 1.
            /// </summary>
            public struct Tproperties1
            {
                byte _value;
                public bool HasValue { get; private set; }
                public static Tproperties1 Empty { get { return new Tproperties1 { _value = 0, HasValue = false }; } }
                public byte serverRunning
                {
                    get { return (byte)((_value >> 0) & 0x01); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x01)); _value += (byte)((value << (0)) & 0x01); }
                }
                public byte reserved
                {
                    get { return (byte)((_value >> 1) & 0x7F); }
                    // Seven bits at shift 1: setting 0x80 stores 0, because 0x100 & 0xFE is 0,
                    // while setting 0x7F fills bits 1-7.
                    set { HasValue = true; _value &= unchecked((byte)(~0xFE)); _value += (byte)((value << (1)) & 0xFE); }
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
        /// A result byte followed by a properties byte with the same one-flag split as the command
        /// before it.
        /// </summary>
        public class CMD_SET_SUC_ACK // 0x13
        {
            public const byte ID = 0x13;
            public ByteValue result = (byte)0x00;
            public Tproperties1 properties1 = (byte)0x00;

            /// <summary>
            /// Reads result then properties1, marking whichever is missing as Empty.
            /// </summary>
            public static implicit operator CMD_SET_SUC_ACK(byte[] data)
            {
                CMD_SET_SUC_ACK command = new CMD_SET_SUC_ACK();
                if (data != null)
                {
                    int i = 2;
                    command.result = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    command.properties1 = data.Length > i ? (Tproperties1)data[i++] : Tproperties1.Empty;
                }
                return command;
            }

            /// <summary>
            /// Emits each of the two bytes only when present, so output ranges from two to four
            /// bytes.
            /// </summary>
            public static implicit operator byte[](CMD_SET_SUC_ACK command)
            {
                System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>();
                data.Add(ZWAVE_CMD_CLASS_LR.ID);
                data.Add(ID);
                if (command.result.HasValue)
                {
                    data.Add((byte)command.result);
                }
                if (command.properties1.HasValue)
                {
                    data.Add((byte)command.properties1);
                }
                return data.ToArray();
            }

            /// <summary>
            /// Bit 0 serverRunning and bits 1-7 reserved, as an independent struct from
            /// CMD_SET_SUC's.
            /// </summary>
            public struct Tproperties1
            {
                byte _value;
                public bool HasValue { get; private set; }
                public static Tproperties1 Empty { get { return new Tproperties1 { _value = 0, HasValue = false }; } }
                public byte serverRunning
                {
                    get { return (byte)((_value >> 0) & 0x01); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x01)); _value += (byte)((value << (0)) & 0x01); }
                }
                public byte reserved
                {
                    get { return (byte)((_value >> 1) & 0x7F); }
                    set { HasValue = true; _value &= unchecked((byte)(~0xFE)); _value += (byte)((value << (1)) & 0xFE); }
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
        /// A single fixed-width field of five destNodeId bytes after the header.
        /// </summary>
        public class CMD_STATIC_ROUTE_REQUEST // 0x15
        {
            public const byte ID = 0x15;
            public const byte destNodeIdBytesCount = (byte)5;
            public byte[] destNodeId = new byte[destNodeIdBytesCount];

            /// <summary>
            /// Example: a four-byte frame leaves 2 bytes at index 2, so destNodeId becomes a
            /// two-element array. The guards for indices 2 to 4 then fail.
            /// </summary>
            public static implicit operator CMD_STATIC_ROUTE_REQUEST(byte[] data)
            {
                CMD_STATIC_ROUTE_REQUEST command = new CMD_STATIC_ROUTE_REQUEST();
                if (data != null)
                {
                    int i = 2;
                    // Allocates the smaller of the remaining length and 5. Extra bytes beyond five
                    // are ignored.
                    command.destNodeId = data.Length - i < destNodeIdBytesCount ? new byte[data.Length - i] : new byte[destNodeIdBytesCount];
                    if (data.Length > i)
                    {
                        command.destNodeId[0] = data[i++];
                    }
                    if (data.Length > i)
                    {
                        command.destNodeId[1] = data[i++];
                    }
                    if (data.Length > i)
                    {
                        command.destNodeId[2] = data[i++];
                    }
                    if (data.Length > i)
                    {
                        command.destNodeId[3] = data[i++];
                    }
                    if (data.Length > i)
                    {
                        command.destNodeId[4] = data[i++];
                    }
                }
                return command;
            }

            /// <summary>
            /// Writes the array as it stands, so a five-element default array produces seven bytes
            /// of zeros after the header.
            /// </summary>
            public static implicit operator byte[](CMD_STATIC_ROUTE_REQUEST command)
            {
                System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>();
                data.Add(ZWAVE_CMD_CLASS_LR.ID);
                data.Add(ID);
                if (command.destNodeId != null)
                {
                    foreach (byte destNodeId in command.destNodeId)
                    {
                        data.Add(destNodeId);
                    }
                }
                return data.ToArray();
            }
        }

        /// <summary>
        /// A sucNodeId byte followed by a properties byte with one flag.
        /// </summary>
        public class CMD_SUC_NODE_ID // 0x11
        {
            public const byte ID = 0x11;
            public ByteValue sucNodeId = (byte)0x00;
            public Tproperties1 properties1 = (byte)0x00;

            /// <summary>
            /// Reads sucNodeId at index 2 and properties1 at index 3 when each exists.
            /// </summary>
            public static implicit operator CMD_SUC_NODE_ID(byte[] data)
            {
                CMD_SUC_NODE_ID command = new CMD_SUC_NODE_ID();
                if (data != null)
                {
                    int i = 2;
                    command.sucNodeId = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    command.properties1 = data.Length > i ? (Tproperties1)data[i++] : Tproperties1.Empty;
                }
                return command;
            }

            public static implicit operator byte[](CMD_SUC_NODE_ID command)
            {
                System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>();
                data.Add(ZWAVE_CMD_CLASS_LR.ID);
                data.Add(ID);
                if (command.sucNodeId.HasValue)
                {
                    data.Add((byte)command.sucNodeId);
                }
                if (command.properties1.HasValue)
                {
                    data.Add((byte)command.properties1);
                }
                return data.ToArray();
            }

            /// <summary>
            /// Bit 0 serverRunning and bits 1-7 reserved.
            /// </summary>
            public struct Tproperties1
            {
                byte _value;
                public bool HasValue { get; private set; }
                public static Tproperties1 Empty { get { return new Tproperties1 { _value = 0, HasValue = false }; } }
                public byte serverRunning
                {
                    get { return (byte)((_value >> 0) & 0x01); }
                    // Setting serverRunning to 1 on 0xFE gives 0xFF; setting 0 on 0xFF gives 0xFE.
                    set { HasValue = true; _value &= unchecked((byte)(~0x01)); _value += (byte)((value << (0)) & 0x01); }
                }
                public byte reserved
                {
                    get { return (byte)((_value >> 1) & 0x7F); }
                    set { HasValue = true; _value &= unchecked((byte)(~0xFE)); _value += (byte)((value << (1)) & 0xFE); }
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
        /// One zWaveTransferStatus byte after the header.
        /// </summary>
        public class TRANSFER_END // 0x0B
        {
            public const byte ID = 0x0B;
            public ByteValue zWaveTransferStatus = (byte)0x00;

            /// <summary>
            /// Takes index 2 when present and otherwise marks the status Empty.
            /// </summary>
            public static implicit operator TRANSFER_END(byte[] data)
            {
                TRANSFER_END command = new TRANSFER_END();
                if (data != null)
                {
                    int i = 2;
                    command.zWaveTransferStatus = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                }
                return command;
            }

            public static implicit operator byte[](TRANSFER_END command)
            {
                System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>();
                data.Add(ZWAVE_CMD_CLASS_LR.ID);
                data.Add(ID);
                if (command.zWaveTransferStatus.HasValue)
                {
                    data.Add((byte)command.zWaveTransferStatus);
                }
                return data.ToArray();
            }
        }

        /// <summary>
        /// One controllerType byte after the header.
        /// </summary>
        public class TRANSFER_NEW_PRIMARY_COMPLETE // 0x0F
        {
            public const byte ID = 0x0F;
            public ByteValue controllerType = (byte)0x00;

            /// <summary>
            /// Reads only index 2; any later bytes are ignored.
            /// </summary>
            public static implicit operator TRANSFER_NEW_PRIMARY_COMPLETE(byte[] data)
            {
                TRANSFER_NEW_PRIMARY_COMPLETE command = new TRANSFER_NEW_PRIMARY_COMPLETE();
                if (data != null)
                {
                    int i = 2;
                    command.controllerType = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                }
                return command;
            }

            public static implicit operator byte[](TRANSFER_NEW_PRIMARY_COMPLETE command)
            {
                System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>();
                data.Add(ZWAVE_CMD_CLASS_LR.ID);
                data.Add(ID);
                if (command.controllerType.HasValue)
                {
                    data.Add((byte)command.controllerType);
                }
                return data.ToArray();
            }
        }

        /// <summary>
        /// Layout: seven single bytes (sequenceNumber, nodeId, two properties bytes, reserved2,
        /// basicDeviceClass, nodeType), then nodeTypeParameter bytes to the end. Unlike NODE_INFO,
        /// basicDeviceClass is always read here.
        /// </summary>
        public class TRANSFER_NODE_INFO // 0x09
        {
            public const byte ID = 0x09;
            public ByteValue sequenceNumber = (byte)0x00;
            public ByteValue nodeId = (byte)0x00;
            public Tproperties1 properties1 = (byte)0x00;
            public Tproperties2 properties2 = (byte)0x00;
            public ByteValue reserved2 = (byte)0x00;
            public ByteValue basicDeviceClass = (byte)0x00;
            public ByteValue nodeType = (byte)0x00;
            public System.Collections.Generic.IList<byte> nodeTypeParameter = new System.Collections.Generic.List<byte>();

            /// <summary>
            /// Example: {class ID, 0x09, 0x01, 0x05, 0xD3, 0x01, 0x00, 0x11, 0x22, 0x33} gives
            /// sequenceNumber 1, nodeId 5, basicDeviceClass 0x11, nodeType 0x22 and
            /// nodeTypeParameter [0x33].
            /// </summary>
            public static implicit operator TRANSFER_NODE_INFO(byte[] data)
            {
                TRANSFER_NODE_INFO command = new TRANSFER_NODE_INFO();
                if (data != null)
                {
                    int i = 2;
                    command.sequenceNumber = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    command.nodeId = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    command.properties1 = data.Length > i ? (Tproperties1)data[i++] : Tproperties1.Empty;
                    command.properties2 = data.Length > i ? (Tproperties2)data[i++] : Tproperties2.Empty;
                    command.reserved2 = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    command.basicDeviceClass = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    command.nodeType = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    command.nodeTypeParameter = new System.Collections.Generic.List<byte>();
                    // Everything after nodeType becomes nodeTypeParameter, so a nine-byte frame or
                    // shorter leaves the list empty.
                    while (data.Length > i)
                    {
                        if (data.Length > i)
                        {
                            command.nodeTypeParameter.Add(data[i++]);
                        }
                    }
                }
                return command;
            }

            /// <summary>
            /// Writes each present single byte in parse order, then the parameter list, with no
            /// conditional fields.
            /// </summary>
            public static implicit operator byte[](TRANSFER_NODE_INFO command)
            {
                System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>();
                data.Add(ZWAVE_CMD_CLASS_LR.ID);
                data.Add(ID);
                if (command.sequenceNumber.HasValue)
                {
                    data.Add((byte)command.sequenceNumber);
                }
                if (command.nodeId.HasValue)
                {
                    data.Add((byte)command.nodeId);
                }
                if (command.properties1.HasValue)
                {
                    data.Add((byte)command.properties1);
                }
                if (command.properties2.HasValue)
                {
                    data.Add((byte)command.properties2);
                }
                if (command.reserved2.HasValue)
                {
                    data.Add((byte)command.reserved2);
                }
                if (command.basicDeviceClass.HasValue)
                {
                    data.Add((byte)command.basicDeviceClass);
                }
                if (command.nodeType.HasValue)
                {
                    data.Add((byte)command.nodeType);
                }
                if (command.nodeTypeParameter != null)
                {
                    foreach (byte nodeTypeParameter in command.nodeTypeParameter)
                    {
                        data.Add(nodeTypeParameter);
                    }
                }
                return data.ToArray();
            }

            /// <summary>
            /// Bits 0-2 protocolVersion, bits 3-5 maxBaudRate, bit 6 routing and bit 7 listening.
            /// </summary>
            public struct Tproperties1
            {
                byte _value;
                public bool HasValue { get; private set; }
                public static Tproperties1 Empty { get { return new Tproperties1 { _value = 0, HasValue = false }; } }
                public byte protocolVersion
                {
                    get { return (byte)(_value & 0x07); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x07)); _value += (byte)((value << (0)) & 0x07); }
                }
                public byte maxBaudRate
                {
                    get { return (byte)((_value >> 3) & 0x07); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x38)); _value += (byte)((value << (3)) & 0x38); }
                }
                public byte routing
                {
                    get { return (byte)((_value >> 6) & 0x01); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x40)); _value += (byte)((value << (6)) & 0x40); }
                }
                public byte listening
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
            /// Bit 0 security and bits 1-7 reserved1. There is no controller bit, which is why
            /// basicDeviceClass is unconditional in this command.
            /// </summary>
            public struct Tproperties2
            {
                byte _value;
                public bool HasValue { get; private set; }
                public static Tproperties2 Empty { get { return new Tproperties2 { _value = 0, HasValue = false }; } }
                public byte security
                {
                    get { return (byte)((_value >> 0) & 0x01); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x01)); _value += (byte)((value << (0)) & 0x01); }
                }
                public byte reserved1
                {
                    get { return (byte)((_value >> 1) & 0x7F); }
                    set { HasValue = true; _value &= unchecked((byte)(~0xFE)); _value += (byte)((value << (1)) & 0xFE); }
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

        /// <summary>
        /// One option byte after the header.
        /// </summary>
        public class TRANSFER_PRESENTATION // 0x08
        {
            public const byte ID = 0x08;
            public ByteValue option = (byte)0x00;

            /// <summary>
            /// Reads index 2 when it exists; a two-byte frame leaves option Empty.
            /// </summary>
            public static implicit operator TRANSFER_PRESENTATION(byte[] data)
            {
                TRANSFER_PRESENTATION command = new TRANSFER_PRESENTATION();
                if (data != null)
                {
                    int i = 2;
                    command.option = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                }
                return command;
            }

            public static implicit operator byte[](TRANSFER_PRESENTATION command)
            {
                System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>();
                data.Add(ZWAVE_CMD_CLASS_LR.ID);
                data.Add(ID);
                if (command.option.HasValue)
                {
                    data.Add((byte)command.option);
                }
                return data.ToArray();
            }
        }

        /// <summary>
        /// Layout: sequenceNumber, nodeId, a properties byte with a five-bit mask count, then that
        /// many mask bytes.
        /// </summary>
        public class TRANSFER_RANGE_INFO // 0x0A
        {
            public const byte ID = 0x0A;
            public ByteValue sequenceNumber = (byte)0x00;
            public ByteValue nodeId = (byte)0x00;
            public Tproperties1 properties1 = (byte)0x00;
            public System.Collections.Generic.IList<byte> maskByteS = new System.Collections.Generic.List<byte>();

            /// <summary>
            /// Example: {class ID, 0x0A, 0x04, 0x07, 0x01, 0x80} gives sequenceNumber 4, nodeId 7,
            /// a count of 1 and maskByteS [0x80].
            /// </summary>
            public static implicit operator TRANSFER_RANGE_INFO(byte[] data)
            {
                TRANSFER_RANGE_INFO command = new TRANSFER_RANGE_INFO();
                if (data != null)
                {
                    int i = 2;
                    command.sequenceNumber = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    command.nodeId = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    command.properties1 = data.Length > i ? (Tproperties1)data[i++] : Tproperties1.Empty;
                    command.maskByteS = new System.Collections.Generic.List<byte>();
                    // Copies at most numberOfMaskBytes bytes. Bytes beyond the count are left
                    // unread.
                    for (int j = 0; j < command.properties1.numberOfMaskBytes; j++)
                    {
                        if (data.Length > i)
                        {
                            command.maskByteS.Add(data[i++]);
                        }
                    }
                }
                return command;
            }

            /// <summary>
            /// Writes the two single bytes, the properties byte and then every mask entry.
            /// </summary>
            public static implicit operator byte[](TRANSFER_RANGE_INFO command)
            {
                System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>();
                data.Add(ZWAVE_CMD_CLASS_LR.ID);
                data.Add(ID);
                if (command.sequenceNumber.HasValue)
                {
                    data.Add((byte)command.sequenceNumber);
                }
                if (command.nodeId.HasValue)
                {
                    data.Add((byte)command.nodeId);
                }
                if (command.properties1.HasValue)
                {
                    data.Add((byte)command.properties1);
                }
                if (command.maskByteS != null)
                {
                    foreach (byte maskByteS in command.maskByteS)
                    {
                        data.Add(maskByteS);
                    }
                }
                return data.ToArray();
            }

            /// <summary>
            /// Bits 0-4 mask count and bits 5-7 reserved.
            /// </summary>
            public struct Tproperties1
            {
                byte _value;
                public bool HasValue { get; private set; }
                public static Tproperties1 Empty { get { return new Tproperties1 { _value = 0, HasValue = false }; } }
                public byte numberOfMaskBytes
                {
                    get { return (byte)(_value & 0x1F); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x1F)); _value += (byte)((value << (0)) & 0x1F); }
                }
                public byte reserved
                {
                    get { return (byte)((_value >> 5) & 0x07); }
                    set { HasValue = true; _value &= unchecked((byte)(~0xE0)); _value += (byte)((value << (5)) & 0xE0); }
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
        /// Same layout as NODE_INFO, except that a plain reserved byte takes the place of the third
        /// properties byte. basicDeviceClass is again conditional on the controller bit of
        /// properties2.
        /// </summary>
        public class EXCLUDE_REQUEST // 0x23
        {
            public const byte ID = 0x23;
            public Tproperties1 properties1 = (byte)0x00;
            public Tproperties2 properties2 = (byte)0x00;
            public ByteValue reserved = (byte)0x00;
            public ByteValue basicDeviceClass = (byte)0x00;
            public ByteValue genericDeviceClass = (byte)0x00;
            public ByteValue specificDeviceClass = (byte)0x00;
            public System.Collections.Generic.IList<byte> commandClasses = new System.Collections.Generic.List<byte>();

            /// <summary>
            /// Example with properties2 0x02: {class ID, 0x23, 0xD3, 0x02, 0x00, 0x11, 0x22, 0x33}
            /// gives basic 0x11, generic 0x22 and specific 0x33, with an empty commandClasses list.
            /// </summary>
            public static implicit operator EXCLUDE_REQUEST(byte[] data)
            {
                EXCLUDE_REQUEST command = new EXCLUDE_REQUEST();
                if (data != null)
                {
                    int i = 2;
                    command.properties1 = data.Length > i ? (Tproperties1)data[i++] : Tproperties1.Empty;
                    command.properties2 = data.Length > i ? (Tproperties2)data[i++] : Tproperties2.Empty;
                    command.reserved = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    // A clear controller bit shifts every later field one byte earlier than in the
                    // set case.
                    if (command.properties2.controller > 0)
                    {
                        command.basicDeviceClass = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    }
                    command.genericDeviceClass = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    command.specificDeviceClass = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    command.commandClasses = new System.Collections.Generic.List<byte>();
                    while (data.Length > i)
                    {
                        if (data.Length > i)
                        {
                            command.commandClasses.Add(data[i++]);
                        }
                    }
                }
                return command;
            }

            /// <summary>
            /// Serializes in parse order, including the conditional basicDeviceClass test.
            /// </summary>
            public static implicit operator byte[](EXCLUDE_REQUEST command)
            {
                System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>();
                data.Add(ZWAVE_CMD_CLASS_LR.ID);
                data.Add(ID);
                if (command.properties1.HasValue)
                {
                    data.Add((byte)command.properties1);
                }
                if (command.properties2.HasValue)
                {
                    data.Add((byte)command.properties2);
                }
                if (command.reserved.HasValue)
                {
                    data.Add((byte)command.reserved);
                }
                // Matches the parser's branch so that a frame written here reads back with the
                // same field positions.
                if (command.properties2.controller > 0 && command.basicDeviceClass.HasValue)
                {
                    data.Add((byte)command.basicDeviceClass);
                }
                if (command.genericDeviceClass.HasValue)
                {
                    data.Add((byte)command.genericDeviceClass);
                }
                if (command.specificDeviceClass.HasValue)
                {
                    data.Add((byte)command.specificDeviceClass);
                }
                if (command.commandClasses != null)
                {
                    foreach (byte commandClasses in command.commandClasses)
                    {
                        data.Add(commandClasses);
                    }
                }
                return data.ToArray();
            }

            /// <summary>
            /// Bits 0-2 protocolVersion, bits 3-5 maxBaudRate, bit 6 routing and bit 7 listening.
            /// </summary>
            public struct Tproperties1
            {
                byte _value;
                public bool HasValue { get; private set; }
                public static Tproperties1 Empty { get { return new Tproperties1 { _value = 0, HasValue = false }; } }
                public byte protocolVersion
                {
                    get { return (byte)(_value & 0x07); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x07)); _value += (byte)((value << (0)) & 0x07); }
                }
                public byte maxBaudRate
                {
                    get { return (byte)((_value >> 3) & 0x07); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x38)); _value += (byte)((value << (3)) & 0x38); }
                }
                public byte routing
                {
                    get { return (byte)((_value >> 6) & 0x01); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x40)); _value += (byte)((value << (6)) & 0x40); }
                }
                public byte listening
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
            /// Eight one-bit flags; bit 1, controller, is the one the parser and serializer test.
            /// </summary>
            public struct Tproperties2
            {
                byte _value;
                public bool HasValue { get; private set; }
                public static Tproperties2 Empty { get { return new Tproperties2 { _value = 0, HasValue = false }; } }
                public byte security
                {
                    get { return (byte)((_value >> 0) & 0x01); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x01)); _value += (byte)((value << (0)) & 0x01); }
                }
                public byte controller
                {
                    get { return (byte)((_value >> 1) & 0x01); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x02)); _value += (byte)((value << (1)) & 0x02); }
                }
                public byte specificDevice
                {
                    get { return (byte)((_value >> 2) & 0x01); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x04)); _value += (byte)((value << (2)) & 0x04); }
                }
                public byte routingSlave
                {
                    get { return (byte)((_value >> 3) & 0x01); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x08)); _value += (byte)((value << (3)) & 0x08); }
                }
                public byte beamCapability
                {
                    get { return (byte)((_value >> 4) & 0x01); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x10)); _value += (byte)((value << (4)) & 0x10); }
                }
                public byte sensor250ms
                {
                    get { return (byte)((_value >> 5) & 0x01); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x20)); _value += (byte)((value << (5)) & 0x20); }
                }
                public byte sensor1000ms
                {
                    get { return (byte)((_value >> 6) & 0x01); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x40)); _value += (byte)((value << (6)) & 0x40); }
                }
                public byte optionalFunctionality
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

        /// <summary>
        /// Two single bytes, destinationNodeId then priorityRoute.
        /// </summary>
        public class ASSIGN_RETURN_ROUTE_PRIORITY // 0x24
        {
            public const byte ID = 0x24;
            public ByteValue destinationNodeId = (byte)0x00;
            public ByteValue priorityRoute = (byte)0x00;

            /// <summary>
            /// Positional read: a three-byte frame fills destinationNodeId and leaves priorityRoute
            /// Empty.
            /// </summary>
            public static implicit operator ASSIGN_RETURN_ROUTE_PRIORITY(byte[] data)
            {
                ASSIGN_RETURN_ROUTE_PRIORITY command = new ASSIGN_RETURN_ROUTE_PRIORITY();
                if (data != null)
                {
                    int i = 2;
                    command.destinationNodeId = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    command.priorityRoute = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                }
                return command;
            }

            /// <summary>
            /// Writes the two bytes in order and drops each one that has no value.
            /// </summary>
            public static implicit operator byte[](ASSIGN_RETURN_ROUTE_PRIORITY command)
            {
                System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>();
                data.Add(ZWAVE_CMD_CLASS_LR.ID);
                data.Add(ID);
                if (command.destinationNodeId.HasValue)
                {
                    data.Add((byte)command.destinationNodeId);
                }
                if (command.priorityRoute.HasValue)
                {
                    data.Add((byte)command.priorityRoute);
                }
                return data.ToArray();
            }
        }

        /// <summary>
        /// Same two-byte layout as ASSIGN_RETURN_ROUTE_PRIORITY under a different command ID.
        /// </summary>
        public class ASSIGN_SUC_RETURN_ROUTE_PRIORITY // 0x25
        {
            public const byte ID = 0x25;
            public ByteValue destinationNodeId = (byte)0x00;
            public ByteValue priorityRoute = (byte)0x00;

            /// <summary>
            /// Reads destinationNodeId at index 2 and priorityRoute at index 3 when they exist.
            /// </summary>
            public static implicit operator ASSIGN_SUC_RETURN_ROUTE_PRIORITY(byte[] data)
            {
                ASSIGN_SUC_RETURN_ROUTE_PRIORITY command = new ASSIGN_SUC_RETURN_ROUTE_PRIORITY();
                if (data != null)
                {
                    int i = 2;
                    command.destinationNodeId = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    command.priorityRoute = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                }
                return command;
            }

            public static implicit operator byte[](ASSIGN_SUC_RETURN_ROUTE_PRIORITY command)
            {
                System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>();
                data.Add(ZWAVE_CMD_CLASS_LR.ID);
                data.Add(ID);
                if (command.destinationNodeId.HasValue)
                {
                    data.Add((byte)command.destinationNodeId);
                }
                if (command.priorityRoute.HasValue)
                {
                    data.Add((byte)command.priorityRoute);
                }
                return data.ToArray();
            }
        }

        /// <summary>
        /// A single fixed-width nwiHomeId of four bytes after the header.
        /// </summary>
        public class INCLUDED_NODE_INFO // 0x26
        {
            public const byte ID = 0x26;
            public const byte nwiHomeIdBytesCount = (byte)4;
            public byte[] nwiHomeId = new byte[nwiHomeIdBytesCount];

            /// <summary>
            /// Example: a five-byte frame leaves 3 bytes, so nwiHomeId becomes a three-element
            /// array and the copy for index 3 is skipped.
            /// </summary>
            public static implicit operator INCLUDED_NODE_INFO(byte[] data)
            {
                INCLUDED_NODE_INFO command = new INCLUDED_NODE_INFO();
                if (data != null)
                {
                    int i = 2;
                    // Allocates the smaller of the remaining length and 4, so a longer frame still
                    // yields exactly four bytes.
                    command.nwiHomeId = data.Length - i < nwiHomeIdBytesCount ? new byte[data.Length - i] : new byte[nwiHomeIdBytesCount];
                    if (data.Length > i)
                    {
                        command.nwiHomeId[0] = data[i++];
                    }
                    if (data.Length > i)
                    {
                        command.nwiHomeId[1] = data[i++];
                    }
                    if (data.Length > i)
                    {
                        command.nwiHomeId[2] = data[i++];
                    }
                    if (data.Length > i)
                    {
                        command.nwiHomeId[3] = data[i++];
                    }
                }
                return command;
            }

            /// <summary>
            /// Writes the array at its current length; the default four-element array gives a
            /// six-byte frame.
            /// </summary>
            public static implicit operator byte[](INCLUDED_NODE_INFO command)
            {
                System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>();
                data.Add(ZWAVE_CMD_CLASS_LR.ID);
                data.Add(ID);
                if (command.nwiHomeId != null)
                {
                    foreach (byte nwiHomeId in command.nwiHomeId)
                    {
                        data.Add(nwiHomeId);
                    }
                }
                return data.ToArray();
            }
        }

        /// <summary>
        /// Same field layout as EXCLUDE_REQUEST under its own command ID, with basicDeviceClass
        /// present only when the controller bit of properties2 is set.
        /// </summary>
        public class SMART_START_PRIME // 0x27
        {
            public const byte ID = 0x27;
            public Tproperties1 properties1 = (byte)0x00;
            public Tproperties2 properties2 = (byte)0x00;
            public ByteValue reserved = (byte)0x00;
            public ByteValue basicDeviceClass = (byte)0x00;
            public ByteValue genericDeviceClass = (byte)0x00;
            public ByteValue specificDeviceClass = (byte)0x00;
            public System.Collections.Generic.IList<byte> commandClasses = new System.Collections.Generic.List<byte>();

            /// <summary>
            /// Example with properties2 0x00: {class ID, 0x27, 0xD3, 0x00, 0x00, 0x22, 0x33, 0x44}
            /// gives generic 0x22, specific 0x33 and commandClasses [0x44], leaving
            /// basicDeviceClass at its initial value.
            /// </summary>
            public static implicit operator SMART_START_PRIME(byte[] data)
            {
                SMART_START_PRIME command = new SMART_START_PRIME();
                if (data != null)
                {
                    int i = 2;
                    command.properties1 = data.Length > i ? (Tproperties1)data[i++] : Tproperties1.Empty;
                    command.properties2 = data.Length > i ? (Tproperties2)data[i++] : Tproperties2.Empty;
                    command.reserved = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    // The branch is evaluated once, after properties2 is read, so the controller
                    // bit in the received byte alone fixes the rest of the layout.
                    if (command.properties2.controller > 0)
                    {
                        command.basicDeviceClass = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    }
                    command.genericDeviceClass = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    command.specificDeviceClass = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    command.commandClasses = new System.Collections.Generic.List<byte>();
                    // The remaining bytes all become commandClasses, so no field can follow this
                    // list.
                    while (data.Length > i)
                    {
                        if (data.Length > i)
                        {
                            command.commandClasses.Add(data[i++]);
                        }
                    }
                }
                return command;
            }

            /// <summary>
            /// Output order matches the parser: properties1, properties2, reserved, the conditional
            /// basic class, generic, specific and the command classes.
            /// </summary>
            public static implicit operator byte[](SMART_START_PRIME command)
            {
                System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>();
                data.Add(ZWAVE_CMD_CLASS_LR.ID);
                data.Add(ID);
                if (command.properties1.HasValue)
                {
                    data.Add((byte)command.properties1);
                }
                if (command.properties2.HasValue)
                {
                    data.Add((byte)command.properties2);
                }
                if (command.reserved.HasValue)
                {
                    data.Add((byte)command.reserved);
                }
                // The controller-bit test keeps basicDeviceClass out of frames for which the
                // parser would not expect it.
                if (command.properties2.controller > 0 && command.basicDeviceClass.HasValue)
                {
                    data.Add((byte)command.basicDeviceClass);
                }
                if (command.genericDeviceClass.HasValue)
                {
                    data.Add((byte)command.genericDeviceClass);
                }
                if (command.specificDeviceClass.HasValue)
                {
                    data.Add((byte)command.specificDeviceClass);
                }
                if (command.commandClasses != null)
                {
                    foreach (byte commandClasses in command.commandClasses)
                    {
                        data.Add(commandClasses);
                    }
                }
                return data.ToArray();
            }

            /// <summary>
            /// Bits 0-2 protocolVersion, bits 3-5 maxBaudRate, bit 6 routing and bit 7 listening.
            /// </summary>
            public struct Tproperties1
            {
                byte _value;
                public bool HasValue { get; private set; }
                public static Tproperties1 Empty { get { return new Tproperties1 { _value = 0, HasValue = false }; } }
                public byte protocolVersion
                {
                    get { return (byte)(_value & 0x07); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x07)); _value += (byte)((value << (0)) & 0x07); }
                }
                public byte maxBaudRate
                {
                    get { return (byte)((_value >> 3) & 0x07); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x38)); _value += (byte)((value << (3)) & 0x38); }
                }
                public byte routing
                {
                    get { return (byte)((_value >> 6) & 0x01); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x40)); _value += (byte)((value << (6)) & 0x40); }
                }
                public byte listening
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
            /// Eight one-bit flags; only controller at bit 1 alters the frame layout.
            /// </summary>
            public struct Tproperties2
            {
                byte _value;
                public bool HasValue { get; private set; }
                public static Tproperties2 Empty { get { return new Tproperties2 { _value = 0, HasValue = false }; } }
                public byte security
                {
                    get { return (byte)((_value >> 0) & 0x01); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x01)); _value += (byte)((value << (0)) & 0x01); }
                }
                public byte controller
                {
                    get { return (byte)((_value >> 1) & 0x01); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x02)); _value += (byte)((value << (1)) & 0x02); }
                }
                public byte specificDevice
                {
                    get { return (byte)((_value >> 2) & 0x01); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x04)); _value += (byte)((value << (2)) & 0x04); }
                }
                public byte routingSlave
                {
                    get { return (byte)((_value >> 3) & 0x01); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x08)); _value += (byte)((value << (3)) & 0x08); }
                }
                public byte beamCapability
                {
                    get { return (byte)((_value >> 4) & 0x01); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x10)); _value += (byte)((value << (4)) & 0x10); }
                }
                public byte sensor250ms
                {
                    get { return (byte)((_value >> 5) & 0x01); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x20)); _value += (byte)((value << (5)) & 0x20); }
                }
                public byte sensor1000ms
                {
                    get { return (byte)((_value >> 6) & 0x01); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x40)); _value += (byte)((value << (6)) & 0x40); }
                }
                public byte optionalFunctionality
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

        /// <summary>
        /// Same field layout as SMART_START_PRIME and EXCLUDE_REQUEST, distinguished only by its
        /// command ID.
        /// </summary>
        public class SMART_START_INCLUDE // 0x28
        {
            public const byte ID = 0x28;
            public Tproperties1 properties1 = (byte)0x00;
            public Tproperties2 properties2 = (byte)0x00;
            public ByteValue reserved = (byte)0x00;
            public ByteValue basicDeviceClass = (byte)0x00;
            public ByteValue genericDeviceClass = (byte)0x00;
            public ByteValue specificDeviceClass = (byte)0x00;
            public System.Collections.Generic.IList<byte> commandClasses = new System.Collections.Generic.List<byte>();

            /// <summary>
            /// Trace with properties2 0x03: security and controller are both 1, so {class ID, 0x28,
            /// 0x01, 0x03, 0x00, 0x11, 0x22, 0x33, 0x44, 0x55} gives basic 0x11, generic 0x22,
            /// specific 0x33 and commandClasses [0x44, 0x55].
            /// </summary>
            public static implicit operator SMART_START_INCLUDE(byte[] data)
            {
                SMART_START_INCLUDE command = new SMART_START_INCLUDE();
                if (data != null)
                {
                    int i = 2;
                    command.properties1 = data.Length > i ? (Tproperties1)data[i++] : Tproperties1.Empty;
                    command.properties2 = data.Length > i ? (Tproperties2)data[i++] : Tproperties2.Empty;
                    command.reserved = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    // Tests bit 1 only, so properties2 values 0x02 and 0x03 both add the
                    // basicDeviceClass byte.
                    if (command.properties2.controller > 0)
                    {
                        command.basicDeviceClass = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    }
                    command.genericDeviceClass = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    command.specificDeviceClass = data.Length > i ? (ByteValue)data[i++] : ByteValue.Empty;
                    command.commandClasses = new System.Collections.Generic.List<byte>();
                    while (data.Length > i)
                    {
                        if (data.Length > i)
                        {
                            command.commandClasses.Add(data[i++]);
                        }
                    }
                }
                return command;
            }

            /// <summary>
            /// Writes fields in parse order, so output from here parses back with the same split as
            /// long as the controller bit is unchanged.
            /// </summary>
            public static implicit operator byte[](SMART_START_INCLUDE command)
            {
                System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>();
                data.Add(ZWAVE_CMD_CLASS_LR.ID);
                data.Add(ID);
                if (command.properties1.HasValue)
                {
                    data.Add((byte)command.properties1);
                }
                if (command.properties2.HasValue)
                {
                    data.Add((byte)command.properties2);
                }
                if (command.reserved.HasValue)
                {
                    data.Add((byte)command.reserved);
                }
                // The same condition as in the parser, so the byte written here is the byte a
                // parser reads as basicDeviceClass.
                if (command.properties2.controller > 0 && command.basicDeviceClass.HasValue)
                {
                    data.Add((byte)command.basicDeviceClass);
                }
                if (command.genericDeviceClass.HasValue)
                {
                    data.Add((byte)command.genericDeviceClass);
                }
                if (command.specificDeviceClass.HasValue)
                {
                    data.Add((byte)command.specificDeviceClass);
                }
                if (command.commandClasses != null)
                {
                    foreach (byte commandClasses in command.commandClasses)
                    {
                        data.Add(commandClasses);
                    }
                }
                return data.ToArray();
            }

            /// <summary>
            /// Bits 0-2 protocolVersion, bits 3-5 maxBaudRate, bit 6 routing and bit 7 listening.
            /// The byte 0x4B reads as 3, 1, 1 and 0.
            /// </summary>
            public struct Tproperties1
            {
                byte _value;
                public bool HasValue { get; private set; }
                public static Tproperties1 Empty { get { return new Tproperties1 { _value = 0, HasValue = false }; } }
                public byte protocolVersion
                {
                    get { return (byte)(_value & 0x07); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x07)); _value += (byte)((value << (0)) & 0x07); }
                }
                public byte maxBaudRate
                {
                    get { return (byte)((_value >> 3) & 0x07); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x38)); _value += (byte)((value << (3)) & 0x38); }
                }
                public byte routing
                {
                    get { return (byte)((_value >> 6) & 0x01); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x40)); _value += (byte)((value << (6)) & 0x40); }
                }
                public byte listening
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
            /// Eight one-bit flags from security at bit 0 to optionalFunctionality at bit 7. The
            /// parser reads only controller to decide the layout.
            /// </summary>
            public struct Tproperties2
            {
                byte _value;
                public bool HasValue { get; private set; }
                public static Tproperties2 Empty { get { return new Tproperties2 { _value = 0, HasValue = false }; } }
                public byte security
                {
                    get { return (byte)((_value >> 0) & 0x01); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x01)); _value += (byte)((value << (0)) & 0x01); }
                }
                public byte controller
                {
                    get { return (byte)((_value >> 1) & 0x01); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x02)); _value += (byte)((value << (1)) & 0x02); }
                }
                public byte specificDevice
                {
                    get { return (byte)((_value >> 2) & 0x01); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x04)); _value += (byte)((value << (2)) & 0x04); }
                }
                public byte routingSlave
                {
                    get { return (byte)((_value >> 3) & 0x01); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x08)); _value += (byte)((value << (3)) & 0x08); }
                }
                public byte beamCapability
                {
                    get { return (byte)((_value >> 4) & 0x01); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x10)); _value += (byte)((value << (4)) & 0x10); }
                }
                public byte sensor250ms
                {
                    get { return (byte)((_value >> 5) & 0x01); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x20)); _value += (byte)((value << (5)) & 0x20); }
                }
                public byte sensor1000ms
                {
                    get { return (byte)((_value >> 6) & 0x01); }
                    set { HasValue = true; _value &= unchecked((byte)(~0x40)); _value += (byte)((value << (6)) & 0x40); }
                }
                public byte optionalFunctionality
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
}
