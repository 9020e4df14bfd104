using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Dynastream.Fit
{
    /// <summary>One field of a definition record: its number, size in bytes and base type.</summary>
    public class FieldDefinition
    {
        public FieldDefinition(byte num, byte size, byte type)
        {
            Num = num;
            Size = size;
            Type = type;
        }

        public byte Num { get; }
        public byte Size { get; }
        public byte Type { get; }
    }

    /// <summary>One developer field of a definition record: its number, size and developer data index.</summary>
    public class DeveloperFieldDefinition
    {
        public DeveloperFieldDefinition(byte num, byte size, byte developerDataIndex)
        {
            Num = num;
            Size = size;
            DeveloperDataIndex = developerDataIndex;
        }

        public byte Num { get; }
        public byte Size { get; }
        public byte DeveloperDataIndex { get; }
    }

    /// <summary>
    /// The layout of the data records written under one local message number, as a definition
    /// record gives it.
    /// </summary>
    public class MesgDefinition
    {
        public byte LocalMesgNum { get; }
        public ushort GlobalMesgNum { get; }
        public bool IsBigEndian { get; }
        public List<FieldDefinition> Fields { get; } = new List<FieldDefinition>();
        public List<DeveloperFieldDefinition> DeveloperFields { get; } = new List<DeveloperFieldDefinition>();

        /// <summary>The definition that writes a message as it stands.</summary>
        public MesgDefinition(Mesg mesg)
        {
            LocalMesgNum = mesg.LocalNum;
            GlobalMesgNum = mesg.Num;
            foreach (var field in mesg.FieldsList)
            {
                Fields.Add(new FieldDefinition(field.Num, (byte)field.GetSize(), field.Type));
            }
            foreach (var field in mesg.DeveloperFields)
            {
                DeveloperFields.Add(new DeveloperFieldDefinition(field.Num, (byte)field.GetSize(), field.DeveloperDataIndex));
            }
        }

        /// <summary>Reads the body of a definition record whose header byte is given.</summary>
        internal MesgDefinition(BinaryReader reader, byte header)
        {
            LocalMesgNum = (byte)(header & Fit.LocalMesgNumMask);
            reader.ReadByte();
            IsBigEndian = reader.ReadByte() == 1;
            var num = reader.ReadBytes(2);
            GlobalMesgNum = IsBigEndian ? (ushort)(num[0] << 8 | num[1]) : (ushort)(num[1] << 8 | num[0]);
            int count = reader.ReadByte();
            for (int i = 0; i < count; i++)
            {
                Fields.Add(new FieldDefinition(reader.ReadByte(), reader.ReadByte(), reader.ReadByte()));
            }
            if ((header & Fit.DevDataMask) != 0)
            {
                count = reader.ReadByte();
                for (int i = 0; i < count; i++)
                {
                    DeveloperFields.Add(new DeveloperFieldDefinition(reader.ReadByte(), reader.ReadByte(), reader.ReadByte()));
                }
            }
        }

        /// <summary>True when a message's fields fit this definition as they stand.</summary>
        public bool Supports(Mesg mesg)
        {
            return mesg.Num == GlobalMesgNum && mesg.LocalNum == LocalMesgNum
                && mesg.FieldsList.All(f => Fields.Any(d => d.Num == f.Num && d.Type == f.Type && d.Size >= f.GetSize()))
                && mesg.DeveloperFields.All(f => DeveloperFields.Any(d => d.Num == f.Num && d.DeveloperDataIndex == f.DeveloperDataIndex && d.Size >= f.GetSize()));
        }

        /// <summary>Writes the definition record, little endian.</summary>
        internal void Write(BinaryWriter writer)
        {
            writer.Write((byte)(Fit.MesgDefinitionMask | (DeveloperFields.Count > 0 ? Fit.DevDataMask : 0) | LocalMesgNum));
            writer.Write((byte)0);
            writer.Write((byte)0);
            writer.Write(GlobalMesgNum);
            writer.Write((byte)Fields.Count);
            foreach (var field in Fields)
            {
                writer.Write(new[] { field.Num, field.Size, field.Type });
            }
            if (DeveloperFields.Count > 0)
            {
                writer.Write((byte)DeveloperFields.Count);
                foreach (var field in DeveloperFields)
                {
                    writer.Write(new[] { field.Num, field.Size, field.DeveloperDataIndex });
                }
            }
        }
    }
}
