/*
 * Plain holder pairing a device with the map updates available for it, as input to golf
 * preparation.
 */
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Update.Map;
using System.Collections.Generic;

namespace Dorleren.Omt.Service.Operation.Map.Golf
{
    public class GolfPreparationRequest
    {
        public IDetailedDevice Device { get; set; }
        public List<IDeviceMapUpdate> AvailableUpdates { get; set; }
    }
}
