/*
 * Computes the FIT CRC-16 by folding each byte into the running value as two 4-bit halves, low
 * half first, each through the 16-entry table. The array overload starts from 0.
 */
namespace Dynastream.Fit
{
    /// <summary>The CRC-16 that the FIT format puts after the header and at the end of the file.</summary>
    public static class CRC
    {
        private static readonly ushort[] Table =
        {
            0x0000, 0xCC01, 0xD801, 0x1400, 0xF001, 0x3C00, 0x2800, 0xE401,
            0xA001, 0x6C00, 0x7800, 0xB401, 0x5000, 0x9C01, 0x8801, 0x4400,
        };

        public static ushort Get16(ushort crc, byte data)
        {
            ushort tmp = Table[crc & 0xF];
            crc = (ushort)((crc >> 4) & 0x0FFF);
            crc = (ushort)(crc ^ tmp ^ Table[data & 0xF]);
            tmp = Table[crc & 0xF];
            crc = (ushort)((crc >> 4) & 0x0FFF);
            return (ushort)(crc ^ tmp ^ Table[(data >> 4) & 0xF]);
        }

        /// <summary>
        /// Reads data[0] to data[count - 1]. A count of 0 gives 0, and a count above data.Length
        /// throws IndexOutOfRangeException.
        /// </summary>
        public static ushort Get16(byte[] data, int count)
        {
            ushort crc = 0;
            for (int i = 0; i < count; i++)
            {
                crc = Get16(crc, data[i]);
            }
            return crc;
        }
    }
}
