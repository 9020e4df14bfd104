/*
 * Base media record stored with LiteDB and keyed by its lowercased path. Its constructors fill it
 * either from source metadata plus the device file and folder handles, or from a cached device
 * object, which supplies no size, duration or title.
 */
using LiteDB;
using System;

namespace DeviceManagement.Mtp.Music;
internal class MediaItem : IMediaItem
{
	public MediaItem()
	{
		Path = string.Empty;
		FileName = string.Empty;
	}

	protected MediaItem(IMediaItem item, MtpFile file, MtpFolder parentFolder)
	{
		// Lowercasing the key means "Music/A.mp3" and "music/a.mp3" map to the same record.
		Path = file.Path.ToLowerInvariant();
		Handle = file.Id;
		ParentHandle = parentFolder.Id;
		Size = file.Size;
		FileName = file.Name.ToLowerInvariant();
		Duration = item.Duration;
		Title = item.Title;
		IsPartOfCompilation = item.IsPartOfCompilation;
		FileDate = item.FileDate;
	}

	protected MediaItem(MtpDeviceCacheObject cacheObject, string path)
	{
		Path = path.ToLowerInvariant();
		Handle = cacheObject.Handle;
		ParentHandle = cacheObject.ParentHandle;
		FileName = cacheObject.Name.ToLowerInvariant();
	}

	[BsonId]
	public string Path { get; set; }

	public uint Handle { get; set; }

	public uint ParentHandle { get; set; }

	public ulong? Size { get; set; }

	public string FileName { get; set; }

	public TimeSpan? Duration { get; set; }

	public string Title { get; set; }

	public bool? IsPartOfCompilation { get; set; }

	public DateTime? FileDate { get; set; }
}
