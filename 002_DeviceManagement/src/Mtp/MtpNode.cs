/*
 * Base node for MTP objects, with fixed identity fields and conversion between numeric IDs and
 * prefixed hexadecimal strings.
 */
using System;

namespace DeviceManagement.Mtp;

internal abstract class MtpNode
{
	protected MtpNode(uint id, string name, string path, uint storageId)
	{
		Id = id;
		Name = name;
		Path = path;
		StorageId = storageId;
	}

	public uint Id { get; }

	public string Name { get; }

	public string Path { get; }

	public uint StorageId { get; }

	public virtual string GetStringId()
	{
		return GetStringId(Id);
	}

	public static string GetStringId(uint id)
	{
		return $"o{id:X}";
	}

	/// <summary>
	/// Skips the one-letter prefix and parses the rest as hex, so "o1A" and "s1A" both give 26.
	/// </summary>
	public static uint GetIntegerId(string id)
	{
		return Convert.ToUInt32(id.Substring(1), 16);
	}
}
