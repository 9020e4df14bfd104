using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    /// Devices that were found, plus the ids that were not.
    /// </summary>
    [DataContract]
    public class DeviceDisplayInfoResponse
    {
        [DataMember(Order = 0, Name = "DisplayDevices")]
        private readonly List<DisplayDevice> m_displayDevices;
        [DataMember(Order = 1, Name = "FailedDevices")]
        private readonly List<long> m_failedDevices;

        /// <summary>
        /// Gets a list of <see cref="DisplayDevice"/> objects that contain information for the identifiers
        /// provided in the request
        /// </summary>
        public IReadOnlyList<DisplayDevice> DisplayDevices
        {
            get { return m_displayDevices.AsReadOnly(); }
        }

        /// <summary>
        /// Gets a list of identifiers that were not returned from the service
        /// relevant to <see cref="DisplayDevices"/>
        /// </summary>
        public IReadOnlyList<long> FailedDevices
        {
            get { return m_failedDevices.AsReadOnly(); }
        }

        public DeviceDisplayInfoResponse(List<DisplayDevice> displayDevices, List<long> failedDevices)
        {
            // Null lists are replaced with empty ones. Passed lists are kept as they are, not
            // copied.
            m_displayDevices = displayDevices ?? new List<DisplayDevice>();
            m_failedDevices = failedDevices ?? new List<long>();
        }
    }
}
