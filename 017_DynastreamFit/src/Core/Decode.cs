/*
 * Reads FIT data from a seekable stream into messages, raising one event for each definition
 * record and one for each data message. Read and CheckIntegrity walk a chain of files laid end to
 * end, each a header, its data and a two-byte CRC. They validate each file before ReadRecords
 * parses its data bytes. ReadRecords, ReadDataMesg and the expansion helpers share the local
 * definition table, the developer field descriptions and the last full timestamp. These are reset
 * for every file in the chain, so nothing carries from one file to the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Dynastream.Fit
{
    /// <summary>
    /// Reads FIT files: checks the file header and CRC, then reads the definition and data
    /// records (with compressed timestamps, components and developer fields) and raises an event
    /// for each. Every call starts from the beginning of the stream, which must be seekable, and
    /// a chain of FIT files in one stream is read file after file.
    /// </summary>
    public class Decode
    {
        /// <summary>
        /// Raised once per data message, after its fields are converted, compressed time is applied
        /// and components are expanded.
        /// </summary>
        public event MesgEventHandler MesgEvent;
        public event MesgDefinitionEventHandler MesgDefinitionEvent;

        /// <summary>
        /// Indexed by the local message number of a record header; a new definition for a number
        /// replaces the old one for the data records that follow.
        /// </summary>
        private readonly MesgDefinition[] localMesgDefinitions = new MesgDefinition[Fit.MaxLocalMesgs];
        /// <summary>
        /// Keyed by developer data index shifted left eight bits, OR the field number: index 1,
        /// field 3 gives key 259.
        /// </summary>
        private readonly Dictionary<int, DeveloperField> developerFieldDescriptions = new Dictionary<int, DeveloperField>();
        /// <summary>
        /// The last full timestamp seen; compressed-timestamp headers count forward from it.
        /// </summary>
        private uint lastTimeStamp;

        /// <summary>True when the stream starts with a FIT file header.</summary>
        public bool IsFIT(Stream fitStream)
        {
            // Only the header is checked, not the CRC, although the whole stream is copied.
            return ReadHeader(ReadAll(fitStream), 0, out _, out _);
        }

        /// <summary>True when every FIT file in the stream has a good header, its full length and a matching CRC.</summary>
        public bool CheckIntegrity(Stream fitStream)
        {
            var file = ReadAll(fitStream);
            int at = 0;
            do
            {
                // The CRC spans the header and the data, so the length passed is their sum.
                if (!ReadHeader(file, at, out int headerSize, out uint dataSize) || !CrcMatches(file, at, headerSize + (long)dataSize))
                {
                    return false;
                }
                // Each file takes its header, its data and two CRC bytes: a 14-byte header with
                // 100 data bytes puts the next file at byte 116.
                at += headerSize + (int)dataSize + 2;
            }
            while (at < file.Length);
            return true;
        }

        /// <summary>Reads every record of the stream, raising MesgDefinitionEvent and MesgEvent; a bad file throws FitException.</summary>
        public bool Read(Stream fitStream)
        {
            var file = ReadAll(fitStream);
            int at = 0;
            do
            {
                if (!ReadHeader(file, at, out int headerSize, out uint dataSize))
                {
                    throw new FitException("FIT decode error: not a FIT file header at byte " + at);
                }
                if (!CrcMatches(file, at, headerSize + (long)dataSize))
                {
                    throw new FitException("FIT decode error: file CRC does not match or the file is cut short");
                }
                // The reader sees only this file's data bytes, so the trailing CRC and any
                // following file are never parsed as records.
                ReadRecords(new BinaryReader(new MemoryStream(file, at + headerSize, (int)dataSize)));
                at += headerSize + (int)dataSize + 2;
            }
            while (at < file.Length);
            return true;
        }

        /// <summary>
        /// Setting Position requires a seekable stream; it is rewound again after the copy so the
        /// caller can read it once more.
        /// </summary>
        private static byte[] ReadAll(Stream stream)
        {
            stream.Position = 0;
            var copy = new MemoryStream();
            stream.CopyTo(copy);
            stream.Position = 0;
            return copy.ToArray();
        }

        private static bool ReadHeader(byte[] file, int at, out int headerSize, out uint dataSize)
        {
            // A start past the end gives size 0, which the check below rejects.
            headerSize = at < file.Length ? file[at] : 0;
            dataSize = 0;
            if ((headerSize != Fit.HeaderWithCRCSize && headerSize != Fit.HeaderWithoutCRCSize) || file.Length < at + headerSize
                || Encoding.ASCII.GetString(file, at + 8, 4) != ".FIT")
            {
                return false;
            }
            // Bytes 4 to 7 hold the length of the records, excluding header and CRC.
            dataSize = BitConverter.ToUInt32(file, at + 4);
            // A header CRC of 0 means the writer did not compute one.
            ushort headerCrc = headerSize == Fit.HeaderWithCRCSize ? BitConverter.ToUInt16(file, at + 12) : (ushort)0;
            // A 12-byte header has no CRC, so it is treated as 0 and passes.
            return headerCrc == 0 || headerCrc == CRC.Get16(file.Skip(at).Take(12).ToArray(), 12);
        }

        /// <summary>The CRC over a file and its two CRC bytes comes to 0.</summary>
        private static bool CrcMatches(byte[] file, int at, long length)
        {
            // A file shorter than its header claims fails here instead of reading past the array.
            if (at + length + 2 > file.Length)
            {
                return false;
            }
            ushort crc = 0;
            // The loop runs two bytes past the data so the stored CRC is folded in too.
            for (long i = at; i < at + length + 2; i++)
            {
                crc = CRC.Get16(crc, file[i]);
            }
            return crc == 0;
        }

        private void ReadRecords(BinaryReader reader)
        {
            // State is reset per file so definitions, developer descriptions and time from an
            // earlier chained file do not leak into this one.
            Array.Clear(localMesgDefinitions, 0, localMesgDefinitions.Length);
            developerFieldDescriptions.Clear();
            lastTimeStamp = 0;
            try
            {
                while (reader.BaseStream.Position < reader.BaseStream.Length)
                {
                    byte header = reader.ReadByte();
                    if ((header & Fit.CompressedHeaderMask) != 0)
                    {
                        // Only the low five bits of the time are written: they roll the last full
                        // timestamp forward, by a wrap of 32 s when they are below its own.
                        lastTimeStamp += (uint)(((header & Fit.CompressedTimeMask) - (lastTimeStamp & Fit.CompressedTimeMask)) & Fit.CompressedTimeMask);
                        // Bits 5 and 6 give the local number, so compressed records reach only
                        // local messages 0 to 3. Example: a last timestamp of 1000 has low bits 8;
                        // time bits 3 give (3 - 8) & 31 = 27, so 1027.
                        ReadDataMesg(reader, (byte)((header & Fit.CompressedLocalMesgNumMask) >> 5), lastTimeStamp);
                    }
                    else if ((header & Fit.MesgDefinitionMask) != 0)
                    {
                        // The definition reads its own bytes from the reader, leaving it at the
                        // next record header.
                        var definition = new MesgDefinition(reader, header);
                        localMesgDefinitions[definition.LocalMesgNum] = definition;
                        MesgDefinitionEvent?.Invoke(this, new MesgDefinitionEventArgs(definition));
                    }
                    else
                    {
                        // A normal data header carries the local number in its low four bits and
                        // no time.
                        ReadDataMesg(reader, (byte)(header & Fit.LocalMesgNumMask), null);
                    }
                }
            }
            catch (EndOfStreamException e)
            {
                // Both the reader's own end-of-stream errors and the short reads ReadDataMesg
                // detects end here as a FitException.
                throw new FitException("FIT decode error: a record runs past the end of the data", e);
            }
        }

        private void ReadDataMesg(BinaryReader reader, byte localNum, uint? compressedTimeStamp)
        {
            // A data record for a local number with no definition in this file throws.
            var definition = localMesgDefinitions[localNum]
                ?? throw new FitException("FIT decode error: data record for local message " + localNum + " before its definition");
            var profileMesg = Profile.GetMesg(definition.GlobalMesgNum);
            var mesg = new Mesg(profileMesg.Name, definition.GlobalMesgNum) { LocalNum = localNum };

            foreach (var fieldDefinition in definition.Fields)
            {
                var data = reader.ReadBytes(fieldDefinition.Size);
                // ReadBytes returns fewer bytes at the end instead of throwing, so a short read is
                // turned into the exception that ReadRecords converts.
                if (data.Length < fieldDefinition.Size)
                {
                    throw new EndOfStreamException();
                }
                var field = new Field(fieldDefinition.Num, fieldDefinition.Type);
                field.Read(data, definition.IsBigEndian);
                // The field is read with the type the file declared, then moved onto the profile's
                // field.
                mesg.SetField(ToProfileField(field, profileMesg.GetField(fieldDefinition.Num)));
            }
            foreach (var fieldDefinition in definition.DeveloperFields)
            {
                var data = reader.ReadBytes(fieldDefinition.Size);
                if (data.Length < fieldDefinition.Size)
                {
                    throw new EndOfStreamException();
                }
                // Without a description the bytes are kept as byte values named unknown with scale
                // 1 and offset 0. With one, a new field is built so values are not added to the
                // stored description.
                developerFieldDescriptions.TryGetValue(fieldDefinition.DeveloperDataIndex << 8 | fieldDefinition.Num, out var description);
                var field = description == null
                    ? new DeveloperField(fieldDefinition.DeveloperDataIndex, fieldDefinition.Num, Fit.Byte, "unknown", 1, 0, "")
                    : new DeveloperField(description.DeveloperDataIndex, description.Num, description.Type, description.Name, description.Scale, description.Offset, description.Units);
                field.Read(data, definition.IsBigEndian);
                mesg.DeveloperFields.Add(field);
            }

            // A compressed time overrides any timestamp field the record wrote; a full timestamp
            // becomes the base for later compressed headers.
            var timeStamp = mesg.GetField(Fit.FieldNumTimeStamp);
            if (compressedTimeStamp.HasValue)
            {
                // The profile's timestamp field is used as the template, and a uint32 seconds
                // field is used when the profile has none.
                timeStamp = timeStamp ?? new Field(profileMesg.GetField(Fit.FieldNumTimeStamp) ?? new Field("Timestamp", Fit.FieldNumTimeStamp, Fit.Uint32, 1, 0, "s", false, Profile.Type.DateTime));
                timeStamp.SetRawValue(0, compressedTimeStamp.Value);
                mesg.SetField(timeStamp);
            }
            else if (timeStamp?.GetRawValue(0) is uint full)
            {
                lastTimeStamp = full;
            }

            // Expansion runs after every field is read, because choosing a subfield looks at the
            // message's other fields.
            ExpandComponents(mesg);
            if (mesg.Num == MesgNum.FieldDescription)
            {
                // The description is stored before the event, so it applies to data records after
                // this one, not to records already read.
                AddDeveloperFieldDescription(mesg);
            }
            MesgEvent?.Invoke(this, new MesgEventArgs(mesg));
        }

        /// <summary>
        /// Gives a field read as the file wrote it the profile's name, scale and type; a value
        /// that does not fit the profile's type keeps the field as the file wrote it.
        /// </summary>
        private static Field ToProfileField(Field read, Field template)
        {
            if (template == null)
            {
                return read;
            }
            // The copy takes the profile's type, so each raw value is converted on SetRawValue,
            // which throws the exceptions caught below.
            var field = new Field(template);
            try
            {
                for (int i = 0; i < read.GetNumValues(); i++)
                {
                    field.SetRawValue(i, read.GetRawValue(i));
                }
                return field;
            }
            catch (Exception e) when (e is OverflowException || e is InvalidCastException || e is FormatException)
            {
                return read;
            }
        }

        /// <summary>
        /// Unpacks the bits of each field with components (those of its active subfield, when one
        /// is selected) into the fields they stand for, unless the file wrote those itself.
        /// </summary>
        private void ExpandComponents(Mesg mesg)
        {
            // Only fields present before expansion count as written; fields created by components
            // do not block later components.
            var written = new HashSet<byte>(mesg.FieldsList.Select(f => f.Num));
            // A copy is iterated because targets are added to FieldsList inside the loop.
            foreach (var field in mesg.FieldsList.ToList())
            {
                var components = field.GetActiveSubfield(mesg)?.Components ?? field.components;
                var baseType = Fit.GetBaseType(field.Type);
                // The first value is converted to the base CLR type because enum-typed values
                // would otherwise never equal the invalid value.
                if (components.Count == 0 || !baseType.IsInteger || field.GetNumValues() == 0
                    || Convert.ChangeType(field.GetRawValue(0), baseType.ValueType).Equals(baseType.InvalidValue))
                {
                    continue;
                }
                var bytes = new List<byte>();
                for (int i = 0; i < field.GetNumValues(); i++)
                {
                    var value = field.GetRawValue(i);
                    ulong raw = baseType.IsSigned ? unchecked((ulong)Convert.ToInt64(value)) : Convert.ToUInt64(value);
                    // Every value is appended as Size bytes taken from BitConverter, so a
                    // multi-value field forms one continuous bit string.
                    bytes.AddRange(BitConverter.GetBytes(raw).Take(baseType.Size));
                }
                // The bit cursor runs across all components in order, least significant bit first:
                // a uint16 0x1234 split 4 and 12 bits gives 0x4 and then 0x123.
                int bit = 0;
                foreach (var component in components)
                {
                    // A skipped component does not move the cursor.
                    if (component.Bits == 0 || bit + component.Bits > bytes.Count * 8)
                    {
                        continue;
                    }
                    ulong raw = 0;
                    for (int b = 0; b < component.Bits; b++, bit++)
                    {
                        raw |= (ulong)((bytes[bit / 8] >> (bit % 8)) & 1) << b;
                    }
                    var target = mesg.GetField(component.FieldNum);
                    // The bits are consumed even when the target was written, so later components
                    // still line up.
                    if (written.Contains(component.FieldNum))
                    {
                        continue;
                    }
                    if (target == null)
                    {
                        // A target the profile does not define is dropped.
                        var template = Profile.GetMesg(mesg.Num).GetField(component.FieldNum);
                        if (template == null)
                        {
                            continue;
                        }
                        target = new Field(template);
                        mesg.FieldsList.Add(target);
                    }
                    // The component's scale and offset give the value in units, and SetValue
                    // applies the target's scale and offset to store its raw value. For example,
                    // raw 2600 with scale 5 and offset 500 gives 20. Appending at the end lets
                    // repeated components fill an array.
                    target.SetValue(target.GetNumValues(), raw / component.Scale - component.Offset, target.Scale, target.Offset);
                }
            }
        }

        /// <summary>Keeps what a field description message says of the developer field it describes.</summary>
        private void AddDeveloperFieldDescription(Mesg mesg)
        {
            var developerDataIndex = mesg.GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            var fieldNum = mesg.GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            var baseType = mesg.GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            // Without fields 0, 1 and 2 there is no key or type, so the message is ignored.
            if (developerDataIndex == null || fieldNum == null || baseType == null)
            {
                return;
            }
            var scale = mesg.GetFieldValue(6, 0, Fit.SubfieldIndexMainField);
            var offset = mesg.GetFieldValue(7, 0, Fit.SubfieldIndexMainField);
            // A scale of 0xFF or an offset of 0x7F is read as absent, giving 1 and 0.
            var description = new DeveloperField(Convert.ToByte(developerDataIndex), Convert.ToByte(fieldNum), Convert.ToByte(baseType),
                ReadString(mesg, 3), scale == null || Convert.ToByte(scale) == 0xFF ? 1 : Convert.ToByte(scale),
                offset == null || Convert.ToSByte(offset) == 0x7F ? 0 : Convert.ToSByte(offset), ReadString(mesg, 8));
            // A later description with the same index and number replaces the earlier one.
            developerFieldDescriptions[description.DeveloperDataIndex << 8 | description.Num] = description;
        }

        private static string ReadString(Mesg mesg, byte fieldNum)
        {
            // String fields hold one byte array with its terminator, which is trimmed; any other
            // value gives null.
            return mesg.GetFieldValue(fieldNum, 0, Fit.SubfieldIndexMainField) is byte[] text
                ? Encoding.UTF8.GetString(text).TrimEnd('\0')
                : null;
        }
    }
}
