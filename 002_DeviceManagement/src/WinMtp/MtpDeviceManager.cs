/*
 * Wraps one MTP portable device behind file-system-style calls, such as reading, writing,
 * deleting, listing and free-space queries, addressed by a path and a storage location.
 * TryCreateInstance reads the device XML the device reports, picks this class or the music
 * subclass, and the constructor maps storage ids to Internal, Media and Sd root folders. Paths
 * resolve lazily through a cached tree of MtpFolder and MtpFile nodes, which is filled from the
 * device on first visit and patched after writes, deletes and renames. Every device access runs
 * under MtpSemaphore; open streams keep it held until they are disposed. Device events add or
 * remove the Sd root at runtime and raise the SD card events.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using DeviceManagement.Fit;
using DeviceManagement.Mtp;
using DeviceManagement.WinMtp.ComWrappers;
using DeviceManagement.WinMtp.Util;
using DeviceXmlUtil;
using Microsoft.Extensions.Logging;

namespace DeviceManagement.WinMtp
{
   /// <summary>
   /// Manages a single MTP device.
   /// This is the base class and will work on most v1.0 devices.
   /// Devices with v2 Dorleren extensions will derive new classes that add more features
   /// </summary>
   internal class MtpDeviceManager : IDeviceManager, IMtpDeviceManager, IPortableDeviceEventCallback, INotifySdCards
   {
      /// <summary>
      /// MTPId of the SD card storage taken from the device XML; null means any removable storage
      /// is accepted as the Sd location.
      /// </summary>
      private readonly string _sdId;
      /// <summary>
      /// Registration token returned by Advise, kept so Dispose can pass it back to Unadvise.
      /// </summary>
      private readonly string _cookie;
      /// <summary>
      /// Vendor extension version read once at construction; GuidMatchCheck and Delete compare it
      /// against minimum versions to choose a code path.
      /// </summary>
      private readonly Version _extensionVersion;
      /// <summary>
      /// Set by Dispose and checked by ThrowIfDisposed.
      /// </summary>
      private bool _isDisposed;

      /// <summary>
      /// Parsed device XML used for storage names, data-type paths and the FIT parser.
      /// </summary>
      protected readonly XmlDevice XmlDevice;
      /// <summary>
      /// Serializes all device traffic and node-cache changes. Stream-returning methods keep it
      /// held until the returned stream is disposed, so callers own that release.
      /// </summary>
      protected readonly MtpSemaphoreSlim MtpSemaphore;
      protected readonly PortableDevice PortableDevice;
      /// <summary>
      /// Root folder per storage location, built in the constructor. The Sd entry is also added and
      /// removed by OnEvent when a card appears or disappears.
      /// </summary>
      protected readonly Dictionary<StorageLocation, MtpFolder> RootFolders;

      public event Action<Device, IDeviceManager> SdCardConnnected;
      public event Action<Device> SdCardDisconnnected;
      /// <summary>
      /// Shared by all instances because TryCreateInstance and GetStorageIds are static and must
      /// log before any instance exists.
      /// </summary>
      private static readonly ILogger _logger = Log.CreateLogger<MtpDeviceManager>();

      /// <summary>
      /// Protected so that only TryCreateInstance or subclasses create instances. The handle is
      /// that of the device XML file, and its storage identifies internal storage.
      /// </summary>
      protected MtpDeviceManager(PortableDevice portableDevice, WinDevice winDevice, XmlDevice xmlDevice, uint gdxmlFileHandle)
      {
         PortableDevice = portableDevice;
         Device = winDevice;
         MtpSemaphore = new MtpSemaphoreSlim();
         RootFolders = new Dictionary<StorageLocation, MtpFolder>();
         XmlDevice = xmlDevice;

         // When the XML names no SD location this stays null, and any removable storage later
         // becomes Sd.
         _sdId = xmlDevice.GetSdCardLocation()?.MTPId;
         // An empty or failed-to-decode response is not caught here, so a throw propagates to
         // TryCreateInstance, which logs it and returns null.
         _extensionVersion = GetDorlerenExtensionVersion(portableDevice);

         using PortableDeviceValues values = portableDevice.Properties.GetValues(gdxmlFileHandle,
            PropertyKey.WPD_OBJECT_CONTAINER_FUNCTIONAL_OBJECT_ID);
         // The storage holding the device XML file is taken to be the internal storage.
         uint deviceStorageId = values.GetStorageId();

         // GetStorageIds returns an empty list when both queries fail, leaving RootFolders empty
         // and making every storage lookup fail later.
         foreach (uint storageId in GetStorageIds(portableDevice))
         {
            // Root folders have an empty name and path and an Id equal to their StorageId;
            // GetChildIds relies on that equality to recognize a root.
            MtpFolder rootFolder = new MtpFolder(storageId, string.Empty, string.Empty, storageId);
            if (storageId == deviceStorageId)
            {
               // The normal internal storage.
               RootFolders[StorageLocation.Internal] = rootFolder;
            }

            using PortableDeviceValues rootFolderValues = portableDevice.Properties.GetValues(rootFolder,
               PropertyKey.WPD_OBJECT_NAME, PropertyKey.WPD_STORAGE_TYPE);
            string storageName = rootFolderValues.GetName();
            switch ((StorageType)rootFolderValues.GetUnsignedIntegerValue(PropertyKey.WPD_STORAGE_TYPE))
            {
               case StorageType.FixedRam:
                  // Media is matched case-insensitively against the XML description. With no
                  // description the comparison against null fails and no Media root is set.
                  if (string.Equals(storageName, xmlDevice.Extensions?.MediaStorageDescription,
                                    StringComparison.OrdinalIgnoreCase))
                  {
                     // MTP doesn't distibguish between media and other internal storage,
                     // so we use the storage name to determine.
                     RootFolders[StorageLocation.Media] = rootFolder;
                  }

                  break;
               case StorageType.RemovableRam:
                  // When an SD id is known, removable storages with other names are skipped. When
                  // none is known, each removable storage overwrites Sd, so the last one listed
                  // wins.
                  if (_sdId != null && !string.Equals(_sdId, storageName, StringComparison.OrdinalIgnoreCase))
                     continue;
                  RootFolders[StorageLocation.Sd] = rootFolder;
                  break;
            }
         }

         // Registered last, so no event callback can reach RootFolders before every root is in
         // place.
         _cookie = PortableDevice.Advise(this);
      }

      #region Public Methods

      /// <summary>
      /// Returns null instead of throwing on any failure, after logging it, so callers can probe
      /// devices that lack the vendor extension.
      /// </summary>
      public static MtpDeviceManager TryCreateInstance(WinDevice winDevice)
      {
         try
         {
            var portableDevice = new PortableDevice(winDevice);
            // A null or empty reply means the device does not publish the XML file, and it is
            // treated as unsupported.
            byte[] gdxmlFileBytes = portableDevice.ExecuteWithDataPhase(OpCode.GetDorlerenDeviceXmlId);
            if (gdxmlFileBytes == null || gdxmlFileBytes.Length == 0)
               return null;

            // The first four bytes are the object handle of the XML file. A reply of one to three
            // bytes makes BitConverter throw, which ends in the catch below.
            var gdxmlFileHandle = BitConverter.ToUInt32(gdxmlFileBytes, 0);
            XmlDevice xmlDevice;
            using (PortableDeviceResources resources = portableDevice.Content.Transfer())
            using (Stream xmlStream = resources.OpenRead(gdxmlFileHandle))
            {
               xmlDevice = Serializer.Deserialize(xmlStream);
            }

            // A non-blank media storage description selects the music subclass. Otherwise the base
            // class is used.
            if (!string.IsNullOrWhiteSpace(xmlDevice.Extensions?.MediaStorageDescription))
               return new Music.MusicDeviceManager(portableDevice, winDevice, xmlDevice,
                                                   gdxmlFileHandle);

            return new MtpDeviceManager(portableDevice, winDevice, xmlDevice, gdxmlFileHandle);
         }
         catch (Exception ex)
         {
            _logger.LogError(ex, "MtpDeviceManager.TryCreateInstanceAsync Failed");
         }

         return null;
      }

      internal WinDevice Device { get; }

      #endregion

      #region IDisposable

      /// <summary>
      /// Unadvise precedes Dispose so the callback registration is removed while the device object
      /// is still usable.
      /// </summary>
      public virtual void Dispose()
      {
         _isDisposed = true;
         PortableDevice.Unadvise(_cookie);
         PortableDevice.Dispose();
      }

      #endregion

      #region IDeviceManager

      /// <summary>
      /// Returns the XML parsed at creation; nothing is read from the device.
      /// </summary>
      public Task<XmlDevice> GetXmlDeviceAsync()
      {
         return Task.FromResult(XmlDevice);
      }

      /// <summary>
      /// Returns null when the XML has no path for the device FIT data type or the file is absent
      /// from internal storage.
      /// </summary>
      public async Task<IDeviceFitInfo> GetDeviceFitInfoAsync()
      {
         ThrowIfDisposed();

         string deviceFitPath = XmlDevice.GetDataTypePath(
            DeviceManagement.Fit.Constants.FitDataTypes[FitDataType.Device].TcxName, TransferDirection.InputOutput);
         if (deviceFitPath == null)
            return null;

         // FileExistsAsync and OpenReadAsync each take the semaphore separately, so it is not held
         // between the check and the open.
         if (!await FileExistsAsync(deviceFitPath, StorageLocation.Internal))
            return null;

         // The device stream is copied fully into memory, so the device stream and its semaphore
         // hold are released before parsing starts.
         var fitStream = new MemoryStream();

         try
         {
            using (Stream deviceStream = await OpenReadAsync(deviceFitPath, StorageLocation.Internal))
            {
               await deviceStream.CopyToAsync(fitStream);
            }

            // Rewinds after the copy; without this the parser would start at the end of the
            // buffer.
            fitStream.Seek(0, SeekOrigin.Begin);
            return new DeviceFitParser(XmlDevice, fitStream);
         }
         finally
         {
            // The buffer is disposed once the parser has been constructed, so the parser only has
            // the data it reads during construction.
            fitStream?.Dispose();
         }
      }

      public Task<Stream> OpenWriteAsync(string path, ulong size, StorageLocation storageLocation)
      {
         return OpenWriteAsync(path, size, storageLocation, null);
      }

      /// <summary>
      /// On success the semaphore stays held and is released only when the returned stream raises
      /// Disposed. Any exception before that releases it in the catch.
      /// </summary>
      public async Task<Stream> OpenReadAsync(string path, StorageLocation storageLocation)
      {
         await MtpSemaphore.WaitAsync();
         try
         {
            if (!RootFolders.TryGetValue(storageLocation, out MtpFolder rootFolder))
               throw new MtpException($"StorageLocation {storageLocation} not found.");

            path = GetNormalizedPath(path);

            // A folder at the path is reported as not found just like a missing node, because only
            // MtpFile is accepted.
            var file = GetChildNodeAtPath(path, rootFolder) as MtpFile;
            if (file == null)
               throw new FileNotFoundException($"{path} does not exist on {storageLocation}");

            using PortableDeviceResources resources = PortableDevice.Content.Transfer();
            var mtpStream = resources.OpenRead(file);
            // The handler unsubscribes itself before releasing, so the release can run only once
            // per stream.
            mtpStream.Disposed += MtpStreamReadOnDisposed;
            return mtpStream;

            void MtpStreamReadOnDisposed()
            {
               mtpStream.Disposed -= MtpStreamReadOnDisposed;
               MtpSemaphore.Release();
            }
         }
         catch
         {
            MtpSemaphore.Release();
            throw;
         }
      }

      /// <summary>
      /// Returns false rather than throwing when the storage location has no root.
      /// </summary>
      public async Task<bool> FileExistsAsync(string path, StorageLocation storageLocation)
      {
         await MtpSemaphore.WaitAsync();
         try
         {
            path = GetNormalizedPath(path);
            return RootFolders.TryGetValue(storageLocation, out MtpFolder rootFolder) &&
                   GetChildNodeAtPath(path, rootFolder) is MtpFile;
         }
         finally
         {
            MtpSemaphore.Release();
         }
      }

      public async Task<bool> DirectoryExistsAsync(string path, StorageLocation storageLocation)
      {
         await MtpSemaphore.WaitAsync();
         try
         {
            path = GetNormalizedPath(path);
            return RootFolders.TryGetValue(storageLocation, out MtpFolder rootFolder) &&
                   GetChildNodeAtPath(path, rootFolder) is MtpFolder;
         }
         finally
         {
            MtpSemaphore.Release();
         }
      }

      /// <summary>
      /// Returns an empty sequence when the location or folder is missing. The path is not
      /// normalized here, but GetChildNodeAtPath splits on both separator characters.
      /// </summary>
      public async Task<IEnumerable<string>> EnumerateFilesAsync(string path, bool recursive,
                                                                 StorageLocation storageLocation)
      {
         await MtpSemaphore.WaitAsync();
         try
         {
            if (!RootFolders.TryGetValue(storageLocation, out MtpFolder rootFolder) ||
                GetChildNodeAtPath(path, rootFolder) is not MtpFolder parent)
               return Enumerable.Empty<string>();

            // The query is lazy: no children are read here, but only when the caller enumerates,
            // after this method has released the semaphore. The semaphore is handed to
            // LockingEnumerable for that later enumeration.
            return new LockingEnumerable<string>(EnumerateAndPopulateChildren(parent, recursive)
                                                       .OfType<MtpFile>()
                                                       .Select(i => i.Path),
                                                 MtpSemaphore);
         }
         finally
         {
            MtpSemaphore.Release();
         }
      }

      /// <summary>
      /// Same as EnumerateFilesAsync but keeps only folders; with recursive set, folders at every
      /// depth below the start folder are included.
      /// </summary>
      public async Task<IEnumerable<string>> EnumerateDirectoriesAsync(string path, bool recursive,
                                                                       StorageLocation storageLocation)
      {
         await MtpSemaphore.WaitAsync();
         try
         {
            if (!RootFolders.TryGetValue(storageLocation, out MtpFolder rootFolder) ||
                GetChildNodeAtPath(path, rootFolder) is not MtpFolder parent)
               return Enumerable.Empty<string>();

            return new LockingEnumerable<string>(EnumerateAndPopulateChildren(parent, recursive)
                                                       .OfType<MtpFolder>()
                                                       .Select(i => i.Path),
                                                 MtpSemaphore);
         }
         finally
         {
            MtpSemaphore.Release();
         }
      }

      /// <summary>
      /// The size comes from the cached node, read when the node was created, and not from a new
      /// device query.
      /// </summary>
      public async Task<ulong> GetFileSizeAsync(string path, StorageLocation storageLocation)
      {
         await MtpSemaphore.WaitAsync();
         try
         {
            if (!RootFolders.TryGetValue(storageLocation, out MtpFolder rootFolder))
               throw new MtpException($"StorageLocation {storageLocation} not found.");

            path = GetNormalizedPath(path);

            var file = GetChildNodeAtPath(path, rootFolder) as MtpFile;
            if (file == null)
               throw new FileNotFoundException($"{path} does not exist on {storageLocation}");

            return file.Size;
         }
         finally
         {
            MtpSemaphore.Release();
         }
      }

      /// <summary>
      /// Reads the storage capacity property of the location's root object. An unknown location
      /// throws InvalidStorageLocationException.
      /// </summary>
      public async Task<ulong> GetCapacityAsync(StorageLocation storageLocation)
      {
         await MtpSemaphore.WaitAsync();
         try
         {
            if (RootFolders.TryGetValue(storageLocation, out MtpFolder rootFolder))
            {
               using PortableDeviceValues values = PortableDevice.Properties.GetValues(rootFolder,
                  PropertyKey.WPD_STORAGE_CAPACITY);
               return values.GetUnsignedLargeIntegerValue(PropertyKey.WPD_STORAGE_CAPACITY);
            }

            throw new InvalidStorageLocationException(Device, storageLocation);
         }
         finally
         {
            MtpSemaphore.Release();
         }
      }

      /// <summary>
      /// Unlike GetCapacityAsync, an unknown location falls out of the try, so the semaphore is
      /// released before the exception is thrown.
      /// </summary>
      public async Task<ulong> GetFreeSpaceAsync(StorageLocation storageLocation)
      {
         await MtpSemaphore.WaitAsync();
         try
         {
            if (RootFolders.TryGetValue(storageLocation, out MtpFolder rootFolder))
            {
               using PortableDeviceValues values = PortableDevice.Properties.GetValues(rootFolder,
                  PropertyKey.WPD_STORAGE_FREE_SPACE_IN_BYTES);
               return values.GetUnsignedLargeIntegerValue(PropertyKey.WPD_STORAGE_FREE_SPACE_IN_BYTES);
            }
         }
         finally
         {
            MtpSemaphore.Release();
         }

         // Reached only when the location has no root folder.
         throw new InvalidStorageLocationException(Device, storageLocation);
      }

      /// <summary>
      /// A missing file or folder is not an error, because Delete returns true when the parent
      /// folder doesn't exist. Delete's false result is ignored here.
      /// </summary>
      public async Task DeleteAsync(string path, StorageLocation storageLocation)
      {
         await MtpSemaphore.WaitAsync();
         try
         {
            path = GetNormalizedPath(path);
            Delete(path, storageLocation);
         }
         finally
         {
            MtpSemaphore.Release();
         }
      }

      /// <summary>
      /// Sends the host's current local time, with its UTC offset, as the device date-time property
      /// of the object with id DEVICE.
      /// </summary>
      public async Task SetTimeAsync()
      {
         await MtpSemaphore.WaitAsync();
         try
         {
            DateTimeOffset now = DateTimeOffset.Now;
            // The offset is built by hand as ±HHMM, and the time is formatted as local time with that
            // offset appended. Example: UTC+01:30 gives "+0130".
            var sb = string.Format("{0:+00;-00}{1:D2}", now.Offset.Hours, now.Offset.Minutes);
            // Produces year, month, day, a literal T, hours, minutes, seconds, one tenths digit,
            // then the offset text.
            string timeString = now.DateTime.ToString("yyyyMMddTHHmmss.f" + sb);
            using var values = new PortableDeviceValues();
            values.SetStringValue(PropertyKey.WPD_DEVICE_DATETIME, timeString);
            using PortableDeviceValues res = PortableDevice.Properties.SetValues("DEVICE", values.Values);
         }
         finally
         {
            MtpSemaphore.Release();
         }
      }

      /// <summary>
      /// SdTemp is always reported present without checking any root. Other locations exist only
      /// while they have an entry in RootFolders.
      /// </summary>
      public Task<bool> StorageLocationExistsAsync(StorageLocation storageLocation)
      {
         // No root is ever stored under SdTemp in this class, so the answer cannot come from the
         // dictionary.
         if (storageLocation == StorageLocation.SdTemp)
            return Task.FromResult(true);
         return Task.FromResult(RootFolders.ContainsKey(storageLocation));
      }

      public Task<bool> IsStorageLocationWriteProtectedAsync(StorageLocation storageLocation)
      {
         // Not sure how to tell if an mtp device is read-only
         return Task.FromResult(false);
      }

      /// <summary>
      /// Get information about a file from an MTP device.
      /// </summary>
      /// <param name="path">The path and name of the file.</param>
      /// <param name="storageLocation">The storage location to query.</param>
      /// <returns>The file information.</returns>
      public async Task<DeviceFileInfo> GetFileInfo(string path, StorageLocation storageLocation)
      {
         // A missing file yields a DeviceFileInfo built from the path alone.
         if (!await FileExistsAsync(path, storageLocation))
            return new DeviceFileInfo(path);

         ulong length = await GetFileSizeAsync(path, storageLocation);
         // No modification time is read from the device, so DateTime.MinValue is used. The
         // existence check and the size read take the semaphore separately.
         return new DeviceFileInfo(path, DateTime.MinValue, (long)length);
      }

      #endregion

      #region IPortableDeviceEventCallback Implementation

      /// <summary>
      /// As an async void callback its exceptions cannot reach a caller, so every failure is caught
      /// and logged as a warning.
      /// </summary>
      public async void OnEvent(IPortableDeviceValues pEventParameters)
      {
         try
         {
            using var values = new PortableDeviceValues(pEventParameters);
            Guid eventId = values.GetEventId();
            if (eventId != PortableDeviceGuids.WPD_EVENT_OBJECT_ADDED &&
                eventId != PortableDeviceGuids.WPD_EVENT_OBJECT_REMOVED)
               return;

            uint objectId = values.GetObjectId();
            uint storageId = values.GetStorageId();
            // Only events on a storage object itself, whose object id equals its storage id,
            // matter; ordinary file and folder events are ignored.
            if (objectId != storageId)
               return;

            await MtpSemaphore.WaitAsync();
            try
            {
               if (eventId == PortableDeviceGuids.WPD_EVENT_OBJECT_ADDED)
               {
                  // The name match here is case-sensitive, unlike the constructor's
                  // case-insensitive match.
                  if (_sdId == null || _sdId == values.GetName())
                  {
                     RootFolders[StorageLocation.Sd] = new MtpFolder(objectId, string.Empty, string.Empty, objectId);
                     // The connected event fires three seconds after the root is registered. The
                     // semaphore stays held for that delay, so other device calls wait.
                     await Task.Delay(3000).ConfigureAwait(false);
                     SdCardConnnected?.Invoke(Device, this);
                  }
               }
               else if (eventId == PortableDeviceGuids.WPD_EVENT_OBJECT_REMOVED)
               {
                  // Removal only applies when the removed storage is the current Sd root. Other
                  // storages leave RootFolders unchanged.
                  if (RootFolders.TryGetValue(StorageLocation.Sd, out MtpFolder folder) &&
                      folder.Id == objectId)
                  {
                     RootFolders.Remove(StorageLocation.Sd);
                     // The disconnect handler is queued with Task.Run, so it is not run inline
                     // while this method holds the semaphore.
                     _ = Task.Run(() => SdCardDisconnnected?.Invoke(Device));
                  }
               }
            }
            finally
            {
               MtpSemaphore.Release();
            }
         }
         catch (Exception ex)
         {
            _logger.LogWarning(ex, "MtpDeviceManager.OnEvent Failed");
         }
      }

      #endregion

      /// <summary>
      /// Overwrites any file at the path. The semaphore stays held until the returned stream is
      /// disposed, and the callback then receives the new node and its parent, as used by
      /// subclasses.
      /// </summary>
      protected async Task<Stream> OpenWriteAsync(string path, ulong size, StorageLocation storageLocation,
                                                  Action<MtpFile, MtpFolder> createdFileCallback)
      {
         await MtpSemaphore.WaitAsync();
         try
         {
            if (!RootFolders.TryGetValue(storageLocation, out MtpFolder rootFolder))
               throw new MtpException($"StorageLocation {storageLocation} not found.");

            path = GetNormalizedPath(path);
            // Stays zero for a new file; an existing file's size is added back to free space
            // because overwriting frees it.
            ulong existingFileSize = 0;
            MtpNode existingNode = GetChildNodeAtPath(path, rootFolder);
            if (existingNode != null)
            {
               // If the node exists, its the file we're going to overwrite
               if (existingNode is not MtpFile existingFile)
                  throw new IOException("An object exists at the given path that was not a file.");

               // Example: with 100 bytes free, an existing 30-byte file and a size of 120, the
               // check below sees 130 and allows the write.
               existingFileSize = existingFile.Size;
            }

            ulong storageFreeSpace;
            string fileName;
            string directory;
            MtpFolder parentFolder;
            using (PortableDeviceValues freeSpaceValues = PortableDevice.Properties.GetValues(rootFolder,
               PropertyKey.WPD_STORAGE_FREE_SPACE_IN_BYTES))
            {
               storageFreeSpace = freeSpaceValues.GetUnsignedLargeIntegerValue(PropertyKey.WPD_STORAGE_FREE_SPACE_IN_BYTES);
               storageFreeSpace += existingFileSize;
            }

            // Checked before any folders are created or files deleted, so a space failure changes
            // nothing on the device.
            if (storageFreeSpace < size)
               throw new IOException("There is not enough space on the disk.");

            fileName = Path.GetFileName(path);
            directory = Path.GetDirectoryName(path);
            // Creates every missing folder along the directory path and returns the deepest one as
            // the parent.
            parentFolder = CreateDirectory(directory, storageLocation);

            // Deletes every existing object with this name before creating the new one. Delete
            // returns false only when renaming a protected file fails.
            if (!Delete(path, storageLocation))
               throw new IOException("Failed to delete " + path + ".");

            using var values = new PortableDeviceValues();

            // Regex replaces surrogate pairs in the filename
            fileName = Regex.Replace(fileName, @"[\uD800-\uDBFF][\uDC00-\uDFFF]", "□");
            values.SetOriginalFileName(fileName);
            values.SetName(fileName);
            values.SetParent(parentFolder);
            values.SetSize(size);

            // The new object is created from these properties; size must match the bytes later
            // written to the stream.
            MtpStream mtpStream = PortableDevice.Content.OpenWrite(values);
            // The write completes only on dispose, so the node cache is updated then, not here.
            mtpStream.Disposed += MtpStreamWriteOnDisposed;
            return mtpStream;

            void MtpStreamWriteOnDisposed()
            {
               mtpStream.Disposed -= MtpStreamWriteOnDisposed;

               try
               {
                  // ObjectId is null when the device did not assign an id; then the cache is left
                  // unchanged but the semaphore is still released.
                  uint? id = mtpStream.ObjectId;
                  if (id != null)
                  {
                     // Reads the new object back and caches it under its parent, so later lookups
                     // find it without re-enumerating the folder.
                     if (CreateNode(id.Value, parentFolder) is MtpFile file)
                     {
                        parentFolder.Children[id.Value] = file;
                        createdFileCallback?.Invoke(file, parentFolder);
                     }
                  }
               }
               finally
               {
                  MtpSemaphore.Release();
               }
            }
         }
         catch
         {
            MtpSemaphore.Release();
            throw;
         }
      }

      /// <summary>
      /// Walks the path one component at a time, reusing existing folders and creating missing
      /// ones. A file blocking a component makes it throw an IOException.
      /// </summary>
      private MtpFolder CreateDirectory(string path, StorageLocation storageLocation)
      {
         if (!RootFolders.TryGetValue(storageLocation, out MtpFolder rootFolder))
            throw new MtpException($"Failed to create directory. StorageLocation {storageLocation} not found.");

         MtpFolder parent = rootFolder;
         string newPath = string.Empty;
         // For a file at the root, Path.GetDirectoryName gives an empty string; Split yields one
         // empty component, which GetChildNodeAtPath resolves to the root itself, so the root is
         // returned.
         foreach (string pathComponent in path.Split(new[]
                                                     {
                                                        Path.DirectorySeparatorChar,
                                                        Path.AltDirectorySeparatorChar
                                                     }))
         {
            newPath = Path.Combine(newPath, pathComponent);
            // A file with the component's name blocks folder creation, since MTP can't have both
            // under one parent.
            if (GetChildNodeAtPath(pathComponent, parent) is MtpFile)
               throw new IOException("Failed to create " + path);

            if (GetChildNodeAtPath(pathComponent, parent) is MtpFolder folder)
            {
               parent = folder;
               continue;
            }

            using var values = new PortableDeviceValues();
            values.SetParent(parent);
            values.SetName(pathComponent);
            values.SetContentType(PortableDeviceGuids.WPD_CONTENT_TYPE_FOLDER);

            uint createdId = PortableDevice.Content.CreateObjectWithPropertiesOnly(values);
            // The new folder is cached right away with a path built from the components walked so
            // far, so later components and lookups find it without re-enumerating.
            var createdFolder = new MtpFolder(createdId, pathComponent, newPath, parent.StorageId);
            parent.Children[createdId] = createdFolder;
            parent = createdFolder;
         }

         return parent;
      }

      /// <summary>
      /// Sends the GUID and the option in one vendor operation and maps the reply to a status. It
      /// runs synchronously and wraps the result in a completed task.
      /// </summary>
      public Task<GuidMatchStatus> GuidMatchCheck(Guid dorlerenGuid, GuidExchangeOption option)
      {
         // Based on the MTP Extension version supported by the device
         if (_extensionVersion < Constants.DorlerenGuidMatchMinVersion)
            return Task.FromResult(GuidMatchStatus.Unsupported);

         try
         {
            GuidMatchStatus guidMatchStatus = GuidMatchStatus.Unsupported;
            // Five operation parameters: the GUID as four 32-bit chunks followed by the option
            // value.
            var orderedGuidPassIn = new object[5];
            uint[] chunkArray = GuidExtensions.ConvertTo4ByteChunkArray(dorlerenGuid);
            Array.Copy(chunkArray, orderedGuidPassIn, 4);
            orderedGuidPassIn[4] = (uint)option;
            using PortableDeviceValues passIn = PortableDevice.ExecuteWithoutDataPhase(OpCode.DorlerenGuidExchange,
                                                                                       orderedGuidPassIn);
            using var parameters = passIn.GetIPortableDevicePropVariantCollectionValue(
               PropertyKey.WPD_PROPERTY_RESPONSE_PARAMS);
            ResponseCode responseCode = passIn.GetResponseCode();
            // A device that rejects the operation reports Unsupported without an error being
            // logged.
            if (responseCode == ResponseCode.OperationNotSupported)
            {
               _logger.LogInformation(
                  $"GuidMatchCheck - Device doesn't support this OpCode. Response code: {responseCode}.");
               return Task.FromResult(GuidMatchStatus.Unsupported);
            }

            // Any other non-Ok response throws into the catch below and returns Error.
            if (responseCode != ResponseCode.Ok)
               throw new MtpException($"Failed GuidMatchCheck on device. ResponseCode: {responseCode}.");

            // Only the MatchGuid option reads a result parameter; other options return Unsupported
            // even when the device answers Ok.
            if (option == GuidExchangeOption.MatchGuid)
            {
               uint param0 = parameters.Get<uint>(0);
               guidMatchStatus = param0 switch
               {
                  0 => GuidMatchStatus.Unset,
                  1 => GuidMatchStatus.Match,
                  2 => GuidMatchStatus.NoMatch,
                  _ => GuidMatchStatus.Unsupported
               };
            }

            _logger.LogInformation($"GuidExchangeOption: {option}. ResponseCode: {responseCode}.");
            return Task.FromResult(guidMatchStatus);
         }
         catch (Exception ex)
         {
            _logger.LogInformation(ex, $"GuidExchangeOption Exception: {option}.");
            return Task.FromResult(GuidMatchStatus.Error);
         }
      }

      /// <summary>
      /// Deletes a file off the device using MTP
      /// </summary>
      /// <param name="path">
      /// Full path of the file to delete where path components are seperated by back slashes
      /// (i.e. "Dorleren/GPX/New.gpx")
      /// </param>
      /// <param name="storageLocation">Storage location of deleted file</param>
      /// <returns>Returns true if the file was successfully deleted;</returns>
      protected bool Delete(string path, StorageLocation storageLocation)
      {
         // Removes every cached child with the file name from its parent folder on the device and
         // from the cache. It returns true when the parent folder doesn't exist, so callers treat
         // a missing file as deleted.
         if (!RootFolders.TryGetValue(storageLocation, out MtpFolder rootFolder))
            throw new MtpException($"Failed to delete file. StorageLocation {storageLocation} not found.");

         string fileName = Path.GetFileName(path);
         string directory = Path.GetDirectoryName(path);

         // Nothing to delete when the parent directory is absent or is a file.
         if (GetChildNodeAtPath(directory, rootFolder) is not MtpFolder parentDirectory)
            return true;

         // Loops because a folder may hold several objects with the same name. Each pass removes
         // the matched node from the cache, so the next lookup finds the next match or ends the
         // loop.
         while (GetChildNodeAtPath(fileName, parentDirectory) is {} node)
         {
            // Protected names get special handling; other names go straight to the standard WPD
            // delete below.
            if (Constants.ProtectedFiles.Contains(node.Name))
            {
               // Older extension versions rename the protected file to a random name first, then
               // delete it through the standard path below.
               if (_extensionVersion < Constants.DorlerenDeleteMinVersion)
               {
                  MtpNode renamedNode = RenameNode(node, parentDirectory, Path.GetRandomFileName());
                  if (renamedNode == null)
                     return false;

                  node = renamedNode;
                  // Continue to PortableDevice.Delete below to finish deleting the node
               }
               else
               {
                  using (PortableDeviceValues dorlerenDeletePassIn =
                     PortableDevice.ExecuteWithoutDataPhase(OpCode.DorlerenDeleteObject, node.Id))
                  {
                     ResponseCode responseCode = dorlerenDeletePassIn.GetResponseCode();

                     // The node is removed from the cache whatever the response code is; the code
                     // is only logged.
                     parentDirectory.Children.Remove(node.Id);
                     _logger.LogInformation(
                        $"Deleted {node.Path}. ResponseCode: {responseCode}.");
                     continue;
                  }
               }
            }

            // The response is logged but not checked, and the node is removed from the cache
            // either way.
            var response = PortableDevice.Content.Delete(node);
            parentDirectory.Children.Remove(node.Id);
            _logger.LogInformation($"Deleted {node.Path}. WpdResponse: {response}.");
         }

         return true;
      }

      /// <summary>
      /// Renames through a raw WPD properties-set command on the original file name property, then
      /// re-reads the object to confirm. Returns null on any failure, which Delete reports as
      /// false.
      /// </summary>
      private MtpNode RenameNode(MtpNode node, MtpFolder parentFolder, string newName)
      {
         try
         {
            using (PortableDeviceValues propertyValues = new PortableDeviceValues())
            {
               propertyValues.SetStringValue(PropertyKey.WPD_OBJECT_ORIGINAL_FILE_NAME, newName);

               using (var baton = new PortableDeviceValues())
               {
                  baton.SetCommand(PropertyKey.WPD_COMMAND_OBJECT_PROPERTIES_SET);
                  baton.SetStringValue(PropertyKey.WPD_PROPERTY_OBJECT_PROPERTIES_OBJECT_ID, node.GetStringId());
                  baton.SetIPortableDeviceValuesValue(PropertyKey.WPD_PROPERTY_OBJECT_PROPERTIES_PROPERTY_VALUES,
                                                      propertyValues);

                  using (var results = PortableDevice.SendCommand(baton))
                  {
                     // CreateNode names files by their original file name, so a successful rename
                     // shows up in the re-read node's Name.
                     MtpNode newNode = CreateNode(node.Id, parentFolder);
                     // The cache entry under the same id is replaced only when the device really
                     // reports the new name.
                     if (newNode != null && newNode.Name == newName)
                     {
                        parentFolder.Children[newNode.Id] = newNode;
                        return newNode;
                     }
                  }
               }
            }
         }
         catch (Exception ex)
         {
            _logger.LogError(ex, "Failed to rename node " + node.Path);
         }

         return null;
      }

      /// <summary>
      /// Locates a child based on path
      /// </summary>
      /// <param name="path">Path of child to look for. Path may be relative and may contain back slashes</param>
      /// <param name="parent">The folder from which to search for the child.</param>
      /// <returns>The node at the specified path. Returns null if the node could not be found.</returns>
      private MtpNode GetChildNodeAtPath(string path, MtpFolder parent)
      {
         // Leading and trailing separators are dropped, so an empty, separator-only or whitespace
         // path returns the starting folder itself.
         path = path.Trim(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar });
         if (string.IsNullOrWhiteSpace(path))
            return parent;

         MtpNode currentNode = parent;
         string[] pathComponents = path.Split(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar });
         foreach (string pathComponent in pathComponents)
         {
            // A file in the middle of the path, or a component that matched nothing on the
            // previous pass (null), ends the walk with null.
            if (currentNode is not MtpFolder currentFolder)
               return null;

            // Names are compared case-insensitively. Example: "GPX\New.gpx" enumerates the root's
            // children to find GPX, then GPX's children to find New.gpx.
            currentNode = EnumerateAndPopulateChildren(currentFolder).FirstOrDefault(
               i => string.Equals(i.Name, pathComponent, StringComparison.OrdinalIgnoreCase));
         }

         return currentNode;
      }

      /// <summary>
      /// Populates the children of the specified folder.
      /// This method call is lazy and blocking.
      /// </summary>
      /// <param name="folder"></param>
      /// <param name="recursive"></param>
      private IEnumerable<MtpNode> EnumerateAndPopulateChildren(MtpFolder folder, bool recursive = false)
      {
         // Device enumeration happens only when the folder has no cached children and has not been
         // enumerated. After a successful pass Enumerated is set, and the error case leaves the
         // method, so the loop body runs at most once.
         while (folder.Children.Count == 0 && !folder.Enumerated)
         {
            try
            {
               // We might not have any children.
               // If so, EnumObjects will throw a COMException
               foreach (uint childId in GetChildIds(folder))
               {
                  // Ids are cached with null placeholders; each node's properties are fetched only
                  // when the loop below reaches it.
                  folder.Children[childId] = null;
               }

               folder.Enumerated = true;
            }
            catch (COMException ex) when (ex.ErrorCode == unchecked((int)0x80070490))
            {
               // This directory is just empty.
               yield break;
            }
         }

         // Iterates a snapshot of the keys because placeholders are replaced and failed entries
         // removed during the loop.
         foreach (uint childId in folder.Children.Keys.ToList())
         {
            MtpNode child;
            if (folder.Children.TryGetValue(childId, out child))
            {
               if (child == null)
               {
                  // Objects that vanished or have no usable name make CreateNode return null and
                  // are dropped from the cache.
                  child = CreateNode(childId, folder);
                  if (child == null)
                  {
                     folder.Children.Remove(childId);
                     continue;
                  }

                  folder.Children[childId] = child;
               }

               yield return child;
            }
         }

         // Recursion is depth-first: this folder's children come first, then each child folder's
         // descendants in turn.
         if (recursive)
         {
            foreach (MtpFolder childFolder in folder.Children.Values.OfType<MtpFolder>())
            {
               foreach (MtpNode child in EnumerateAndPopulateChildren(childFolder, true))
                  yield return child;
            }
         }
      }

      /// <summary>
      /// Creates a node for the given object
      /// </summary>
      /// <param name="objectId">The objectId of the node</param>
      /// <param name="parent">The parent folder of the node</param>
      /// <returns>The new node; null if there is a problem retreiving information about the given objectId</returns>
      private MtpNode CreateNode(uint objectId, MtpFolder parent)
      {
         try
         {
            using PortableDeviceValues values = PortableDevice.Properties.GetValues(objectId,
               PortableDeviceProperties.NodeCreationPropKeys);
            // Objects without a content type are skipped by returning null.
            Guid contentType = values.GetContentType();

            if (contentType == Guid.Empty)
               return null;

            // Functional objects are treated as folders, so storages and similar containers can be
            // walked like directories.
            if (contentType == PortableDeviceGuids.WPD_CONTENT_TYPE_FOLDER ||
                contentType == PortableDeviceGuids.WPD_CONTENT_TYPE_FUNCTIONAL_OBJECT)
            {
               string folderName = values.GetName();
               string path = Path.Combine(parent.Path, folderName);
               return new MtpFolder(objectId, folderName, path, parent.StorageId);
            }

            string fileName = values.GetOriginalFileName();
            ulong size = values.GetObjectSize();

            // Files without an original file name cannot be matched by name, so they are treated
            // as absent.
            if (string.IsNullOrWhiteSpace(fileName))
               return null;

            return new MtpFile(objectId, fileName, Path.Combine(parent.Path, fileName), size, parent.StorageId);
         }
         catch (COMException ex) when (ex.ErrorCode == unchecked((int)0x80070490))
         {
            // This file was just deleted.
            return null;
         }
      }

      /// <summary>
      /// Combines WPD enumeration with a raw MTP object-id query. The HashSet merges ids returned
      /// by both.
      /// </summary>
      private HashSet<uint> GetChildIds(MtpFolder folder)
      {
         // For an empty folder this throws the COMException that EnumerateAndPopulateChildren
         // catches.
         HashSet<uint> childIds = PortableDevice.Content.EnumObjects(folder);

         // Root folders have Id equal to StorageId, as the constructor and OnEvent create them;
         // for those, uint.MaxValue is sent as the parent handle instead of the folder id.
         uint objectHandle = folder.Id == folder.StorageId ? uint.MaxValue : folder.Id;
         byte[] bytes = PortableDevice.ExecuteWithDataPhase(OpCode.GetObjectIds, folder.StorageId, objectHandle);
         if (bytes is {Length: > 0})
         {
            List<uint> newChildIds = GetUnsignedIntegers(bytes);
            foreach (uint newChild in newChildIds)
            {
               childIds.Add(newChild);
            }
         }

         return childIds;
      }

      private static Version GetDorlerenExtensionVersion(PortableDevice portableDevice)
      {
         // An empty or null response gives Version 0.0, which falls below any higher minimum
         // version and leaves the extension paths unused.
         byte[] guidBytes = portableDevice.ExecuteWithDataPhase(OpCode.GetDorlerenExtensionVersion);

         // The version is returned as a UTF-16LE encoded string excluding the null-terminating character.
         return guidBytes is not {Length: > 0}
                   ? new Version()
                   : new Version(Encoding.Unicode.GetString(guidBytes, 1, guidBytes.Length - 3));
      }

      /// <summary>
      /// Tries the vendor storage-id operation first, then the standard one. Failures are logged
      /// and fall through, and an empty list results when both fail.
      /// </summary>
      private static List<uint> GetStorageIds(PortableDevice portableDevice)
      {
         // The Dorleren extension method returns all storage object Ids.
         try
         {
            // A null result also falls through to the standard operation.
            byte[] result = portableDevice.ExecuteWithDataPhase(OpCode.DorlerenGetStorageIds);
            if (result != null)
               return GetUnsignedIntegers(result);
         }
         catch
         {
            _logger.LogWarning($"Failed to send OpCode {OpCode.DorlerenGetStorageIds}");
         }

         // Backup if device doesn't support Dorleren storage ids extension
         try
         {
            byte[] result = portableDevice.ExecuteWithDataPhase(OpCode.GetStorageIds);
            if (result != null)
               return GetUnsignedIntegers(result);
         }
         catch
         {
            _logger.LogWarning($"Failed to send OpCode {OpCode.GetStorageIds}");
         }

         // With no storages found, the constructor creates no root folders.
         return new List<uint>();
      }

      /// <summary>
      /// Normalizes the path by replacing all forward slashes with backward slashes
      /// </summary>
      /// <param name="path">The path to normalize</param>
      /// <returns>Normalized path</returns>
      protected static string GetNormalizedPath(string path)
      {
         // Throws on a null path. Lookups split on both separators anyway; this keeps stored and
         // reported paths in one form.
         return path.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
      }

      /// <summary>
      /// Skips the leading four-byte count and returns the 32-bit values after it. Example: a
      /// 12-byte reply gives two values, copied from offset 4.
      /// </summary>
      private static List<uint> GetUnsignedIntegers(byte[] bytes)
      {
         var storageIds = new uint[bytes.Length / 4 - 1];
         // The first int is the size of the array followed byte the storageIds themselves.
         // We can just ignore it since its always 1 because we've only requested the storageIds for one device.
         Buffer.BlockCopy(bytes, 4, storageIds, 0, bytes.Length - 4);
         return storageIds.ToList();
      }

      /// <summary>
      /// Protected so that subclasses can guard their own members against use after Dispose.
      /// </summary>
      protected void ThrowIfDisposed()
      {
         if (_isDisposed)
            throw new ObjectDisposedException(nameof(MtpDeviceManager));
      }
   }
}
