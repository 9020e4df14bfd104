using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Dynastream.Fit
{
    /// <summary>
    /// The values of one field of a message, kept raw in the CLR type of the field's base type
    /// (a string is one byte[] value ending in its 0 terminator). Scale and offset are applied
    /// when a value is read or set: value = raw / scale - offset.
    /// </summary>
    public abstract class FieldBase
    {
        protected readonly List<object> values = new List<object>();

        public abstract string Name { get; }
        public abstract byte Type { get; }
        public abstract double Scale { get; }
        public abstract double Offset { get; }
        public abstract string Units { get; }

        /// <summary>The profile's enum type of the values, which are kept as that enum so they unbox as it.</summary>
        protected virtual System.Type EnumType => null;

        public int GetNumValues()
        {
            return values.Count;
        }

        public object GetRawValue(int index)
        {
            return index >= 0 && index < values.Count ? values[index] : null;
        }

        /// <summary>Sets a raw value; indexes past the end are filled with the type's invalid value.</summary>
        public void SetRawValue(int index, object value)
        {
            var baseType = Fit.GetBaseType(Type);
            while (values.Count <= index)
            {
                values.Add(baseType.InvalidValue);
            }
            value = ToBaseValue(value, baseType);
            values[index] = EnumType != null && !(value is byte[]) ? Enum.ToObject(EnumType, value) : value;
        }

        public object GetValue(int index, double scale, double offset)
        {
            var raw = GetRawValue(index);
            if (raw == null || raw is byte[] || (scale == 1.0 && offset == 0.0))
            {
                return raw;
            }
            return Convert.ToDouble(raw) / scale - offset;
        }

        /// <summary>Sets a value given in the field's units; null removes the value at that index.</summary>
        public void SetValue(int index, object value, double scale, double offset)
        {
            if (value == null)
            {
                if (index < values.Count)
                {
                    values.RemoveAt(index);
                }
                return;
            }
            if (!(value is byte[]) && (scale != 1.0 || offset != 0.0))
            {
                value = (Convert.ToDouble(value) + offset) * scale;
                value = Fit.GetBaseType(Type).IsInteger ? Math.Round((double)value) : value;
            }
            SetRawValue(index, value);
        }

        private static object ToBaseValue(object value, Fit.BaseType baseType)
        {
            if (value is byte[] || baseType.ValueType == typeof(byte[]))
            {
                return value is byte[] bytes ? bytes : System.Text.Encoding.UTF8.GetBytes(Convert.ToString(value) + "\0");
            }
            if (value is Enum)
            {
                value = Convert.ToInt64(value);
            }
            return Convert.ChangeType(value, baseType.ValueType);
        }

        /// <summary>Bytes the values take in a data record.</summary>
        internal int GetSize()
        {
            var baseType = Fit.GetBaseType(Type);
            return baseType.ValueType == typeof(byte[])
                ? values.Sum(v => ((byte[])v).Length)
                : values.Count * baseType.Size;
        }

        /// <summary>Reads the values of a field from its bytes in a data record.</summary>
        internal void Read(byte[] data, bool bigEndian)
        {
            values.Clear();
            var baseType = Fit.GetBaseType(Type);
            if (baseType.ValueType == typeof(byte[]))
            {
                // One string: the bytes up to and with the first terminator, which the accessors strip.
                int end = Array.IndexOf(data, (byte)0);
                var text = new byte[end < 0 ? data.Length + 1 : end + 1];
                Array.Copy(data, text, end < 0 ? data.Length : end);
                values.Add(text);
                return;
            }
            for (int i = 0; i + baseType.Size <= data.Length; i += baseType.Size)
            {
                var bytes = new byte[baseType.Size];
                Array.Copy(data, i, bytes, 0, bytes.Length);
                if (bigEndian == BitConverter.IsLittleEndian)
                {
                    Array.Reverse(bytes);
                }
                values.Add(FromBytes(bytes, baseType.ValueType));
            }
        }

        private static object FromBytes(byte[] b, System.Type type)
        {
            if (type == typeof(sbyte)) return (sbyte)b[0];
            if (type == typeof(byte)) return b[0];
            if (type == typeof(short)) return BitConverter.ToInt16(b, 0);
            if (type == typeof(ushort)) return BitConverter.ToUInt16(b, 0);
            if (type == typeof(int)) return BitConverter.ToInt32(b, 0);
            if (type == typeof(uint)) return BitConverter.ToUInt32(b, 0);
            if (type == typeof(float)) return BitConverter.ToSingle(b, 0);
            if (type == typeof(double)) return BitConverter.ToDouble(b, 0);
            if (type == typeof(long)) return BitConverter.ToInt64(b, 0);
            return BitConverter.ToUInt64(b, 0);
        }

        /// <summary>Writes the values little endian, filled up to size with invalid values.</summary>
        internal void Write(BinaryWriter writer, int size)
        {
            var baseType = Fit.GetBaseType(Type);
            var start = writer.BaseStream.Position;
            foreach (var value in values)
            {
                WriteValue(writer, value);
            }
            while (baseType.ValueType != typeof(byte[]) && writer.BaseStream.Position - start + baseType.Size <= size)
            {
                WriteValue(writer, baseType.InvalidValue);
            }
            while (writer.BaseStream.Position - start < size)
            {
                writer.Write((byte)0);
            }
        }

        private static void WriteValue(BinaryWriter writer, object value)
        {
            switch (value)
            {
                case byte[] v: writer.Write(v); break;
                case Enum v: writer.Write(Convert.ToByte(v)); break;
                case sbyte v: writer.Write(v); break;
                case byte v: writer.Write(v); break;
                case short v: writer.Write(v); break;
                case ushort v: writer.Write(v); break;
                case int v: writer.Write(v); break;
                case uint v: writer.Write(v); break;
                case float v: writer.Write(v); break;
                case double v: writer.Write(v); break;
                case long v: writer.Write(v); break;
                case ulong v: writer.Write(v); break;
            }
        }
    }

    /// <summary>A field of a profile message, with its subfields and the components it unpacks into.</summary>
    public class Field : FieldBase
    {
        private readonly string name;
        private readonly byte num;
        private readonly byte type;
        private readonly double scale;
        private readonly double offset;
        private readonly string units;

        public List<Subfield> subfields = new List<Subfield>();
        public List<FieldComponent> components = new List<FieldComponent>();
        private readonly System.Type enumType;
        private static readonly Dictionary<Profile.Type, System.Type> EnumTypes = new Dictionary<Profile.Type, System.Type>();

        public Field(string name, byte num, byte type, double scale, double offset, string units, bool accumulated, Profile.Type profileType)
        {
            this.name = name;
            this.num = num;
            this.type = type;
            this.scale = scale;
            this.offset = offset;
            this.units = units;
            IsAccumulated = accumulated;
            ProfileType = profileType;
            lock (EnumTypes)
            {
                if (!EnumTypes.TryGetValue(profileType, out enumType))
                {
                    enumType = typeof(Field).Assembly.GetType("Dynastream.Fit." + profileType);
                    EnumTypes[profileType] = enumType = enumType != null && enumType.IsEnum ? enumType : null;
                }
            }
        }

        /// <summary>A field that the profile does not know, as a definition record gives it.</summary>
        public Field(byte num, byte type) : this("unknown", num, type, 1, 0, "", false, Profile.Type.Byte)
        {
        }

        /// <summary>Copies the field and its values; subfields and components are shared.</summary>
        public Field(Field other) : this(other.name, other.num, other.type, other.scale, other.offset, other.units, other.IsAccumulated, other.ProfileType)
        {
            subfields = other.subfields;
            components = other.components;
            values.AddRange(other.values);
        }

        public override string Name => name;
        public byte Num => num;
        public override byte Type => type;
        public override double Scale => scale;
        public override double Offset => offset;
        public override string Units => units;
        protected override System.Type EnumType => enumType;
        public bool IsAccumulated { get; }
        public Profile.Type ProfileType { get; }

        /// <summary>The subfield that the message's other fields select, or null for the main field.</summary>
        public Subfield GetActiveSubfield(Mesg mesg)
        {
            return subfields.FirstOrDefault(s => s.CanMesgSupport(mesg));
        }
    }

    /// <summary>An alternate reading of a field, chosen by the value of another field of the message.</summary>
    public class Subfield
    {
        private readonly List<KeyValuePair<byte, long>> maps = new List<KeyValuePair<byte, long>>();

        public Subfield(string name, byte type, double scale, double offset, string units)
        {
            Name = name;
            Type = type;
            Scale = scale;
            Offset = offset;
            Units = units;
        }

        public string Name { get; }
        public byte Type { get; }
        public double Scale { get; }
        public double Offset { get; }
        public string Units { get; }
        public List<FieldComponent> Components { get; } = new List<FieldComponent>();

        public void AddMap(byte refFieldNum, object refFieldValue)
        {
            maps.Add(new KeyValuePair<byte, long>(refFieldNum, Convert.ToInt64(refFieldValue)));
        }

        public void AddComponent(FieldComponent component)
        {
            Components.Add(component);
        }

        /// <summary>True when any reference field of the message holds the value one map names.</summary>
        public bool CanMesgSupport(Mesg mesg)
        {
            foreach (var map in maps)
            {
                var value = mesg.GetField(map.Key)?.GetRawValue(0);
                if (value != null && !(value is byte[]) && Convert.ToInt64(value) == map.Value)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// A run of bits in a field's raw value that stands for another field of the message, with
    /// its own scale and offset (no component of this profile accumulates).
    /// </summary>
    public class FieldComponent
    {
        public FieldComponent(byte fieldNum, bool accumulate, int bits, double scale, double offset)
        {
            FieldNum = fieldNum;
            Accumulate = accumulate;
            Bits = bits;
            Scale = scale;
            Offset = offset;
        }

        public byte FieldNum { get; }
        public bool Accumulate { get; }
        public int Bits { get; }
        public double Scale { get; }
        public double Offset { get; }
    }

    /// <summary>
    /// A field that a developer data id and a field description add to a message; without its
    /// description its bytes are kept as a byte array.
    /// </summary>
    public class DeveloperField : FieldBase
    {
        private readonly string name;
        private readonly byte type;
        private readonly double scale;
        private readonly double offset;
        private readonly string units;

        public DeveloperField(byte developerDataIndex, byte num, byte type, string name, double scale, double offset, string units)
        {
            DeveloperDataIndex = developerDataIndex;
            Num = num;
            this.type = type;
            this.name = name;
            this.scale = scale == 0 ? 1 : scale;
            this.offset = offset;
            this.units = units;
        }

        public byte DeveloperDataIndex { get; }
        public byte Num { get; }
        public override string Name => name;
        public override byte Type => type;
        public override double Scale => scale;
        public override double Offset => offset;
        public override string Units => units;

        public object GetValue(int index)
        {
            return GetValue(index, scale, offset);
        }

        public void SetValue(int index, object value)
        {
            SetValue(index, value, scale, offset);
        }
    }
}
