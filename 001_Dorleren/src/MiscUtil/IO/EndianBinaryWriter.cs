using System;
using System.IO;
using MiscUtil.Conversion;

namespace MiscUtil.IO
{
    /// <summary>
    /// Writes values to a stream in the given byte order.
    /// </summary>
    internal sealed class EndianBinaryWriter : IDisposable
    {
        private readonly EndianBitConverter m_converter;

        public EndianBinaryWriter(Endianness endianness, Stream stream)
        {
            m_converter = new EndianBitConverter(endianness);
            BaseStream = stream;
        }

        public Stream BaseStream { get; }

        public void Write(byte value) => BaseStream.WriteByte(value);
        public void Write(byte[] value) => BaseStream.Write(value, 0, value.Length);
        public void Write(short value) => Write(m_converter.GetBytes(value));
        public void Write(int value) => Write(m_converter.GetBytes(value));
        public void Write(uint value) => Write(m_converter.GetBytes(value));
        public void Write(long value) => Write(m_converter.GetBytes(value));
        public void Write(float value) => Write(m_converter.GetBytes(value));
        public void Write(double value) => Write(m_converter.GetBytes(value));

        public void Dispose() => BaseStream.Dispose();
    }
}
