/*
 * Settable request naming a device and whether it should auto-download.
 */
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Update.AutoCheck
{
	public class SetAutoDownloadRequest
	{
		public IDevice Device { get; set; }
		public bool ShouldAutoDownload { get; set; }
	}
}
