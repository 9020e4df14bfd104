/*
 * Plain settable request with a device, an auto-sync flag, a locale and an active tracker error
 * suppression flag.
 */
using Dorleren.Omt.Service.Device;

namespace Dorleren.Omt.Service.Sync
{
	public class SyncDeviceRequest
	{
		public IDetailedDevice Device { get; set; }
		public bool ShouldAutoSync { get; set; }
		public string Locale { get; set; }
		public bool SuppressActiveTrackerError { get; set; }
	}
}
