using System;

namespace MiscUtil.Conversion
{
    /// <summary>
    /// Turns values into their bytes in the byte order it was made for.
    /// </summary>
    internal sealed class EndianBitConverter
    {
        private readonly Endianness m_endianness;

        public EndianBitConverter(Endianness endianness)
        {
            m_endianness = endianness;
        }

        public byte[] GetBytes(short value) => Order(BitConverter.GetBytes(value));
        public byte[] GetBytes(int value) => Order(BitConverter.GetBytes(value));
        public byte[] GetBytes(uint value) => Order(BitConverter.GetBytes(value));
        public byte[] GetBytes(long value) => Order(BitConverter.GetBytes(value));
        public byte[] GetBytes(float value) => Order(BitConverter.GetBytes(value));
        public byte[] GetBytes(double value) => Order(BitConverter.GetBytes(value));

        private byte[] Order(byte[] bytes)
        {
            if (BitConverter.IsLittleEndian != (m_endianness == Endianness.LittleEndian))
            {
                Array.Reverse(bytes);
            }

            return bytes;
        }
    }
}
