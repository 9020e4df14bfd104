using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Operation.FileTransfer
{
    /// <summary>
    /// Holds information describing the drive capacity and filesystems for the selected device
    /// </summary>
    [DataContract]
    public class DriveInfoResponse
    {
        /// <summary>
        /// Free bytes available at a given time on the internal storage
        /// </summary>
        public long InternalFreeSpace
        {
            get { return m_internalFreeSpace; }
        }
        [DataMember(Order = 0, Name = "InternalFreeSpace")]
        private readonly long m_internalFreeSpace;


        /// <summary>
        /// Total capacity of the internal storage
        /// </summary>
        public long InternalCapacity
        {
            get { return m_internalCapacity; }
        }
        [DataMember(Order = 1, Name = "InternalCapacity")]
        private readonly long m_internalCapacity;


        /// <summary>
        /// Free bytes available at a given time on a SD card (if inserted)
        /// </summary>
        public long SdFreeSpace
        {
            get { return m_sdFreeSpace; }
        }
        [DataMember(Order = 2, Name = "SdFreeSpace")]
        private readonly long m_sdFreeSpace;


        /// <summary>
        /// Total capacity of the SD card (if inserted)
        /// </summary>
        public long SdCapacity
        {
            get { return m_sdCapacity; }
        }
        [DataMember(Order = 3, Name = "SdCapacity")]
        private readonly long m_sdCapacity;

        /// <summary>
        /// True when the SD card reader is read only
        /// </summary>
        public bool IsSdLocked
        {
            get { return m_isSdLocked; }
        }
        [DataMember(Order = 4, Name = "IsSdLocked")]
        private readonly bool m_isSdLocked;

        /// <summary>
        /// Free bytes available at a given time on the Media partition
        /// </summary>
        public long MediaFreeSpace
        {
            get { return m_mediaFreeSpace; }
        }
        [DataMember(Order = 5, Name = "MediaFreeSpace")]
        private readonly long m_mediaFreeSpace;


        /// <summary>
        /// Total capacity of the Media partition
        /// </summary>
        public long MediaCapacity
        {
            get { return m_mediaCapacity; }
        }
        [DataMember(Order = 6, Name = "MediaCapacity")]
        private readonly long m_mediaCapacity;


        /// <summary>
        /// The number of bytes used on the media partition. This does not necessarily represent
        /// the size of the 'Dorleren' directory which can contain files and folders located on the
        /// system partition
        /// </summary>
        public long MediaDorlerenDirSize
        {
            get{ return m_mediaDorlerenDirSize; }
        }
        [DataMember(Order = 7, Name = "MediaDorlerenDirSize")]
        private readonly long m_mediaDorlerenDirSize;

        /// <summary>
        /// Construct a new instance of DriveInfoResponse class.
        /// </summary>
        /// <param name="internalFreeSpace">Free bytes available at a given time on the internal storage.</param>
        /// <param name="internalCapacity">The total of internal Total capacity of the internal storage.</param>
        /// <param name="sdFreeSpace">Free bytes available at a given time on a SD card (if inserted).</param>
        /// <param name="sdCapacity">Total capacity of the SD card (if inserted).</param>
        /// <param name="isSdLocked">True when the SD card reader is read only.</param>
        /// <param name="mediaFreeSpace">Free bytes available at a given time on the Media partition</param>
        /// <param name="mediaCapacity">Total capacity of the Media partition.</param>
        /// <param name="mediaDorlerenDirSize">Number of bytes used on the media partition. This does not necessarily represent
        /// The size of the 'Dorleren' directory which can contain files and folders located on the system partition.</param>
        public DriveInfoResponse(long internalFreeSpace, long internalCapacity, long sdFreeSpace, long sdCapacity, bool isSdLocked, long mediaFreeSpace, long mediaCapacity, long mediaDorlerenDirSize)
        {
            // Values are stored exactly as given; nothing checks that free space stays within
            // capacity, so callers see whatever the device reported.
            m_internalFreeSpace = internalFreeSpace;
            m_internalCapacity = internalCapacity;
            m_sdFreeSpace = sdFreeSpace;
            m_sdCapacity = sdCapacity;
            // Reports the reader's write state only; the SD capacity and free-space figures are
            // set independently of it.
            m_isSdLocked = isSdLocked;
            m_mediaFreeSpace = mediaFreeSpace;
            m_mediaCapacity = mediaCapacity;
            // Kept apart from the media free and capacity figures because the Dorleren directory
            // may also hold files on the system partition, so this number is not capacity minus
            // free space.
            m_mediaDorlerenDirSize = mediaDorlerenDirSize;
        }
    }
}
