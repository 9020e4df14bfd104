using System.Runtime.Serialization;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Update.Software;
using Networking.Omt.Dto.UnitService;

namespace Dorleren.Omt.Service.Operation.Software
{
    /// <summary>
    /// Segment is read through Device.Capabilities on every access, so Device must be set before
    /// Segment is read.
    /// </summary>
    [DataContract]
    [KnownType(typeof(DetailedDevice))]
    [KnownType(typeof(SoftwareUpdate))]
    public class UpdateSoftwareRequest
    {
        /// <summary>
        /// Gets or sets the device being updated.
        /// </summary>
        [DataMember(Order = 0, Name = "Device")]
        public IDetailedDevice Device { get; set; }

        /// <summary>
        /// Gets or sets the update.
        /// </summary>
        [DataMember(Order = 1, Name = "Update")]
        public ISoftwareUpdate Update { get; set; }

        /// <summary>
        /// Gets or sets whether or not the operation should be failed if <see cref="Device"/> 
        /// is not connected.
        /// </summary>    
        [DataMember(Order = 2, Name = "FailOnDisconnectedDevice")]
        public bool FailOnDisconnectedDevice { get; set; }

        /// <summary>
        /// Gets the update's device's market segment.
        /// </summary>
        public MarketSegment Segment => Device.Capabilities.MarketSegment;
		[DataMember(Order = 3, Name = "IsAutomatic")]
		public bool IsAutomatic { get; set; }
    }
}
