using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Constants of the FIT file format: record header bits, the base type codes with their
    /// sizes and invalid values, and the subfield index markers that the message classes pass.
    /// </summary>
    public static class Fit
    {
        public const ushort SubfieldIndexMainField = 0xFFFF;
        public const ushort SubfieldIndexActiveSubfield = 0xFFFE;
        public const byte FieldNumInvalid = 255;
        public const byte FieldNumTimeStamp = 253;

        public const byte CompressedHeaderMask = 0x80;
        public const byte CompressedLocalMesgNumMask = 0x60;
        public const byte CompressedTimeMask = 0x1F;
        public const byte MesgDefinitionMask = 0x40;
        public const byte DevDataMask = 0x20;
        public const byte LocalMesgNumMask = 0x0F;
        public const byte BaseTypeNumMask = 0x1F;
        public const ushort ProfileVersion = 2100;
        public const byte HeaderWithCRCSize = 14;
        public const byte HeaderWithoutCRCSize = 12;
        public const byte MaxLocalMesgs = 16;

        public const byte Enum = 0x00, Sint8 = 0x01, Uint8 = 0x02, Sint16 = 0x83, Uint16 = 0x84, Sint32 = 0x85,
            Uint32 = 0x86, String = 0x07, Float32 = 0x88, Float64 = 0x89, Uint8z = 0x0A, Uint16z = 0x8B,
            Uint32z = 0x8C, Byte = 0x0D, Sint64 = 0x8E, Uint64 = 0x8F, Uint64z = 0x90;

        /// <summary>Size, invalid value and CLR type of one base type.</summary>
        public class BaseType
        {
            public byte Num { get; }
            public int Size { get; }
            public object InvalidValue { get; }
            public Type ValueType { get; }
            public bool IsSigned { get; }
            public bool IsInteger => ValueType != typeof(float) && ValueType != typeof(double) && ValueType != typeof(byte[]);

            internal BaseType(byte num, int size, object invalid, Type valueType, bool signed)
            {
                Num = num;
                Size = size;
                InvalidValue = invalid;
                ValueType = valueType;
                IsSigned = signed;
            }
        }

        private static readonly BaseType[] BaseTypes =
        {
            new BaseType(Enum, 1, (byte)0xFF, typeof(byte), false),
            new BaseType(Sint8, 1, (sbyte)0x7F, typeof(sbyte), true),
            new BaseType(Uint8, 1, (byte)0xFF, typeof(byte), false),
            new BaseType(Sint16, 2, (short)0x7FFF, typeof(short), true),
            new BaseType(Uint16, 2, (ushort)0xFFFF, typeof(ushort), false),
            new BaseType(Sint32, 4, 0x7FFFFFFF, typeof(int), true),
            new BaseType(Uint32, 4, 0xFFFFFFFFu, typeof(uint), false),
            new BaseType(String, 1, (byte)0x00, typeof(byte[]), false),
            new BaseType(Float32, 4, BitConverter.ToSingle(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF }, 0), typeof(float), true),
            new BaseType(Float64, 8, BitConverter.ToDouble(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF }, 0), typeof(double), true),
            new BaseType(Uint8z, 1, (byte)0x00, typeof(byte), false),
            new BaseType(Uint16z, 2, (ushort)0x0000, typeof(ushort), false),
            new BaseType(Uint32z, 4, 0u, typeof(uint), false),
            new BaseType(Byte, 1, (byte)0xFF, typeof(byte), false),
            new BaseType(Sint64, 8, 0x7FFFFFFFFFFFFFFFL, typeof(long), true),
            new BaseType(Uint64, 8, 0xFFFFFFFFFFFFFFFFUL, typeof(ulong), false),
            new BaseType(Uint64z, 8, 0UL, typeof(ulong), false),
        };

        /// <summary>
        /// The base type of a code as written in a definition record, told apart by its low five
        /// bits (a writer may leave the endian bit off); an unknown code reads as plain bytes,
        /// which keeps an unknown field's data instead of failing the file.
        /// </summary>
        public static BaseType GetBaseType(byte num)
        {
            foreach (var type in BaseTypes)
            {
                if ((type.Num & BaseTypeNumMask) == (num & BaseTypeNumMask))
                {
                    return type;
                }
            }
            return BaseTypes[13];
        }
    }

    /// <summary>Thrown when a FIT stream is not FIT, is cut short or fails its CRC.</summary>
    public class FitException : Exception
    {
        public FitException(string message) : base(message)
        {
        }

        public FitException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>Protocol versions the encoder can write; the major version sits in the upper nibble.</summary>
    public enum ProtocolVersion : byte
    {
        V10 = 0x10,
        V20 = 0x20,
    }
}
