/*
 * Computes an IProjection for a device map update from the device, its IO, the map content and the
 * software updates already present.
 */
namespace Dorleren.Omt.Service.Operation.Map
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dorleren.Omt.Service.Device;
    using Dorleren.Omt.Device.IO;
    using Update.Map;
    using Update.Software;

    public interface IProjector
    {
        Task<IProjection> ProjectMapAsync(IDeviceMapUpdate update, IDetailedDevice device, IDeviceIO deviceIO, IMapContent map, IEnumerable<ISoftwareUpdate> existingSoftwareUpdates);
	}
}
