using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    /// Response to a subscription to an <see cref="IDevice"/>
    /// </summary>
    [DataContract]
    public class WhenSdAttachedResponse
    {
        /// <summary>
        /// Boolean for if the sd is locked or not
        /// </summary>
        [DataMember(Order = 0, Name = "IsLocked")]
        private readonly bool m_isLocked;

        /// <summary>
        /// Free space of the device
        /// </summary>
        [DataMember(Order = 1, Name = "FreeSpace")]
        private readonly long m_freeSpace;

        /// <summary>
        /// Total space aboard the device
        /// </summary>
        [DataMember(Order = 2, Name = "TotalSpace")]
        private readonly long m_totalSpace;

        /// <summary>
        /// Initializes a new instance of the <see cref="WhenSdAttachedResponse"/> class.
        /// </summary>
        /// <param name="freeSpace">Free space aboard the device</param>
        /// <param name="totalSpace">Total space aboard the device</param>
        /// <param name="isLocked">Locked status of the device</param>
        public WhenSdAttachedResponse(long freeSpace, long totalSpace, bool isLocked)
        {
            // Values are stored as given. Nothing requires them to be non-negative or requires
            // freeSpace to be at most totalSpace, so readers should not assume either.
            m_freeSpace = freeSpace;
            m_totalSpace = totalSpace;
            m_isLocked = isLocked;
        }

        /// <summary>
        /// Gets the Free space of the device
        /// </summary>
        public long FreeSpace
        { 
            get
            {
                return m_freeSpace;
            }
        }

        /// <summary>
        /// Gets the total space aboard the device
        /// </summary>
        public long TotalSpace
        {
            get { return m_totalSpace; }
        }

        /// <summary>
        /// Gets the SD Locked status
        /// </summary>
        public bool IsLocked
        {
            get { return m_isLocked; }
        }
    }
}
