namespace Dorleren.Omt.Service.Faults
{
    /// <summary>
    /// This is the fault thrown when a computer writeable resource such as a disk path
    /// has insufficient space when being initialized on behalf of this provider
    /// </summary>
    public class NotEnoughDiskSpaceFault
    {
        private readonly string m_message;
        /// <summary>
        /// The required free space always has a value while the disk capacity is nullable; neither
        /// is checked against the other or for negative values.
        /// </summary>
        private readonly long m_requiredFreeDiskSpace;
        private readonly long? m_diskCapacity;

        public string Message { get { return m_message; } }
        public long RequiredFreeDiskSpace { get { return m_requiredFreeDiskSpace; } }
        public long? DiskCapacity { get { return m_diskCapacity; } }

        public NotEnoughDiskSpaceFault(string message, long requiredFreeDiskSpace, long? diskCapacity)
        {
            m_message = message;
            m_requiredFreeDiskSpace = requiredFreeDiskSpace;
            m_diskCapacity = diskCapacity;
        }
    }
}
