/*
 * Carries the locale, the devices to query notifications for, and the requested cache level.
 */
using System.Collections.Generic;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Utility;


namespace Dorleren.Omt.Service.Notifications
{
	public class NotificationRequest
	{
		public string Locale { get; set; }
		public IEnumerable<IDetailedDevice> Devices { get; set; }
		public RequestCacheLevel CacheLevel { get; set; }
	}
}
