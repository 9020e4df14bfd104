/*
 * Plain settable request naming a device, whether to black out its sync, and for how long.
 */
using System;
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Sync
{
	public class SyncBlackoutRequest
	{
		public IDevice Device { get; set; }
		public bool ShouldBlackout { get; set; }
		public TimeSpan BlackoutDuration { get; set; }
	}
}
