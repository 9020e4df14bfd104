/*
 * Holds activation results: plain unlock entries per part number, and embedded unlocks split into
 * offset and byte segments.
 */
namespace Dorleren.Omt.Service.Net.Dlc
{
    public class ActivateHuntViewDlcResponse
    {
        public UnlockInfo[] UnlockInfos { get; set; }

        public EmbeddedUnlockInfo[] EmbeddedUnlockInfos { get; set; }
    }

    public class UnlockInfo
    {
        public string PartNumber { get; set; }
        public string Unlock { get; set; }
        public byte[] Gma { get; set; }
    }

    public class EmbeddedUnlockInfo
    {
        public string PartNumber { get; set; }
        public Segment[] Segments { get; set; }
    }

    /// <summary>
    /// One block of bytes paired with the integer Offset it comes with.
    /// </summary>
    public class Segment
    {
        public int Offset { get; set; }
        public byte[] Data { get; set; }
    }
}
