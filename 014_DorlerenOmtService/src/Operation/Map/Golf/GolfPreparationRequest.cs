/*
 * Mutable input for golf preparation: the target device and the map updates offered for it.
 */
using System.Collections.Generic;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Update.Map;

namespace Dorleren.Omt.Service.Operation.Map.Golf
{
	public class GolfPreparationRequest
	{
		public IDetailedDevice Device { get; set; }

		public List<IDeviceMapUpdate> AvailableUpdates { get; set; }
	}
}
