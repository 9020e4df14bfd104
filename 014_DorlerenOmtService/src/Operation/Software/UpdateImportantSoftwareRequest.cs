using System.Collections.Generic;
using System.Runtime.Serialization;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Update.Software;

namespace Dorleren.Omt.Service.Operation.Software
{
    /// <summary>
    /// KnownType lets DataContractSerializer handle a DetailedDevice held in the interface-typed
    /// Device property.
    /// </summary>
    [KnownType(typeof(DetailedDevice))]
    public class UpdateImportantSoftwareRequest
    {
        /// <summary>
        /// Gets or sets the device being updated.
        /// </summary>
        public IDetailedDevice Device { get; set; }

        /// <summary>
        /// The list of updates being installed.
        /// </summary>
        public List<ISoftwareUpdate> Updates { get; set; }

        /// <summary>
        /// Gets or sets whether or not the operation should be failed if <see cref="Device"/> 
        /// is not connected.
        /// </summary>    
        public bool FailOnDisconnectedDevice { get; set; }
        public bool IsAutomatic { get; set; }
    }
}
