using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Operation
{
    /// <summary>
    /// Request to clear the sync details of a device.
    /// </summary>
    public class ClearSyncDetailsRequest
    {
        /// <summary>
        /// Typed as an interface, so the concrete device type must be known to the serializer.
        /// </summary>
        public IDevice Device { get; set; }
    }
}
