using System.Collections.Generic;
using System.Runtime.Serialization;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Update.Software;

namespace Dorleren.Omt.Service.Operation.Software
{
    /// <summary>
    /// Represents a request to do a software update operation on an OMT device.
    /// </summary>
    [KnownType(typeof(DetailedDevice))]
    [DataContract]
    [KnownType(typeof(SoftwareUpdate))]
    public class UpdateImportantSoftwareRequest
    {
        [DataMember(Order = 0, Name = "Device")]
        public IDetailedDevice Device { get; set; }

        /// <summary>
        /// The software to install. This must not be null. The first update in the
        /// list should be either a change mode or OTA. 
        /// </summary>
        [DataMember(Order = 1, Name = "Updates")]
        public List<ISoftwareUpdate> Updates { get; set; }

        /// <summary>
        /// Whether the entire operation should fail if the device is missing
        /// an expected file.
        /// </summary>
        [DataMember(Order = 2, Name = "FailOnDisconnectedDevice")]
        public bool FailOnDisconnectedDevice { get; set; }

        /// <summary>
        /// Whether the update is automatic or otherwise downloaded in the background and prepared to be installed
        /// at a later date.
        /// </summary>
        [DataMember(Order = 3, Name = "IsAutomatic")]
        public bool IsAutomatic { get; set; }
    }

    /// <summary>
    /// Result of an important-software update step; anything other than Complete means the flow is
    /// still waiting to go on.
    /// </summary>
    [DataContract]
    public class UpdateImportantSoftwareResponse : IContinuableResult
    {
        [DataMember(Order = 0, Name = "Status")]
        private readonly UpdateSoftwareStatus m_status;
        [DataMember(Order = 1, Name = "Token")]
        private readonly OperationToken m_token;
        [DataMember(Order = 2, Name = "TotalRequiredSpace")]
        private readonly long m_totalRequiredSpace;
        [DataMember(Order = 3, Name = "TotalExpectedFreeSpace")]
        private readonly long m_totalExpectedFreeSpace;

        /// <summary>
        /// Only the Complete status counts as done; every other status, pause states included, is
        /// incomplete.
        /// </summary>
        public bool IsComplete => UpdateStatus == UpdateSoftwareStatus.Complete;

        public UpdateSoftwareStatus UpdateStatus => m_status;

        public OperationToken Token => m_token;

        public long TotalRequiredSpace => m_totalRequiredSpace;

        public long TotalExpectedFreeSpace => m_totalExpectedFreeSpace;

        /// <summary>
        /// Both space figures default to 0 when the status has nothing to do with space.
        /// </summary>
        public UpdateImportantSoftwareResponse(UpdateSoftwareStatus status, OperationToken token, long totalRequiredSpace = 0, long totalExpectedFreeSpace = 0)
        {
            m_status = status;
            m_token = token;
            m_totalRequiredSpace = totalRequiredSpace;
            m_totalExpectedFreeSpace = totalExpectedFreeSpace;
        }
    }
}
