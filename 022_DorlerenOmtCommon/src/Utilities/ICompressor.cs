/*
 * Compresses text or streams into bytes and restores those bytes as a stream or string.
 */
using System.IO;

namespace Dorleren.Omt.Common.Utilities
{
    public interface ICompressor
    {
        byte[] Compress(string content);

        byte[] Compress(Stream stream);

        Stream DecompressToStream(byte[] compressed);

        string DecompressToString(byte[] compressed);
    }
}
