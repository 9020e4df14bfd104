/*
 * Checks the byte layout of the Connect IQ serializer and one round trip through its deserializer.
 * When a value holds text, the output is a string table block followed by a data block. Without
 * text, the data block comes alone. Each block opens with a sentinel and a four-byte length.
 */
using System.Collections.Generic;
using System.IO;
using Dorleren.Connect.IQ.Serialization;
using Xunit;

namespace Tests.ConnectIq
{
    public class SerializerTests
    {
        /// <summary>
        /// Reads four bytes as a big-endian unsigned integer. BinaryReader.ReadUInt32 would read
        /// them little-endian.
        /// </summary>
        private static uint ReadUInt(BinaryReader reader)
        {
            var bytes = reader.ReadBytes(4);
            return (uint) (bytes[0] << 24 | bytes[1] << 16 | bytes[2] << 8 | bytes[3]);
        }

        [Fact]
        public void Serialize_WritesStringTableOnceThenBigEndianDataBlock()
        {
            var data = Serializer.Serialize(new List<object> { "ab", 7, "ab" });

            var reader = new BinaryReader(new MemoryStream(data));
            Assert.Equal(Serializer.StringBlockSentinal, ReadUInt(reader));
            Assert.Equal(5u, ReadUInt(reader));
            // The repeated "ab" is stored once: a two-byte length of 3 (two characters plus the
            // closing zero), the two bytes, then the zero, so 2 + 3 = 5 bytes.
            Assert.Equal(new byte[] { 0, 3, (byte) 'a', (byte) 'b', 0 }, reader.ReadBytes(5));
            Assert.Equal(Serializer.DataBlockSentinal, ReadUInt(reader));
            Assert.Equal(20u, ReadUInt(reader));
            // Each entry is a type byte plus four big-endian bytes. The array holds its count 3,
            // both strings point at table offset 0, and the int holds 7. That makes 4 entries × 5
            // bytes = 20.
            Assert.Equal(new byte[] { Serializer.TypeArray, 0, 0, 0, 3, Serializer.TypeString, 0, 0, 0, 0, Serializer.TypeInt, 0, 0, 0, 7, Serializer.TypeString, 0, 0, 0, 0 },
                reader.ReadBytes(20));
        }

        [Fact]
        public void Serialize_WithoutText_OmitsStringTable_AndRefusesOtherTypes()
        {
            var data = Serializer.Serialize(true);
            // With no string the table is left out. A bool takes a type byte and a value byte, so
            // the data block's length is 2.
            Assert.Equal(new byte[] { 0xDA, 0x7A, 0xDA, 0x7A, 0, 0, 0, 2, Serializer.TypeBool, 1 }, data);

            Assert.Throws<ParseException>(() => Serializer.Serialize((byte) 1));
        }

        [Fact]
        public void Serialize_NullValueInAMap_ReadsBackAsNull()
        {
            var values = Deserializer.Deserialize(Serializer.Serialize(new Dictionary<object, object> { ["unit"] = null, ["count"] = 2 }));

            var read = Assert.IsAssignableFrom<IDictionary<object, object>>(Assert.Single(values));
            Assert.Null(read["unit"]);
            Assert.Equal(2, read["count"]);
        }
    }
}
