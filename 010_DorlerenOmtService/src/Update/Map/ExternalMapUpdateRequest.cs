using System;
using Dorleren.Omt.Service.Device;

namespace Dorleren.Omt.Service.Update.Map
{
	/// <summary>
	/// Inputs for fetching a map update described by an external JSON file.
	/// </summary>
	public class ExternalMapUpdateRequest
	{
		/// <summary>
		/// Uri pointing to a JSON file to pull the update from
		/// </summary>
		public Uri MapUpdateUri { get; set; }

		/// <summary>
		/// Preferred locale
		/// </summary>
		public string Locale { get; set; }

		/// <summary>
		/// The device object
		/// </summary>
		public IDetailedDevice Device { get; set; }
	}
}
