/*
 * Byte orders for the writers; Serializer uses BigEndian throughout.
 */
namespace MiscUtil.Conversion
{
    internal enum Endianness
    {
        LittleEndian,
        BigEndian
    }
}
