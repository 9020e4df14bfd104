using System;

namespace DeviceManagement
{
	/// <summary>
	/// Describes a device attached to the system
	/// </summary>
	public interface IDevice
	{
		/// <summary>
		/// The time the device was mounted on the host
		/// </summary>
		DateTime MountTime { get; }

		/// <summary>
		/// The type of device
		/// </summary>
		DeviceType DeviceType { get; }
    }
}
