using System.Collections.Generic;

namespace DeviceManagement.Mtp;

/// <summary>
/// Children are keyed by object id; Enumerated marks whether they have been loaded.
/// </summary>
internal sealed class MtpFolder : MtpNode
{
	public MtpFolder(uint id, string name, string path, uint storageId)
		: base(id, name, path, storageId)
	{
		Children = new Dictionary<uint, MtpNode>();
	}

	public Dictionary<uint, MtpNode> Children { get; }

	public bool Enumerated { get; set; }

	public override string GetStringId()
	{
		// A folder whose id equals its storage id is a storage root.
		if (Id == StorageId)
		{
			// Storage devices aren't MTP objects and have no normal ID
			return $"s{Id:X}";
		}

		return base.GetStringId();
	}
}
