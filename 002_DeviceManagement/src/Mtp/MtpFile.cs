/*
 * A device file node that adds a byte size to the common node data.
 */
namespace DeviceManagement.Mtp;

internal class MtpFile : MtpNode
{
	public MtpFile(uint id, string name, string path, ulong size, uint storageId)
		: base(id, name, path, storageId)
	{
		Size = size;
	}

	public ulong Size { get; }
}
