using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Faults
{
    /// <summary>
    /// This is the fault thrown for a volume initialization request where the specified volume size (newVolumeSizeBytes) is
    /// too large given the configuration of the device.
    /// It provides more detailed information on constraints to the client code (such as the maximum
    /// allowed volume size on the device based on device model, for example)
    /// </summary>
    public class InvalidVolumeSizeFault
    {
        [DataMember(Order = 0, Name = "MaximumVolumeCapacity")]
        private readonly long m_maxVolumeCapacity;
        /// <summary>
        /// DiskCapacity is nullable, while the maximum volume capacity always has a value.
        /// </summary>
        [DataMember(Order = 1, Name = "DiskCapacity")]
        private readonly long? m_diskCapacity;

        public long MaximumVolumeCapacity { get { return m_maxVolumeCapacity; } }
        public long? DiskCapacity { get { return m_diskCapacity; } }

        /// <summary>
        /// Both values are stored as given; the constructor does not compare them or reject
        /// negative values.
        /// </summary>
        public InvalidVolumeSizeFault(long maxVolumeCapacity, long? diskCapacity)
        {
            m_maxVolumeCapacity = maxVolumeCapacity;
            m_diskCapacity = diskCapacity;
        }
    }
}
