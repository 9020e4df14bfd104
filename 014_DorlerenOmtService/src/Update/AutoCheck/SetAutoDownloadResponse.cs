/*
 * Immutable reply that pairs a device with the time of its next scheduled check.
 */
using System;
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Update.AutoCheck
{
	public class SetAutoDownloadResponse
	{
		public SetAutoDownloadResponse(IDevice device, DateTime nextCheck)
		{
			// A device is required, but the check time is taken as given, with no range check.
			if (device == null)
			{
				throw new ArgumentNullException("device");
			}

			m_device = device;
			m_nextScheduledCheck = nextCheck;
		}

		public IDevice Device
		{
			get { return m_device; }
		}

		public DateTime NextScheduledCheck
		{
			get { return m_nextScheduledCheck; }
		}

		private readonly IDevice m_device;
		private readonly DateTime m_nextScheduledCheck;
	}
}
