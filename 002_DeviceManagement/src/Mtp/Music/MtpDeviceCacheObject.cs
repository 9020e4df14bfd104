/*
 * Row of the device object cache, keyed by handle, with name, format, storage and parent handle.
 * The column attributes set the stored names, and the private setters leave the constructor as the
 * only way outside code sets values.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DeviceManagement.Mtp.Music;

internal class MtpDeviceCacheObject
{
	public MtpDeviceCacheObject(uint handle, string name, ObjectFormat format, uint storageId, uint parentHandle)
	{
		Handle = handle;
		Name = name;
		Format = format;
		StorageId = storageId;
		ParentHandle = parentHandle;
	}

	[Key]
	[Column("_hndl")]
	public uint Handle { get; private set; }

	public string Name { get; private set; }

	public ObjectFormat Format { get; private set; }

	[Column("storage_id")]
	public uint StorageId { get; private set; }

	[Column("parent_hndl")]
	public uint ParentHandle { get; private set; }
}
