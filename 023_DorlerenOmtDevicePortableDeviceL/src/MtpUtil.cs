using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Device.IO;
using DeviceManagement.Mtp;
using DeviceManagement.WinMtp.ComWrappers;
using DeviceManagement.WinMtp.Util;
using Newtonsoft.Json;
using NLog;
using PortableDeviceApiLib;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
using PortableDevicePropVariantCollection = PortableDeviceTypesLib.PortableDevicePropVariantCollection;
using PortableDeviceValues = PortableDeviceTypesLib.PortableDeviceValues;

namespace Dorleren.Omt.Device.PortableDeviceLib
{
	/// <summary>
	///     Utilities for legacy MTP implementations.
	/// </summary>
	public class MtpUtil : IDisposable, IPortableDeviceEventCallback
	{
		private const double DorlerenDeleteMinVersion = 1.12;
		private const string RootObjectId = "DEVICE";
		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
		private static readonly HashSet<string> ProtectedFileNames = new HashSet<string> { "cpyright.txt" };
		private static readonly JsonSerializerSettings SerializerSettings = new JsonSerializerSettings
		{
			TypeNameHandling = TypeNameHandling.Auto
		};
		private static readonly HashSet<string> TrackDataTypes = new HashSet<string> { "MEDIA_TRACK", "MEDIA_PODCAST", "MEDIA_AUDIOBOOK" };
		private readonly IPortableDeviceContent m_content;
		private readonly string m_cookie;
		private readonly IPortableDevice m_device;
		private readonly double m_extensionVersion;
		private readonly Dictionary<string, SemaphoreSlim> m_objectCreationCookies = new Dictionary<string, SemaphoreSlim>();
		private readonly object m_lock = new object();
		private readonly Dictionary<MediaDataType, HashSet<(string FileExtension, string BasePath)>> m_mediaDataTypeInfo;
		private readonly PortableDeviceMountPoint m_mountPoint;
		private readonly IPortableDeviceProperties m_properties;
		private readonly bool m_shouldCache;
		private readonly Dictionary<StorageLocation, uint> m_storageLocations;
		private readonly Dictionary<uint, MtpFolder> m_storageRoots;
		private readonly SemaphoreSlim m_streamSemaphore = new SemaphoreSlim(1);

		/// <summary>
		///     Creates a MtpUtil instance.
		/// </summary>
		/// <param name="device">A connected portable device to use for this instance of MtpUtil.</param>
		/// <param name="mountPoint">The mount point of the portable device. Used for defining storage locations.</param>
		/// <param name="dataTypes">The device's data types, which name its media folders and extensions.</param>
		public MtpUtil(IPortableDevice device, PortableDeviceMountPoint mountPoint, List<DeviceDataType> dataTypes)
		{
			m_device = device ?? throw new ArgumentNullException(nameof(device));
			m_mountPoint = mountPoint ?? throw new ArgumentNullException(nameof(mountPoint));

			m_extensionVersion = MtpDataCommand.GetDorlerenExtensionVersion(device);

			// Get content properties.
			m_device.Content(out m_content);
			m_content.Properties(out m_properties);

			// Register for event notifications (add, remove, etc.)
			var parameters = (IPortableDeviceValues)new PortableDeviceValues();
			m_device.Advise(0, this, parameters, out m_cookie);
			Marshal.ReleaseComObject(parameters);

			m_storageRoots = new Dictionary<uint, MtpFolder>();
			m_storageLocations = new Dictionary<StorageLocation, uint>();

			// Only get default locations on initialization.
			ReloadStorageLocation(StorageLocation.Internal, StorageLocation.Media, StorageLocation.Sd);

			// Get data type paths and extensions to make node type guesses
			m_mediaDataTypeInfo = GetMediaPathsAndExtensions(dataTypes);

			// The on-device object list must be read before the local cache is merged, since
			// reconciliation assigns handle-based Ids to cached nodes by path.
			List<MtpObject> mtpDatabase = GetDeviceCache();
			Dictionary<uint, List<MtpNode>> localCache = GetLocalCache(mountPoint.UnitId, m_storageRoots.Keys);
			// Combine local and on-device cache
			if (mtpDatabase != null)
				localCache = GetReconciledCache(mtpDatabase, localCache);

			// We only want to write to the local cache if we started with one
			if (localCache != null)
			{
				m_shouldCache = true;

				foreach (MtpFolder folder in m_storageRoots.Values)
				{
					if (!localCache.TryGetValue(ToIntegerId(folder.Id), out List<MtpNode> folderChildren))
						continue;

					folder.Children.Clear();

					foreach (MtpNode child in folderChildren)
						if (child != null)
							folder.Children[child.Id] = child;
				}

				// Seed new local cache files.
				foreach (uint storageId in m_storageRoots.Keys)
					WriteCacheToDisk(storageId);

				// We don't need the list file in mtp_objects anymore, so delete it.
				Delete("bk_obj.db", StorageLocation.Internal);
			}
		}

		/// <summary>
		///     Releases the resources associated with the MtpUtil instance.
		/// </summary>
		public void Dispose()
		{
			m_device.Unadvise(m_cookie);
			Marshal.ReleaseComObject(m_properties);
			Marshal.ReleaseComObject(m_content);
		}

		/// <summary>
		///     Deletes a file or empty directory at a particular path on the device.
		/// </summary>
		/// <param name="path">The absolute or relative path of the item to be deleted.</param>
		/// <param name="storageLocation">The storage root from which <paramref name="path" /> is relative.</param>
		/// <returns>Returns <see langword="true" /> if the operation succeeds, otherwise <see langword="false" />.</returns>
		public bool Delete(string path, StorageLocation storageLocation)
		{
			lock (m_lock)
			{
				MtpNode node = GetNode(path, storageLocation);
				string parentPath = Path.GetDirectoryName(path);
				var parent = (MtpFolder)GetNode(parentPath, storageLocation);

				// A missing node or parent counts as success, so deleting something already absent
				// returns true.
				if (node == null || parent == null)
					return true;

				// Some devices don't like having certain files deleted. For those devices rename to a nonsense filename.
				if (ProtectedFileNames.Contains(node.Name))
				{
					// Before extension version 1.12 the protected file is renamed to a random name
					// and then deleted by the normal path; from 1.12 on a vendor delete opcode
					// removes it directly.
					if (m_extensionVersion < DorlerenDeleteMinVersion)
					{
						MtpNode renamedNode = RenameNode(node, parent, Path.GetRandomFileName());
						if (renamedNode != null)
							node = renamedNode;
						else
							return false;
					}
					else
					{
						ResponseCode? responseCode =
							MtpDataCommand.SendOpCode(m_device, OpCode.DorlerenDeleteObject, ToIntegerId(node.Id));

						Logger.Info($"Deleted {node.Path}. Response: {responseCode}.");
						// A refused delete keeps the cached child and returns false.
						if (responseCode != ResponseCode.Ok)
							return false;
						parent.Children.Remove(node.Id);
						WriteCacheToDisk(parent.StorageId);

						return true;
					}
				}

				// Convert the object Id into a PropVariant.
				var objectIdCollection =
					(IPortableDevicePropVariantCollection)new PortableDevicePropVariantCollection();
				IPortableDevicePropVariantCollection results = null;

				try
				{
					tag_inner_PROPVARIANT idParam = StringToPropVariant(node.Id);
					objectIdCollection.Add(ref idParam);

					m_content.Delete(0, objectIdCollection, ref results);

					// Check for errors.
					tag_inner_PROPVARIANT deleteResult = default(tag_inner_PROPVARIANT);
					// Only one Id was submitted, so the single result at index 0 carries its
					// status; the status is logged and a failure status returns false.
					results.GetAt(0, ref deleteResult);
					WpdErrorCode wpdResponse = PropVariantToErrorCode(deleteResult);

					Logger.Error($"Deleted {node.Path}. WpdResponse: {wpdResponse}.");
					if ((int)wpdResponse < 0)
						return false;
					parent.Children.Remove(node.Id);
					WriteCacheToDisk(parent.StorageId);

					return true;
				}
				finally
				{
					objectIdCollection.Clear();
					Marshal.ReleaseComObject(objectIdCollection);

					if (results != null)
					{
						results.Clear();
						Marshal.ReleaseComObject(results);
					}
				}
			}
		}

		/// <summary>
		///     Determines if a directory exists at a given storage location.
		/// </summary>
		/// <param name="path">The relative or absolute path of the folder to check.</param>
		/// <param name="location">The storage root from which <paramref name="path" /> is relative.</param>
		/// <returns>Returns <see langword="true" /> if the directory exists, otherwise <see langword="false" />.</returns>
		public bool DirectoryExists(string path, StorageLocation location)
		{
			lock (m_lock)
				return GetNode(path, location) is MtpFolder;
		}

		/// <summary>
		///     Finds the file size of all files in the directory. This recursively includes all subdirectories.
		/// </summary>
		/// <param name="path">The absolute or relative path of the directory.</param>
		/// <param name="location">The storage root from which <paramref name="path" /> is relative.</param>
		/// <returns>Returns the arithmetic sum of all file sizes in the directory.</returns>
		public ulong DirectorySize(string path, StorageLocation location)
		{
			lock (m_lock)
			{
				ulong size = 0;
				MtpFile[] files = GetNodes<MtpFile>(path, location, true).ToArray();

				// Files with no size were restored from cache without device properties; they are
				// refreshed from the device in place before summing.
				for (int i = files.Length - 1; i >= 0; --i)
				{
					if (!files[i].Size.HasValue)
						files[i] = GetReplacementNode(files[i], location);

					size += files[i].Size ?? 0;
				}

				return size;
			}
		}

		/// <summary>
		///     Gets the list of all directories contained in a given path.
		/// </summary>
		/// <param name="path">The absolute or relative path of the folder to enumerate.</param>
		/// <param name="storageLocation">The storage root from which <paramref name="path" /> is relative.</param>
		/// <param name="recursive">
		///     Determines if the function is recursive. <see langword="false" /> will only return the folder
		///     specified in <paramref name="path" />.
		/// </param>
		/// <returns>Returns an enumerable list of directories found in <paramref name="path" />.</returns>
		public IEnumerable<string> EnumerateDirectories(string path, StorageLocation storageLocation, bool recursive)
		{
			lock (m_lock)
				return GetNodes<MtpFolder>(path, storageLocation, recursive).Select(i => i.Path).ToList();
		}

		/// <summary>
		///     Gets the list of all files contained in a given path.
		/// </summary>
		/// <param name="path">The absolute or relative path of the directory to enumerate.</param>
		/// <param name="storageLocation">The storage root from which <paramref name="path" /> is relative.</param>
		/// <param name="recursive">
		///     Determines if the method is recursive. <see langword="false" /> will only return the folder
		///     specified in <paramref name="path" />.
		/// </param>
		/// <returns>Returns an enumerable list of files found in <paramref name="path" />.</returns>
		public IEnumerable<string> EnumerateFiles(string path, StorageLocation storageLocation, bool recursive)
		{
			lock (m_lock)
				return GetNodes<MtpFile>(path, storageLocation, recursive).Select(i => i.Path).ToList();
		}

		/// <summary>
		///     Determines if a file exists at a given storage location.
		/// </summary>
		/// <param name="path">The relative or absolute path of the file to check.</param>
		/// <param name="storageLocation">The storage root from which <paramref name="path" /> is relative.</param>
		/// <returns>Returns <see langword="true" /> if the file exists, otherwise <see langword="false" />.</returns>
		public bool FileExists(string path, StorageLocation storageLocation)
		{
			lock (m_lock)
				return GetNode(path, storageLocation) is MtpFile;
		}

		/// <summary>
		///     Gets an enumerable list of all media items that are children of a specific path. Used primarily for getting playlist
		///     items.
		/// </summary>
		/// <param name="path">The absolute path to the directory to search.</param>
		/// <param name="recursive">
		///     Determines if the method is recursive. <see langword="false" /> will only return the folder
		///     specified in <paramref name="path" />.
		/// </param>
		/// <returns>
		///     Returns an enumerable list of all media items found in <paramref name="path" />, otherwise the empty string if the
		///     path was not found.
		/// </returns>
		public IList<IDeviceMediaItem> GetDeviceMediaItems(string path, bool recursive)
		{
			lock (m_lock)
			{
				MtpFile[] mediaItems = GetNodes<MtpFile>(path, StorageLocation.Media, recursive).ToArray();

				for (int i = mediaItems.Length - 1; i >= 0; --i)
				{
					// Cached entries without a size are reloaded from the device so the media item
					// gets full track metadata.
					if (!mediaItems[i].Size.HasValue)
						mediaItems[i] = GetReplacementNode(mediaItems[i], StorageLocation.Media);
				}

				var items = new List<IDeviceMediaItem>();

				foreach (var track in mediaItems.OfType<MtpTrack>())
					items.Add(new DeviceMediaItem(track));

				foreach (var playlist in mediaItems.OfType<MtpPlaylist>())
				{
					var locations = new List<string>();

					StreamReader GetFileHandle()
					{
						Stream fileStream = OpenRead(playlist.Path, StorageLocation.Media);

						return fileStream == null
							? null
							: new StreamReader(fileStream);
					}

					using (StreamReader reader = GetFileHandle())
					{
						if (reader == null)
							continue;

						string location;

						while ((location = reader.ReadLine()) != null)
							locations.Add(location);
					}

					// Playlist lines are matched exactly against track file paths; lines with no
					// matching track are dropped, and duplicates of one path repeat the track.
					List<IDeviceMediaItem> playlistItems = locations.Join(
						items,
						i => i,
						i => i.FilePath,
						(i, o) => o).ToList();

					items.Add(new DeviceMediaItem(playlist, playlistItems));
				}

				return items;
			}
		}

		/// <summary>
		///     Gets the file attributes for a file at a given storage location.
		/// </summary>
		/// <param name="path">The absolute or relative path from which to get the file attributes.</param>
		/// <param name="location">The storage root from which <paramref name="path" /> is relative.</param>
		/// <returns>
		///     Returns an instance of <see cref="IOFileAttributes" /> that contain file attributes of the file at
		///     <paramref name="path" />. Returns an instance of <see cref="IOFileAttributes" /> which represents a nonexistent file
		///     if the file target does not exist.
		/// </returns>
		public IOFileAttributes GetFileAttributes(string path, StorageLocation location)
		{
			lock (m_lock)
			{
				var file = GetNode(path, location) as MtpFile;

				if (file == null)
					return IOFileAttributes.ForNonexistentFile(path);

				if (!file.Size.HasValue)
					file = GetReplacementNode(file, location);

				return new IOFileAttributes(true, path, file.DateCreated ?? DateTime.MinValue,
					(long)(file.Size ?? 0), false, default(ushort), default(byte), default(byte));
			}
		}

		/// <summary>
		///     Gets the file size of a file at a given storage location.
		/// </summary>
		/// <param name="path">The absolute or relative path of the file.</param>
		/// <param name="location">The storage root from which <paramref name="path" /> is relative.</param>
		/// <returns>Returns the file size of the file located at <paramref name="path" />.</returns>
		/// <exception cref="FileNotFoundException">Thrown when the path is not valid.</exception>
		public long GetFileSize(string path, StorageLocation location)
		{
			lock (m_lock)
			{
				var file = GetNode(path, location) as MtpFile;

				if (file == null)
					throw new FileNotFoundException();

				if (!file.Size.HasValue)
					file = GetReplacementNode(file, location);

				return (long)(file.Size ?? 0);
			}
		}

		/// <summary>
		///     Gets the free space available on a given storage location.
		/// </summary>
		/// <param name="location">The storage root from which to get free space.</param>
		/// <returns>Returns the free space in bytes of the root specified by <paramref name="location" />.</returns>
		public long GetFreeSpace(StorageLocation location)
		{
			lock (m_lock)
			{
				MtpFolder folder = GetRootFolder(location);

				using (var valuesUtil = new PortableDeviceValuesUtil(m_properties, folder.Id))
					return valuesUtil.GetValue(PortableDevicePKeys.WPD_STORAGE_FREE_SPACE_IN_BYTES, 0L);
			}
		}

		/// <summary>
		///     Gets the total capacity of the storage location specified.
		/// </summary>
		/// <param name="location">The storage location from which to get the total capacity.</param>
		/// <returns>Returns the total space, used and free, of the storage location.</returns>
		public long GetTotalCapacity(StorageLocation location)
		{
			lock (m_lock)
			{
				MtpFolder folder = GetRootFolder(location);

				using (var valuesUtil = new PortableDeviceValuesUtil(m_properties, folder.Id))
					return valuesUtil.GetValue(PortableDevicePKeys.WPD_STORAGE_CAPACITY, 0L);
			}
		}

		/// <summary>
		///     Callback when there is an event notification from the device.
		/// </summary>
		/// <param name="values">A collection of details about the event.</param>
		public void OnEvent(IPortableDeviceValues values)
		{
			try
			{
				values.GetGuidValue(ref PortableDevicePKeys.WPD_EVENT_PARAMETER_EVENT_ID, out Guid eventId);

				// We only want add and remove events.
				if (eventId != PortableDeviceGuids.WPD_EVENT_OBJECT_REMOVED &&
				    eventId != PortableDeviceGuids.WPD_EVENT_OBJECT_ADDED)
					return;

				// Event callbacks arrive on a device thread, so the cache edits take the same lock
				// as the public methods.
				lock (m_lock)
				{
					values.GetStringValue(ref PortableDevicePKeys.WPD_OBJECT_ID, out string objectId);
					values.GetStringValue(ref PortableDevicePKeys.WPD_OBJECT_PARENT_ID, out string parentId);

					if (string.IsNullOrWhiteSpace(objectId) ||
					    string.IsNullOrWhiteSpace(parentId))
						return;

					// Events for objects under folders not yet cached are ignored; they are picked
					// up later when that folder is enumerated.
					var parent = (MtpFolder)GetExistingNode(parentId);
					if (parent == null)
						return;

					if (eventId == PortableDeviceGuids.WPD_EVENT_OBJECT_REMOVED)
					{
						if (!parent.Children.Remove(objectId))
							return;
					}
					else
					{
						// On Added, create the corresponding representation and add to cache
						values.GetGuidValue(ref PortableDevicePKeys.WPD_OBJECT_CONTENT_TYPE, out Guid content);
						if (content == Guid.Empty)
							return;

						MtpNode node;

						// Folder or functional object ("virtual" folder)
						if (content == PortableDeviceGuids.WPD_CONTENT_TYPE_FOLDER ||
						    content == PortableDeviceGuids.WPD_CONTENT_TYPE_FUNCTIONAL_OBJECT)
						{
							values.GetStringValue(ref PortableDevicePKeys.WPD_OBJECT_NAME, out string folderName);

							if (string.IsNullOrWhiteSpace(folderName))
								return;

							var folderPath = Path.Combine(parent.Path, folderName);
							var folderStorageId = parent.StorageId;

							// Children of the device root are storage roots: their path is empty
							// and their own integer Id becomes the storage Id that every
							// descendant inherits.
							if (parent.Id == RootObjectId)
							{
								folderPath = string.Empty;
								folderStorageId = ToIntegerId(objectId);
							}

							node = new MtpFolder(objectId, folderName, folderPath, folderStorageId);
						}
						else
						{
							values.GetStringValue(ref PortableDevicePKeys.WPD_OBJECT_ORIGINAL_FILE_NAME, out string fileName);

							if (string.IsNullOrWhiteSpace(fileName))
								return;

							var filePath = Path.Combine(parent.Path, fileName);

							// Audio
							if (content == PortableDeviceGuids.WPD_CONTENT_TYPE_AUDIO)
								node = new MtpTrack(objectId, fileName, filePath);
							// Playlist
							else if (content == PortableDeviceGuids.WPD_CONTENT_TYPE_PLAYLIST)
								node = new MtpPlaylist(objectId, fileName, filePath);
							// Otherwise
							else
								node = new MtpFile(objectId, fileName, filePath);
						}

						// Some devices use different Ids when deleting that differ from Id's it uses
						// to send these events. While enumerating children we store the objectIds discovered along
						// with object handles. If we have the same path in the file system, assume that it
						// is now an ObjectId and delete the old one.
						MtpNode existingFile =
							parent.Children.Values.Where(i => i != null)
								.SingleOrDefault(i => string.Equals(i.Path, node.Path, StringComparison.OrdinalIgnoreCase));

						if (existingFile != null)
							parent.Children.Remove(existingFile.Id);

						// The new node is stored under the event's object Id, replacing any entry
						// with that key.
						parent.Children[objectId] = node;
					}

					WriteCacheToDisk(parent.StorageId);
				}

				// Ack file creation, if applicable.
				try
				{
					values.GetStringValue(ref PortableDevicePKeys.WPD_EVENT_PARAMETER_OBJECT_CREATION_COOKIE,
						out string creationCookie);
					// The creation cookie is released here so the write stream's close callback in
					// OpenWrite can stop waiting; events with no cookie make the lookup throw,
					// which the empty catch absorbs.
					if (m_objectCreationCookies.TryGetValue(creationCookie, out SemaphoreSlim semaphore))
						semaphore.Release();
				}
				catch { }
			}
			catch (Exception ex)
			{
				Logger.Error("Caught MTP device event exception.", ex);
			}
			finally
			{
				values.Clear();
				Marshal.ReleaseComObject(values);
			}
		}

		/// <summary>
		///     Gets a read-only stream to the given file located at a particular storage location.
		/// </summary>
		/// <param name="path">The absolute or relative path of the file.</param>
		/// <param name="location">The storage root from which <paramref name="path" /> is relative.</param>
		/// <returns>Returns a read-only stream to the file at the specified <paramref name="path" />.</returns>
		public Stream OpenRead(string path, StorageLocation location)
		{
			lock (m_lock)
			{
				var file = GetNode(path, location) as MtpFile;

				if (file == null)
				{
					Logger.Info($"File {path} not found on device {m_mountPoint.UnitId}.");
					return null;
				}

				m_content.Transfer(out IPortableDeviceResources resources);

				try
				{
					// Only one device stream is open at a time; the permit is returned when the
					// wrapper's close callback runs or when opening fails.
					m_streamSemaphore.Wait();

					uint streamSize = 0;
					resources.GetStream(file.Id, ref PortableDevicePKeys.WPD_RESOURCE_DEFAULT, 0, ref streamSize,
						out IStream stream);

					Logger.Info($"Reading {path} from device {m_mountPoint.UnitId}.");

					var reader = new MtpStream(stream, FileAccess.Read, (long?)file.Size);
					reader.Disposed += () => m_streamSemaphore.Release();
					return reader;
				}
				catch (Exception ex)
				{
					m_streamSemaphore.Release();
					Logger.Error("Failed to open mtp read stream to " + path, ex);
					return null;
				}
				finally
				{
					Marshal.ReleaseComObject(resources);
				}
			}
		}

		/// <summary>
		///     Gets a write-only stream to the given file located at a particular storage location.
		/// </summary>
		/// <param name="path">The absolute or relative path of the file.</param>
		/// <param name="size">Size of the file to be written (bytes).</param>
		/// <param name="location">The storage root from which <paramref name="path" /> is relative.</param>
		/// <returns>Returns a write-only stream to the file at the specified <paramref name="path" />.</returns>
		public Stream OpenWrite(string path, ulong size, StorageLocation location)
		{
			lock (m_lock)
			{
				Logger.Info($"Writing {path} to device {m_mountPoint.UnitId} at {location}.");

				// If the file exists, and it will not completely be overwritten, we should make sure there is enough free space
				// to store it.
				ulong currentSize = 0;
				// Only the growth beyond the existing file's size is checked against free space,
				// because the old file is deleted first; replacing a 10-byte file with 15 bytes
				// needs 5 free bytes.
				if (FileExists(path, location))
					currentSize = (ulong)GetFileSize(path, location);

				if (currentSize < size && size - currentSize > (ulong)GetFreeSpace(location))
				{
					throw new IOException(
						$"Not enough {location} space to write {path} on device {m_mountPoint.UnitId}.");
				}

				string filename = Path.GetFileName(path);
				string directory = Path.GetDirectoryName(path);

				// An existing file is removed before creating the new object; if removal fails no
				// stream is returned.
				if (Delete(path, location) == false)
					return null;

				// Generate the parent directory tree, if necessary.
				string finalDirectory = CreateDirectory(directory, location);

				// Setup the properties for the file.
				var objectProperties = (IPortableDeviceValues)new PortableDeviceValues();
				objectProperties.SetStringValue(ref PortableDevicePKeys.WPD_OBJECT_ORIGINAL_FILE_NAME, filename);
				objectProperties.SetStringValue(ref PortableDevicePKeys.WPD_OBJECT_NAME, filename);
				objectProperties.SetStringValue(ref PortableDevicePKeys.WPD_OBJECT_PARENT_ID, finalDirectory);
				objectProperties.SetUnsignedLargeIntegerValue(ref PortableDevicePKeys.WPD_OBJECT_SIZE, size);

				try
				{
					// The permit taken here is returned in the close callback, once the creation
					// ack arrives or times out, or in the catch if creating the object fails.
					m_streamSemaphore.Wait();

					// Create the object and get a write-only stream to it.
					string cookie = null;
					uint optimalTransferSize = 0;
					m_content.CreateObjectWithPropertiesAndData(objectProperties, out IStream stream,
						ref optimalTransferSize, ref cookie);

					// Set up the semaphore to wait for acknowledgement of the file creation event.
					m_objectCreationCookies[cookie] = new SemaphoreSlim(0, 1);

					var writer = new MtpStream(stream, FileAccess.Write, null);
					writer.Disposed += () =>
					{
						try
						{
							// Wait for file creation acknowledgment. Defined by WPDv2 and higher.
							if (!m_objectCreationCookies[cookie]
								.Wait(TimeSpan.FromSeconds(30)))
							{
								throw new TimeoutException(
									$"Did not receive ack of file {path} for {m_mountPoint.UnitId}");
							}
						}
						finally
						{
							// The cookie entry is removed and the stream permit returned even on timeout.
							m_objectCreationCookies.Remove(cookie);
							m_streamSemaphore.Release();
						}
					};
					return writer;
				}
				catch (Exception ex)
				{
					m_streamSemaphore.Release();
					Logger.Error("Failed to open mtp write stream to " + path, ex);
					return null;
				}
				finally
				{
					objectProperties.Clear();
					Marshal.ReleaseComObject(objectProperties);
				}
			}
		}

		/// <summary>
		///     Clears the cache of the given storage location. The root data is then reloaded.
		/// </summary>
		/// <param name="locations">The storage locations to clear. If not provided, all locations will be cleared.</param>
		public void ReloadStorageLocation(params StorageLocation[] locations)
		{
			lock (m_lock)
			{
				// A temporary node for the device root is listed to find the storage roots; its
				// storage Id of zero is not used.
				var tempRoot = new MtpFolder(RootObjectId, RootObjectId, string.Empty, 0);

				foreach (MtpFolder node in EnumerateAndPopulateChildren(tempRoot).OfType<MtpFolder>())
				{
					StorageType storageType;

					using (var valuesUtil = new PortableDeviceValuesUtil(m_properties, node.Id))
						storageType = (StorageType)valuesUtil.GetValue(PortableDevicePKeys.WPD_STORAGE_TYPE, 0U);

					bool updatedStorageRoots = false;

					// Internal memory
					if (locations.Contains(StorageLocation.Internal) && storageType == StorageType.FixedRam &&
					    GetNode("Dorleren\\DorlerenDevice.xml", node) is MtpFile)
					{
						m_storageRoots[node.StorageId] = node;
						m_storageLocations[StorageLocation.Internal] = node.StorageId;
						updatedStorageRoots = true;
					}

					// Media
					if (locations.Contains(StorageLocation.Media) &&
					    node.Name == this.m_mountPoint.MediaVolumeId)
					{
						m_storageRoots[node.StorageId] = node;
						m_storageLocations[StorageLocation.Media] = node.StorageId;
						updatedStorageRoots = true;
					}

					// SD card - capacity, not availability, since we don't know ahead of time when
					// the user is going to add it.
					if (locations.Contains(StorageLocation.Sd) && storageType == StorageType.RemovableRam)
					{
						// With no card Id configured, any removable storage becomes the Sd
						// location, and the last one listed wins.
						if (string.IsNullOrWhiteSpace(m_mountPoint.MapSdCardId) ||
						    node.Name == m_mountPoint.MapSdCardId)
						{
							m_storageRoots[node.StorageId] = node;
							m_storageLocations[StorageLocation.Sd] = node.StorageId;
							updatedStorageRoots = true;
						}
					}

					if (updatedStorageRoots)
						WriteCacheToDisk(node.StorageId);
				}
			}
		}

		/// <summary>
		///     Converts a MTP database uint Id to a MTP node string Id.
		/// </summary>
		/// <param name="id">The uint Id to convert.</param>
		/// <returns>Returns the string Id representation of <see cref="id" />.</returns>
		internal static string ToStringId(uint id)
		{
			// Produces the "o"-prefixed upper-case hex form used for node Ids, so handle 255
			// becomes "oFF"; ToIntegerId reverses this by dropping the first character.
			return "o" + id.ToString("x", CultureInfo.InvariantCulture).ToUpper();
		}

		/// <summary>
		///     Converts a MTP node string Id to a MTP database uint Id.
		/// </summary>
		/// <param name="id">The string Id to convert.</param>
		/// <returns>Returns the uint Id representation of <see cref="id" />.</returns>
		internal static uint ToIntegerId(string id)
		{
			// Assumes a one-character prefix followed by hex digits; an Id such as "DEVICE" or an
			// empty string throws rather than returning a value.
			return Convert.ToUInt32(id.Substring(1), 16);
		}

		/// <summary>
		///     Creates a new directory or nested directory.
		/// </summary>
		/// <param name="path">A relative or absolute path to the directory to be created.</param>
		/// <param name="location">The storage root from which <paramref name="path" /> is relative.</param>
		/// <returns>Returns the Id of the parent of the directory specified by <see cref="path" />.</returns>
		private string CreateDirectory(string path, StorageLocation location)
		{
			// Get the storage root that we are writing to
			string currentParentId = GetRootFolder(location)
				.Id;

			string currentPath = string.Empty;

			// Don't use recursion because otherwise it would need to be public.
			foreach (string pathComponent in path.Split(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar))
			{
				currentPath = Path.Combine(currentPath, pathComponent);

				MtpNode specificFolder = GetNode(currentPath, location);
				if (specificFolder is MtpFile)
					throw new IOException("Failed to create " + path);
				if (specificFolder is MtpFolder existingFolder)
				{
					currentParentId = existingFolder.Id;
					continue;
				}

				var objectProperties = (IPortableDeviceValues)new PortableDeviceValues();
				objectProperties.SetStringValue(ref PortableDevicePKeys.WPD_OBJECT_PARENT_ID, currentParentId);
				objectProperties.SetStringValue(ref PortableDevicePKeys.WPD_OBJECT_NAME, pathComponent);
				objectProperties.SetGuidValue(ref PortableDevicePKeys.WPD_OBJECT_CONTENT_TYPE,
					ref PortableDeviceGuids.WPD_CONTENT_TYPE_FOLDER);

				// Create the folder.
				m_content.CreateObjectWithPropertiesOnly(objectProperties, ref currentParentId);
				objectProperties.Clear();
				Marshal.ReleaseComObject(objectProperties);
			}

			return currentParentId;
		}

		/// <summary>
		///     Creates an MtpNode from an object Id and a potential parent Id.
		/// </summary>
		/// <param name="objectId">The string Id of the object to get properties for.</param>
		/// <param name="parent">The parent folder of the object.</param>
		/// <returns>Returns a MtpNode representing the object.</returns>
		private MtpNode CreateNode(string objectId, MtpFolder parent)
		{
			using (var valuesUtil = new PortableDeviceValuesUtil(m_properties, objectId))
			{
				var content = valuesUtil.GetValue(PortableDevicePKeys.WPD_OBJECT_CONTENT_TYPE, Guid.Empty);

				// What if we have exclusive access to the device and it no longer exists?
				if (content == Guid.Empty)
					return null;

				if (content == PortableDeviceGuids.WPD_CONTENT_TYPE_FOLDER ||
				    content == PortableDeviceGuids.WPD_CONTENT_TYPE_FUNCTIONAL_OBJECT)
				{
					var name = valuesUtil.GetValue(PortableDevicePKeys.WPD_OBJECT_NAME, (string)null);
					string path = Path.Combine(parent.Path, name);
					uint storageId = parent.StorageId;
					// Same rule as the event handler: a child of the device root is a storage
					// root, its path is empty and its Id doubles as the storage Id.
					if (parent.Id == RootObjectId)
					{
						path = string.Empty;
						storageId = ToIntegerId(objectId);
					}

					return new MtpFolder(objectId, name, path, storageId);
				}

				var filename = valuesUtil.GetValue(PortableDevicePKeys.WPD_OBJECT_ORIGINAL_FILE_NAME, (string)null);
				if (string.IsNullOrWhiteSpace(filename))
					return null;

				var filePath = Path.Combine(parent.Path, filename);
				var created = valuesUtil.GetValue(PortableDevicePKeys.WPD_OBJECT_DATE_CREATED, default(DateTime));
				var modified = valuesUtil.GetValue(PortableDevicePKeys.WPD_OBJECT_DATE_MODIFIED, default(DateTime));
				var size = valuesUtil.GetValue<ulong>(PortableDevicePKeys.WPD_OBJECT_SIZE, 0);

				if (content == PortableDeviceGuids.WPD_CONTENT_TYPE_AUDIO ||
				    content == PortableDeviceGuids.WPD_CONTENT_TYPE_PLAYLIST)
				{
					var title = valuesUtil.GetValue(PortableDevicePKeys.WPD_OBJECT_NAME, (string)null);

					if (content == PortableDeviceGuids.WPD_CONTENT_TYPE_PLAYLIST)
						return new MtpPlaylist(objectId, filename, filePath, title, size, created, modified);

					var duration = valuesUtil.GetValue(PortableDevicePKeys.WPD_MEDIA_DURATION, TimeSpan.Zero);
					var trackNumber = valuesUtil.GetValue(PortableDevicePKeys.WPD_MUSIC_TRACK, 0);
					var artist =
						valuesUtil.GetValue(PortableDevicePKeys.WPD_MEDIA_ARTIST, string.Empty);
					var genre =
						valuesUtil.GetValue(PortableDevicePKeys.WPD_MEDIA_GENRE, string.Empty);
					var album =
						valuesUtil.GetValue(PortableDevicePKeys.WPD_MUSIC_ALBUM, string.Empty);

					return new MtpTrack(objectId, filename, filePath, title, duration, artist, genre, album,
						trackNumber, size, created, modified);
				}

				return new MtpFile(objectId, filename, filePath, size, created, modified);
			}
		}

		/// <summary>
		///     Gets an enumerable list of the children of a given MtpNode. This method triggers device IO.
		/// </summary>
		/// <param name="folder">The parent folder of which to get child nodes.</param>
		/// <param name="recursive">Determines if the children should be enumerated recursively. This can take a long time to complete.</param>
		/// <returns>Returns an enumerable list of children.</returns>
		private IEnumerable<MtpNode> EnumerateAndPopulateChildren(MtpFolder folder, bool recursive = false)
		{
			// Only enumerate when there are no children and we haven't yet enumerated the folder we are searching in.
			if (folder.Children.Count == 0 && !folder.Enumerated)
			{
				List<string> childIds = GetChildIds(folder);

				foreach (string objectId in childIds)
					folder.Children[objectId] = null;

				folder.Enumerated = true;
			}

			// The key list is copied because entries are replaced or removed while iterating.
			foreach (string id in folder.Children.Keys.ToList())
			{
				// If the child already exists in our node cache, added through events or previous enumeration, don't populate it.
				if (folder.Children[id] == null)
				{
					MtpNode node = CreateNode(id, folder);

					// A child that no longer resolves on the device is dropped and the enumeration
					// continues with the next child.
					if (node == null)
					{
						folder.Children.Remove(id);
						WriteCacheToDisk(folder.StorageId);
						continue;
					}

					folder.Children[id] = node;
					WriteCacheToDisk(folder.StorageId);
				}

				yield return folder.Children[id];
			}

			if (recursive)
				foreach (MtpFolder nested in folder.Children.Values.OfType<MtpFolder>())
				foreach (MtpNode child in EnumerateAndPopulateChildren(nested, true))
					yield return child;
		}

		/// <summary>
		///     Gets a folder from the device based on the items found through recursive object handle enumeration.
		/// </summary>
		/// <param name="folder">The parent folder of the objects to be enumerated.</param>
		/// <returns>List of string Ids of each children of the folder.</returns>
		private List<string> GetChildIds(MtpFolder folder)
		{
			var childIds = new List<string>();

			// Enumerate and populate the children of the folder with object references. Causes device IO.
			m_content.EnumObjects(0, folder.Id, null, out IEnumPortableDeviceObjectIDs objectIDs);

			try
			{
				uint numFetched = 0;
				do
				{
					objectIDs.Next(1, out string o, ref numFetched);

					if (numFetched == 1)
						childIds.Add(o);
				}
				while (numFetched > 0);
			}
			finally
			{
				Marshal.ReleaseComObject(objectIDs);
			}

			// We just needed to get the Ids.
			if (folder.Id == RootObjectId)
				return childIds;

			uint intId = ToIntegerId(folder.Id);

			var objectProperties = (IPortableDevicePropVariantCollection)new PortableDevicePropVariantCollection();

			tag_inner_PROPVARIANT storageIdParam = ObjectToPropVariant(folder.StorageId);
			objectProperties.Add(ref storageIdParam);
			// The device protocol takes the parent handle as 0xFFFFFFFF when listing the top level
			// of a storage, so a folder whose Id equals its storage Id is sent as uint.MaxValue
			// instead of its own handle.
			tag_inner_PROPVARIANT parentIdParam = ObjectToPropVariant(intId == folder.StorageId ? uint.MaxValue : intId);
			objectProperties.Add(ref parentIdParam);

			// Handles from the protocol command are added after the Windows Portable Devices
			// enumeration, so one child can appear under both its object Id and its handle-based
			// Id; the event handler relies on matching by path to drop the stale one.
			MtpDataCommand.DataCommand(m_device, OpCode.GetObjectIds, out IntPtr dataPtr, out uint bytesRead,
				objectProperties);
			var obj = GetData(dataPtr, bytesRead);

			childIds.AddRange(GetUnsignedIntegers(obj).Select(ToStringId));

			return childIds;
		}

		/// <summary>
		///     Gets an existing node from the cache.
		/// </summary>
		/// <param name="objectId">Id of the node to find.</param>
		/// <returns>Returns the node matching a specific Id of <see langword="null" /> if not exists.</returns>
		private MtpNode GetExistingNode(string objectId)
		{
			MtpNode FindRecursively(MtpFolder folder)
			{
				if (folder.Id == objectId)
					return folder;

				// Search children of the current folder.
				foreach (MtpNode node in folder.Children.Values)
				{
					if (node?.Id == objectId)
						return node;

					// If the child is a folder, recurse to search for the node in it.
					if (node is MtpFolder nested)
					{
						MtpNode found = FindRecursively(nested);
						if (found != null)
							return found;
					}
				}

				return null;
			}

			return m_storageRoots.Values.Select(FindRecursively)
				.FirstOrDefault(i => i != null);
		}

		/// <summary>
		///     Gets the node at a given path from the device.
		/// </summary>
		/// <param name="path">The absolute or relative path of the node.</param>
		/// <param name="location">The storage root from which <paramref name="path" /> is relative.</param>
		/// <returns>Returns an MtpNode representing the item at <paramref name="path" /> if found, otherwise <see langword="null" />.</returns>
		private MtpNode GetNode(string path, StorageLocation location)
		{
			MtpFolder folder = GetRootFolder(location);

			if (folder == null)
				return null;

			return GetNode(path, folder);
		}

		private MtpNode GetNode(string path, MtpFolder folder)
		{
			// Leading separators are removed so absolute and relative paths resolve the same way
			// from the root; an empty or blank path returns the root itself.
			path = path.TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

			// If we are wanting to get the root, no iteration is necessary.
			if (string.IsNullOrWhiteSpace(path))
				return folder;

			MtpNode node = null;
			string[] path_parts = path.Split(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

			for (int index = 0; index < path_parts.Length; ++index)
			{
				string component = path_parts[index];

				if (folder == null)
					return null;

				// Name matching ignores case, and each step may cause device IO for a folder not
				// yet enumerated.
				node = EnumerateAndPopulateChildren(folder).FirstOrDefault(i => string.Equals(i.Name, component,
					StringComparison.OrdinalIgnoreCase));

				if (node == null)
					return null;

				// When an intermediate component is a file, folder becomes null and the next step
				// returns null.
				folder = node as MtpFolder;
			}

			return node;
		}

		private IEnumerable<T> GetNodes<T>(string path, StorageLocation storageLocation, bool recursive)
			where T : MtpNode
		{
			MtpFolder folder = GetNode(path, storageLocation) as MtpFolder;

			// Return empty list when folder is empty or it has not been enumerated.
			if (folder == null)
				return Enumerable.Empty<T>();

			return EnumerateAndPopulateChildren(folder, recursive).OfType<T>();
		}

		/// <summary>
		///     Finds the most recent version of a node and replaces the value in the cache. This is to keep events and attribute
		///     retrievals in-sync. Ideally nodes are updated by the message
		///     pump when modified.
		/// </summary>
		/// <typeparam name="T">The node type used for representing the data.</typeparam>
		/// <param name="currentNode">The node to find a replacement for.</param>
		/// <param name="storageLocation">The storage root from which <paramref name="currentNode" /> is relative.</param>
		/// <returns>The updated node.</returns>
		private T GetReplacementNode<T>(T currentNode, StorageLocation storageLocation) where T : MtpNode
		{
			// The path should always exist in its entirety when a node is being replaced.
			string directory = Path.GetDirectoryName(currentNode.Path);
			var parent = (MtpFolder)GetNode(directory, storageLocation);
			return GetReplacementNode(currentNode, parent);
		}

		/// <summary>
		///     Finds the most recent version of a node and replaces the value in the cache. This is to keep events and attribute
		///     retrievals in-sync. Ideally nodes are updated by the message
		///     pump when modified.
		/// </summary>
		/// <typeparam name="T">The node type used for representing the data.</typeparam>
		/// <param name="currentNode">The node to find a replacement for.</param>
		/// <param name="parentFolder">The folder containing <see cref="currentNode" />, if applicable</param>
		/// <returns>The updated node.</returns>
		private T GetReplacementNode<T>(T currentNode, MtpFolder parentFolder) where T : MtpNode
		{
			// The reloaded node replaces the cached one under the same Id and the cache file is
			// rewritten; the cast throws if the device now reports a different node kind.
			var replacement = (T)CreateNode(currentNode.Id, parentFolder);
			parentFolder.Children[currentNode.Id] = replacement;
			WriteCacheToDisk(parentFolder.StorageId);
			return replacement;
		}

		/// <summary>
		///     Gets the root folder for a given storage location.
		/// </summary>
		/// <param name="location">The storage location.</param>
		/// <returns>Returns the root folder of <paramref name="location" />, if found, otherwise <see langword="null" />.</returns>
		private MtpFolder GetRootFolder(StorageLocation location)
		{
			if (!m_storageLocations.TryGetValue(location, out uint storageId))
				return null;

			if (!m_storageRoots.TryGetValue(storageId, out MtpFolder rootFolder))
				return null;

			return rootFolder;
		}

		/// <summary>
		///     Renames a node on the device.
		/// </summary>
		/// <param name="node">The node to rename.</param>
		/// <param name="parentFolder">The parent of the node being deleted.</param>
		/// <param name="newName">The new name to give to the node.</param>
		/// <returns>Returns a new MtpNode representing the renamed object, or the original node if the rename is not possible.</returns>
		private MtpNode RenameNode(MtpNode node, MtpFolder parentFolder, string newName)
		{
			IPortableDeviceCapabilities capabilities = null;
			IPortableDeviceKeyCollection supportedCommands = null;

			var commandParams = (IPortableDeviceValues)new PortableDeviceValues();
			var commandPropertyBundle = (IPortableDeviceValues)new PortableDeviceValues();
			var results = (IPortableDeviceValues)new PortableDeviceValues();

			try
			{
				m_device.Capabilities(out capabilities);
				capabilities.GetSupportedCommands(out supportedCommands);

				// Iterate over all the supported commands and look for one that matches our "Set" command.
				var commandSupported = false;

				uint count = 0;
				supportedCommands.GetCount(ref count);
				for (uint i = 0; i < count; ++i)
				{
					PortableDeviceApiLib._tagpropertykey propKey = PortableDevicePKeys.WPD_PROPERTY_NULL;
					supportedCommands.GetAt(i, ref propKey);
					if (propKey.Equals(PortableDevicePKeys.WPD_COMMAND_OBJECT_PROPERTIES_SET))
					{
						commandSupported = true;
						break;
					}
				}

				if (commandSupported == false)
					return node;

				commandParams.SetGuidValue(ref PortableDevicePKeys.WPD_PROPERTY_COMMON_COMMAND_CATEGORY,
					ref PortableDevicePKeys.WPD_COMMAND_OBJECT_PROPERTIES_SET.fmtid);
				commandParams.SetUnsignedIntegerValue(ref PortableDevicePKeys.WPD_PROPERTY_COMMON_COMMAND_ID,
					PortableDevicePKeys.WPD_COMMAND_OBJECT_PROPERTIES_SET.pid);

				commandParams.SetStringValue(ref PortableDevicePKeys.WPD_PROPERTY_OBJECT_PROPERTIES_OBJECT_ID,
					node.Id);

				commandPropertyBundle.SetStringValue(ref PortableDevicePKeys.WPD_OBJECT_ORIGINAL_FILE_NAME, newName);
				commandParams.SetIPortableDeviceValuesValue(
					ref PortableDevicePKeys.WPD_PROPERTY_OBJECT_PROPERTIES_PROPERTY_VALUES,
					commandPropertyBundle);

				m_device.SendCommand(0U, commandParams, out results);

				return GetReplacementNode(node, parentFolder);
			}
			catch (Exception ex)
			{
				Logger.Error("Failed to rename node " + node.Path, ex);
				return node;
			}
			finally
			{
				if (supportedCommands != null)
				{
					supportedCommands.Clear();
					Marshal.ReleaseComObject(supportedCommands);
				}

				if (capabilities != null)
					Marshal.ReleaseComObject(capabilities);

				commandParams.Clear();
				commandPropertyBundle.Clear();
				results.Clear();

				Marshal.ReleaseComObject(commandParams);
				Marshal.ReleaseComObject(commandPropertyBundle);
				Marshal.ReleaseComObject(results);
			}
		}

		private static tag_inner_PROPVARIANT ObjectToPropVariant(object value)
		{
			var coll = (IPortableDeviceValues)new PortableDeviceValues();

			try
			{
				tag_inner_PROPVARIANT retval;

				switch (value)
				{
					case uint val:
						coll.SetUnsignedIntegerValue(ref PortableDevicePKeys.WPD_OBJECT_SIZE, val);
						coll.GetValue(ref PortableDevicePKeys.WPD_OBJECT_SIZE, out retval);
						return retval;
					case int val:
						coll.SetSignedIntegerValue(ref PortableDevicePKeys.WPD_OBJECT_SIZE, val);
						coll.GetValue(ref PortableDevicePKeys.WPD_OBJECT_SIZE, out retval);
						return retval;
					default:
						throw new IndexOutOfRangeException();
				}
			}
			finally
			{
				coll.Clear();
				Marshal.ReleaseComObject(coll);
			}
		}

		internal static uint[] GetUnsignedIntegers(byte[] bytes)
		{
			// The buffer holds a leading 4-byte element count followed by 4-byte handles, so the
			// count is skipped; a 12-byte buffer yields two handles copied from offset 4.
			var result = new uint[bytes.Length / 4 - 1];
			Buffer.BlockCopy(bytes, 4, result, 0, bytes.Length - 4);
			return result;
		}

		internal static byte[] GetData(IntPtr data, uint bytesRead)
		{
			var ret = new byte[(int)bytesRead];
			Marshal.Copy(data, ret, 0, ret.Length);
			return ret;
		}

		private static Dictionary<string, MtpNode> FlattenNodes(IEnumerable<MtpNode> nodes)
		{
			var dict = new Dictionary<string, MtpNode>();

			foreach (MtpNode node in nodes ?? Enumerable.Empty<MtpNode>())
			{
				if (node == null)
					continue;

				dict[node.Path] = node;

				if (!(node is MtpFolder folder))
					continue;

				foreach (KeyValuePair<string, MtpNode> child in
					FlattenNodes(folder.Children.Values.ToList()))
					dict[child.Key] = child.Value;
			}

			return dict;
		}

		private List<MtpObject> GetDeviceCache()
		{
			// Returns null when the device keeps no object list, which skips reconciliation in the
			// constructor.
			if (!FileExists("bk_obj.db", StorageLocation.Internal))
				return null;

			string tempPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			tempPath = Path.ChangeExtension(tempPath, "db3");

			using (Stream stream = OpenRead("bk_obj.db", StorageLocation.Internal))
			{
				using (FileStream fileStream = File.OpenWrite(tempPath))
					stream.CopyTo(fileStream);
			}

			var objects = new List<MtpObject>();

			using (SQLiteConnection connection =
				new SQLiteConnection("Data Source=" + tempPath + ";").OpenAndReturn())
			using (var command = new SQLiteCommand("select * from mtp_objects", connection))
			using (SQLiteDataReader reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					objects.Add(new MtpObject
					{
						_hndl = Convert.ToUInt32(reader["_hndl"]),
						format = (MtpObjectFormat)Convert.ToUInt32(reader["format"]),
						name = (string)reader["name"],
						parent_hndl = Convert.ToUInt32(reader["parent_hndl"]),
						storage_id = Convert.ToUInt32(reader["storage_id"])
					});
				}
			}

			File.Delete(tempPath);

			return objects;
		}

		private static Dictionary<uint, List<MtpNode>> GetLocalCache(uint unitId, IEnumerable<uint> storageIds)
		{
			var cacheResult = new Dictionary<uint, List<MtpNode>>();

			foreach (uint storageId in storageIds)
			{
				string localCacheName = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
				localCacheName = Path.Combine(localCacheName, "Dorleren",
					$"{unitId}",
					$"{storageId}.dat");

				if (File.Exists(localCacheName))
				{
					try
					{
						string localCache = File.ReadAllText(localCacheName);

						cacheResult[storageId] =
							JsonConvert.DeserializeObject<List<MtpNode>>(localCache, SerializerSettings);
					}
					catch (Exception ex)
					{
						Logger.Error(ex,
							$"Failed to deserialize MTP local cache. Deleting file: {localCacheName}");

						// A cache file that fails to parse is deleted so the next start does not
						// hit the same error.
						File.Delete(localCacheName);
					}
				}
			}

			// Returns null rather than an empty map when no storage had a readable cache file.
			if (cacheResult.Count == 0)
				return null;

			return cacheResult;
		}

		private MediaDataType? GetMediaDataType(MtpObject mtpObj, MtpFolder parentFolder)
		{
			var fileExtension = Path.GetExtension(mtpObj.name);

			foreach (MediaDataType type in Enum.GetValues(typeof(MediaDataType)))
			{
				if (m_mediaDataTypeInfo[type].Any(i =>
					string.Equals(fileExtension, i.FileExtension, StringComparison.OrdinalIgnoreCase) &&
					parentFolder.Path.StartsWith(i.BasePath, StringComparison.OrdinalIgnoreCase)))
					return type;
			}

			return null;
		}

		/// <summary>
		///     Create a <see cref="IMediaItemMetadata"/> implementation containing metadata for a
		///     <see cref="IDeviceMediaItem"/>.
		/// </summary>
		/// <param name="item">Media item for which to get album art.</param>
		/// <returns>A new <see cref="IMediaItemMetadata"/> implementation.</returns>
		public IMediaItemMetadata GetMediaItemMetadata(IDeviceMediaItem item)
		{
			try
			{
				m_content.Transfer(out IPortableDeviceResources deviceResources);

				uint albumArtSize = 0;
				deviceResources.GetStream(ToStringId(item.NodeId), ref PortableDevicePKeys.WPD_RESOURCE_THUMBNAIL, 0,
					ref albumArtSize, out IStream stream);

				// The resources object is released only on the success path; the stream wrapper is
				// created with no close callback, so no stream permit is used here.
				Marshal.ReleaseComObject(deviceResources);

				byte[] albumArt;

				using (var wrapper = new MtpStream(stream, FileAccess.Read, null))
				using (var memoryStream = new MemoryStream())
				{
					wrapper.CopyTo(memoryStream);
					albumArt = memoryStream.ToArray();
				}

				if (albumArt.Length != 0)
					return new MediaItemMetadata(albumArt);
			}
			catch (Exception ex)
			{
				Logger.Warn("Unable to get album art for media item with id " + ToStringId(item.NodeId), ex);
			}

			return null;
		}

		private static Dictionary<MediaDataType, HashSet<(string FileExtension, string BasePath)>>
			GetMediaPathsAndExtensions(List<DeviceDataType> dataTypes)
		{
			HashSet<(string FileExtension, string BasePath)> GetPathAndExtension(
				IEnumerable<DeviceDataType> mdts)
			{
				// Extensions are normalised to a single leading dot, so "mp3" and ".mp3" both
				// become ".mp3".
				return new HashSet<(string FileExtension, string BasePath)>(mdts.Select(o =>
					(FileExtension: $".{o.FileExtension.TrimStart('.')}", BasePath: o.FilePath)));
			}

			return new Dictionary<MediaDataType, HashSet<(string FileExtension, string BasePath)>>
			{
				{
					MediaDataType.Playlist,
					GetPathAndExtension(dataTypes.Where(i => i.Name == "MEDIA_PLAYLIST"))
				},
				{
					MediaDataType.Track,
					GetPathAndExtension(dataTypes.Where(i => TrackDataTypes.Contains(i.Name)))
				}
			};
		}

		private Dictionary<uint, List<MtpNode>> GetReconciledCache(IEnumerable<MtpObject> mtpObjects,
			Dictionary<uint, List<MtpNode>> localCache)
		{
			var reconciledCache = new Dictionary<uint, IEnumerable<MtpNode>>();

			Dictionary<string, MtpNode> flattened = FlattenNodes(
				localCache?.SelectMany(i => i.Value));

			foreach (IGrouping<uint, MtpObject> grouping in mtpObjects.GroupBy(i => i.storage_id))
			{
				var storageIdMap = new Dictionary<uint, MtpFolder>();
				ILookup<bool, MtpObject> lookup = grouping.ToLookup(i => i.format == MtpObjectFormat.Folder);

				Dictionary<uint, MtpObject> folders = lookup[true].ToDictionary(i => i._hndl, i => i);
				// Handle 0 stands for the storage top level; its children become the reconciled
				// root list for this storage.
				storageIdMap[0] = new MtpFolder(string.Empty, string.Empty, string.Empty, 0);
				reconciledCache[grouping.Key] = storageIdMap[0].Children.Values;

				foreach (MtpObject folderObj in folders.Values)
				{
					var path = folderObj.name;
					var parentHndl = folderObj.parent_hndl;

					// The full path is built by walking parent handles up to the first handle that
					// is not a folder, which is the storage top level.
					while (folders.TryGetValue(parentHndl, out MtpObject parent))
					{
						path = Path.Combine(parent.name, path);
						parentHndl = parent.parent_hndl;
					}

					storageIdMap[folderObj._hndl] = new MtpFolder(ToStringId(folderObj._hndl),
						folderObj.name, path, folderObj.storage_id);
				}

				foreach (MtpObject folderObj in folders.Values)
				{
					MtpFolder folder = storageIdMap[folderObj._hndl];
					storageIdMap[folderObj.parent_hndl].Children[folder.Id] = folder;
				}

				foreach (MtpObject fileObj in lookup[false])
				{
					MtpFolder parentPath = storageIdMap[fileObj.parent_hndl];
					var path = Path.Combine(parentPath.Path, fileObj.name);

					string id = ToStringId(fileObj._hndl);

					// A cached node at the same path keeps its type and, for tracks, its metadata,
					// but takes the handle-based Id.
					flattened.TryGetValue(path, out MtpNode node);

					if (node != null)
						node.Id = id;

					switch (node)
					{
						case MtpTrack track:
							parentPath.Children[id] = track;
							break;
						case MtpPlaylist _:
							parentPath.Children[id] = new MtpPlaylist(id, fileObj.name, path);
							break;
						case MtpFile _:
							parentPath.Children[id] = new MtpFile(id, fileObj.name, path);
							break;
						case null:
							// Without a cached node the type is inferred from the configured
							// extension and base path for each media data type.
							MediaDataType? type = GetMediaDataType(fileObj, parentPath);
							if (type != null)
							{
								switch (type)
								{
									case MediaDataType.Playlist:
										parentPath.Children[id] = new MtpPlaylist(id, fileObj.name, path);
										break;
									case MediaDataType.Track:
										parentPath.Children[id] = new MtpTrack(id, fileObj.name, path);
										break;
								}
							}
							else
								parentPath.Children[id] = new MtpFile(id, fileObj.name, path);

							break;
					}
				}
			}

			return reconciledCache.ToDictionary(i => i.Key, i => i.Value.ToList());
		}

		/// <summary>
		///     Writes a node cache to disk at its designated place.
		/// </summary>
		/// <param name="storageId">The node whose children should be cached.</param>
		private void WriteCacheToDisk(uint storageId)
		{
			if (!m_shouldCache || !m_storageRoots.TryGetValue(storageId, out MtpFolder folder))
				return;

			string localCachePath =
				Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Dorleren",
					$"{m_mountPoint.UnitId}");

			Directory.CreateDirectory(localCachePath);
			string localCacheName = Path.Combine(localCachePath, $"{storageId}.dat");

			// Only the storage root's direct children are serialised; nested folders are written
			// through their own Children collections.
			string cache = JsonConvert.SerializeObject(folder.Children.Values, SerializerSettings);

			File.WriteAllText(localCacheName, cache);
		}

		private static WpdErrorCode PropVariantToErrorCode(tag_inner_PROPVARIANT param)
		{
			var deleteParams = (IPortableDeviceValues)new PortableDeviceValues();
			deleteParams.SetValue(ref PortableDevicePKeys.WPD_OBJECT_SIZE, ref param);
			deleteParams.GetErrorValue(ref PortableDevicePKeys.WPD_OBJECT_SIZE, out int retval);
			deleteParams.Clear();
			Marshal.ReleaseComObject(deleteParams);
			return (WpdErrorCode)retval;
		}

		private static tag_inner_PROPVARIANT StringToPropVariant(string value)
		{
			var param = (IPortableDeviceValues)new PortableDeviceValues();
			// The WPD_OBJECT_SIZE key is only a scratch slot for converting a value into a
			// PROPVARIANT; the key's meaning is not used.
			param.SetStringValue(ref PortableDevicePKeys.WPD_OBJECT_SIZE, value);
			param.GetValue(ref PortableDevicePKeys.WPD_OBJECT_SIZE, out tag_inner_PROPVARIANT retval);
			param.Clear();
			Marshal.ReleaseComObject(param);
			return retval;
		}

		#region Nested type: MtpObject

		private enum MtpObjectFormat
		{
			Undefined = 0x3000,
			Folder = 0x3001
		}

		private class MtpObject
		{
			/// <summary>
			///     A smaller hash representation of the filepath.
			/// </summary>
			public uint _hndl { get; set; }

			/// <summary>
			///     The filename to be written to the device.
			/// </summary>
			public string name { get; set; }

			/// <summary>
			///     The file format of the file to be written to device.
			/// </summary>
			public MtpObjectFormat format { get; set; }

			/// <summary>
			///     The storage option (Internal/SD) where the file should be written.
			/// </summary>
			public uint storage_id { get; set; }

			/// <summary>
			///     The folder handle in which the file should live.
			/// </summary>
			public uint parent_hndl { get; set; }
		}

		private enum MediaDataType
		{
			Playlist,
			Track
		}

		#endregion
	}
}
