/*
 * USB mass storage device identified by an uppercased ID plus the volume it is mounted at.
 * Equality also requires the same volume, compared ignoring case, and the hash matches this by
 * hashing the volume case-insensitively.
 */
using System;

namespace DeviceManagement.Ums;

internal class UmsDevice : Device
{
	public UmsDevice(string volume, string name, string id, DeviceType deviceType, DateTime mountTime)
		: base(id.ToUpperInvariant(), deviceType, mountTime)
	{
		Volume = volume;
		Name = name;
	}

	/// <summary>
	/// For example, vendor 0x12ab, product 0x5 and serial "x1" give "USB#VID_12AB&amp;PID_0005#X1".
	/// </summary>
	public UmsDevice(string volume, string name, ushort vendorId, ushort productId, string serialNum, DeviceType deviceType, DateTime mountTime)
		: base(
			string.Format("USB#VID_{0:x4}&PID_{1:x4}#{2}", vendorId, productId, serialNum).ToUpperInvariant(),
			deviceType,
			mountTime)
	{
		Volume = volume;
		Name = name;
	}

	public string Volume { get; }

	public string Name { get; }

	public override bool Equals(object? obj)
	{
		return obj is UmsDevice other && string.Equals(Volume, other.Volume, StringComparison.OrdinalIgnoreCase) && base.Equals(obj);
	}

	public override int GetHashCode()
	{
		return HashCode.Combine(Volume is null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(Volume), base.GetHashCode());
	}
}
