/*
 * Immutable snapshot of free space and capacity for internal memory, the SD card and a media
 * volume, plus the SD lock flag and the MediaDorlerenDirSize figure. All values are copied once in
 * the constructor and exposed read-only; nothing here fixes units or checks ranges, so the meaning
 * of each long is defined by whoever builds the response.
 */
namespace Dorleren.Omt.Service.Operation.FileTransfer
{
    public class DriveInfoResponse
    {
        private readonly long m_internalFreeSpace;
        private readonly long m_internalCapacity;
        private readonly long m_sdFreeSpace;
        private readonly long m_sdCapacity;
        private readonly bool m_isSdLocked;
        private readonly long m_mediaFreeSpace;
        private readonly long m_mediaCapacity;
        private readonly long m_mediaDorlerenDirSize;

        public long InternalFreeSpace => m_internalFreeSpace;
        public long InternalCapacity => m_internalCapacity;
        public long SdFreeSpace => m_sdFreeSpace;
        public long SdCapacity => m_sdCapacity;
        public bool IsSdLocked => m_isSdLocked;
        public long MediaFreeSpace => m_mediaFreeSpace;
        public long MediaCapacity => m_mediaCapacity;
        public long MediaDorlerenDirSize => m_mediaDorlerenDirSize;

        /// <summary>
        /// Parameters are stored in declaration order, so positional callers must pass the
        /// internal, then SD, then media values exactly in that sequence.
        /// </summary>
        public DriveInfoResponse(long internalFreeSpace, long internalCapacity, long sdFreeSpace, long sdCapacity, bool isSdLocked, long mediaFreeSpace, long mediaCapacity, long mediaDorlerenDirSize)
        {
            m_internalFreeSpace = internalFreeSpace;
            m_internalCapacity = internalCapacity;
            m_sdFreeSpace = sdFreeSpace;
            m_sdCapacity = sdCapacity;
            m_isSdLocked = isSdLocked;
            m_mediaFreeSpace = mediaFreeSpace;
            m_mediaCapacity = mediaCapacity;
            m_mediaDorlerenDirSize = mediaDorlerenDirSize;
        }
    }
}
