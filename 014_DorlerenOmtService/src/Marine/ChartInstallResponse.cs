using Dorleren.Omt.Service.Device;
using System.Collections.Generic;
using System.Linq;

namespace Dorleren.Omt.Service.Marine
{
	/// <summary>
	/// Indicates that we've updated the <see cref="UnlockedDevices"/> list (or not) with the device
	/// in the request response chain.
	/// </summary>
	public class ChartInstallResponse
	{
		private readonly string m_productName;
		private List<DisplayDevice> m_unlockedDevices;

		/// <summary>
		/// Gets the product name
		/// </summary>
		public string ProductName
		{
			get
			{
				return m_productName;
			}
		}

		/// <summary>
		/// Gets the (updated) unlocked device list
		/// </summary>
		public IReadOnlyList<DisplayDevice> UnlockedDevices
		{
			get
			{
				return m_unlockedDevices.AsReadOnly();
			}
		}

		/// <summary>
		/// Create a response confirming update with unlocked devices and the product name
		/// </summary>
		public ChartInstallResponse(string productName, IEnumerable<DisplayDevice> unlockedDevices)
		{
			m_productName = productName;
			// A null device list becomes empty, so UnlockedDevices is never null; the list is
			// copied from the input.
			m_unlockedDevices = unlockedDevices?.ToList() ?? new List<DisplayDevice>();
		}
	}
}
