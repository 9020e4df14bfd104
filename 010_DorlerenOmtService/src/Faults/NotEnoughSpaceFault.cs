namespace Dorleren.Omt.Service.Faults
{
    /// <summary>
    /// This is the fault thrown when a computer writeable resource such as a disk path
    /// has insufficient space when being initialized on behalf of this provider
    /// </summary>
    public class NotEnoughSpaceFault
    {
        private readonly string m_message;
        private readonly long? m_payloadSize;
        private readonly long? m_diskCapacity;

        public string Message { get { return m_message; } }
        public long? PayloadSize { get { return m_payloadSize; } }
        public long? DiskCapacity { get { return m_diskCapacity; } }

        /// <summary>
        /// Both sizes are optional and default to null, so a fault built from a message alone
        /// reports neither payload size nor disk capacity.
        /// </summary>
        public NotEnoughSpaceFault(string message,long? payloadSize=null, long? diskCapacity=null)
        {
            m_message = message;
            m_payloadSize = payloadSize;
            m_diskCapacity = diskCapacity;
        }
    }
}
