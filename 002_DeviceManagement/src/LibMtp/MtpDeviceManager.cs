/*
 * Exposes one MTP device's storages as a path-based file system on top of libmtp calls made
 * through a device handle opened in the constructor. Logical storage locations are mapped to
 * storage root nodes, and each path lookup walks a tree of cached nodes, listing a folder from the
 * device the first time it is visited. Most requests run under one async lock. Reads and writes
 * hand back a pipe stream whose other end libmtp fills or drains on a background task, and that
 * task takes the same lock once the request has released it. A dedicated thread reads device
 * events and remaps or drops the SD storage as cards come and go.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DeviceManagement.Fit;
using DeviceManagement.LibUsb;
using DeviceXmlUtil;
using Nito.AsyncEx;
using static DeviceManagement.Constants;

namespace DeviceManagement.LibMtp
{
    internal class MtpDeviceManager : IDeviceManager
    {
        #region Fields

        /// <summary>
        /// Serializes device calls and all changes to the node caches and storage map. Requests
        /// take it asynchronously and transfer tasks take it synchronously; AsyncLock is not
        /// reentrant, so code already holding it must not wait on work that takes it again.
        /// </summary>
        private readonly AsyncLock _lock = new AsyncLock();
        private readonly MacDevice<RawDeviceHandle> _device;
        private readonly DeviceHandle _handle;
        /// <summary>
        /// Parsed from the description file that _gdxmlFile locates, so forcing this value also
        /// forces that node.
        /// </summary>
        private readonly Lazy<XmlDevice> _xmlDevice;
        private readonly Lazy<MtpNode> _gdxmlFile;
        /// <summary>
        /// Read on the first Delete to choose between the vendor delete operation and the standard
        /// one.
        /// </summary>
        private readonly Lazy<Version> _extensionVersion;
        private readonly Thread _mtpEventThread;

        /// <summary>
        /// Maps each logical location to the root node of the storage behind it; one storage can
        /// back several locations and then share one node. Written by the constructor before the
        /// event thread starts, and afterwards only under _lock.
        /// </summary>
        private readonly Dictionary<StorageLocation, MtpNode> _storageMap = new Dictionary<StorageLocation, MtpNode>();

        /// <summary>
        /// Set by Dispose and read without the lock, both by ThrowIfDisposed and by the event
        /// thread after each event.
        /// </summary>
        private bool _isDisposed;

        #endregion

        #region Constructors

        public MtpDeviceManager(MacDevice<RawDeviceHandle> device)
        {
            _device = device;
            _handle = DeviceHandle.Open(device);
            // A failed open throws here, so a constructed instance holds an open handle until
            // Dispose.
            if (_handle.IsInvalid)
                throw new LibMtpException("LIBMTP_Open_Raw_Device_Uncached failed on device " + device.Id);

            // Nothing is read from the device here; each value is fetched the first time its Value
            // is used.
            _extensionVersion = new Lazy<Version>(ReadDorlerenExtensionVersion);
            _gdxmlFile = new Lazy<MtpNode>(ReadDorlerenDeviceXmlNode);
            _xmlDevice = new Lazy<XmlDevice>(ReadXmlDevice);

            var storages = _handle.GetDeviceStorages();
            foreach (var storage in storages)
            {
                // Id 0 marks a storage root. EnumerateNode and OpenWriteAsync turn it into
                // uint.MaxValue, which libmtp uses as the root folder id.
                var node = new MtpNode(0, 0, storage.Id, string.Empty, string.Empty, 0, FileType.LIBMTP_FILETYPE_FOLDER);
                // The first pass forces _gdxmlFile, which sends the vendor id request and a
                // metadata query; the storage holding that file becomes the internal location.
                if (storage.Id == _gdxmlFile.Value.StorageId)
                    _storageMap[StorageLocation.Internal] = node;
                // A fixed storage becomes the media location only when its description equals the
                // one given in the device description file.
                if (storage.StorageType == DeviceManagement.Mtp.StorageType.FixedRam && storage.StorageDescription == _xmlDevice.Value.Extensions.MediaStorageDescription)
                    _storageMap[StorageLocation.Media] = node;
                if (storage.StorageType == DeviceManagement.Mtp.StorageType.RemovableRam)
                {
                    // When the description file names no SD location, any removable storage
                    // qualifies; if several qualify, the last one in the device's order wins.
                    var sdCardMtpId = _xmlDevice.Value.GetSdCardLocation()?.MTPId;
                    if (sdCardMtpId == null || sdCardMtpId == storage.StorageDescription)
                        _storageMap[StorageLocation.Sd] = node;
                }
            }

            // Started last, so the reads above and the initial storage map are complete before
            // events can change them.
            _mtpEventThread = new Thread(WatchMtpEvents);
            _mtpEventThread.Start();
        }

        #endregion

        #region Public methods

        public void Dispose()
        {
            // The event thread sees this flag only after its current blocking read returns.
            _isDisposed = true;
            _handle.Dispose();
        }

        #endregion

        #region IDeviceManager methods

        public async Task<XmlDevice> GetXmlDeviceAsync()
        {
            ThrowIfDisposed();
            using (await _lock.LockAsync())
            {
                // Parses the description file on first use unless the constructor already did, and
                // afterwards returns the cached object.
                return _xmlDevice.Value;
            }
        }

        Task<IDeviceFitInfo> IDeviceManager.GetDeviceFitInfoAsync()
        {
            // MTP devices yield no FIT information; callers get a completed task with a null
            // result.
            return Task.FromResult((IDeviceFitInfo)null);
        }

        async Task<Stream> IDeviceManager.OpenWriteAsync(string path, ulong size, StorageLocation storageLocation)
        {
            ThrowIfDisposed();
            using (await _lock.LockAsync())
            {
                // Any file already at the path is removed first, so the new object replaces it; a
                // missing file is not an error.
                Delete(path, storageLocation);

                if (!_storageMap.TryGetValue(storageLocation, out var rootFolder))
                    throw new InvalidStorageLocationException(_device, storageLocation);

                // Free space is queried live, and Single throws if the mapped storage is no longer
                // in the device's list.
                var freeSpace = _handle.GetDeviceStorages().Single(i => i.Id == rootFolder.StorageId).FreeSpace;
                if (freeSpace < size)
                    throw new IOException("There is not enough space on the device.");

                // Create pipe
                var serverPipe = new AnonymousPipeServerStream(PipeDirection.In, HandleInheritability.Inheritable);
                // libmtp reads the content from the server end, and the caller writes into the
                // client end, wrapped in the returned stream.
                var clientPipe = new AnonymousPipeClientStream(PipeDirection.Out, serverPipe.ClientSafePipeHandle);

                // For a bare name such as "log.txt" the directory name is empty, and
                // CreateDirectory resolves that to the storage root; "a/log.txt" gives folder "a",
                // created if absent.
                var parent = CreateDirectory(Path.GetDirectoryName(path), storageLocation);

                // The send runs after this method returns and the lock is released; it takes the
                // lock again for the whole transfer.
                var sendFromFdTask = Task.Run(() =>
                {
                    unsafe
                    {
                        var fileT = Mtp.LIBMTP_new_file_t();
                        try
                        {
                            var filename = Path.GetFileName(path);
                            fileT->filename = (char*)Marshal.StringToCoTaskMemAnsi(filename);
                            fileT->filesize = size;
                            fileT->storage_id = parent.StorageId;
                            // A storage-root parent (id 0) is sent as uint.MaxValue, libmtp's root
                            // folder id.
                            fileT->parent_id = parent.Id == 0 ? uint.MaxValue : parent.Id;

                            using (_lock.Lock())
                            {
                                // libmtp reads the file content from the server pipe's descriptor
                                // and, on success, sets item_id in fileT, which the cache entry
                                // below uses.
                                var result = Mtp.LIBMTP_Send_File_From_File_Descriptor(_handle, serverPipe.SafePipeHandle.DangerousGetHandle().ToInt32(), fileT, null, IntPtr.Zero);

                                // Dispose server pipe so that Read operations to client pipe end immediately
                                serverPipe.Dispose();

                                if (result == 0)
                                {
                                    // Caching the new node lets later lookups find the file
                                    // without listing the parent folder again.
                                    parent.Children[filename] = new MtpNode(fileT->item_id, parent.Id, parent.StorageId, filename, Path.Combine(parent.Path, filename), size, fileT->filetype);
                                }
                                else
                                {
                                    throw new LibMtpException("Failed to send " + path, _handle);
                                }
                            }
                        }
                        finally
                        {
                            // Runs on success and failure alike, after the lock has been released.
                            Mtp.LIBMTP_destroy_file_t(fileT);
                        }
                    }
                    return;
                });

                return new MtpPipeStream(clientPipe, sendFromFdTask);
            }
        }

        async Task<Stream> IDeviceManager.OpenReadAsync(string path, StorageLocation storageLocation)
        {
            ThrowIfDisposed();
            using (await _lock.LockAsync())
            {
                var node = FindNode(path, storageLocation);
                // Folders are rejected the same way as missing paths, both with
                // FileNotFoundException.
                if (node == null || node.FileType == FileType.LIBMTP_FILETYPE_FOLDER)
                    throw new FileNotFoundException($"Device {_device.Id}, StorageLocation {storageLocation}", path);

                // The returned stream is filled by a background transfer, so reading it is what
                // drives the download; the transfer takes the lock once this call releases it.
                return OpenRead(node.Id, true);
            }
        }

        async Task<bool> IDeviceManager.FileExistsAsync(string path, StorageLocation storageLocation)
        {
            ThrowIfDisposed();
            using (await _lock.LockAsync())
            {
                var node = FindNode(path, storageLocation);
                return node?.FileType != null;
            }
        }

        async Task<bool> IDeviceManager.DirectoryExistsAsync(string path, StorageLocation storageLocation)
        {
            ThrowIfDisposed();
            using (await _lock.LockAsync())
            {
                var node = FindNode(path, storageLocation);
                return node?.FileType == FileType.LIBMTP_FILETYPE_FOLDER;
            }
        }
        async Task<IEnumerable<string>> IDeviceManager.EnumerateFilesAsync(string path, bool recursive, StorageLocation storageLocation)
        {
            ThrowIfDisposed();
            using (await _lock.LockAsync())
            {
                var node = FindNode(path, storageLocation);
                // EnumerateFilePaths builds a complete list, so all folder listing for a recursive
                // walk happens while the lock is held.
                var paths = node == null ? Enumerable.Empty<string>() : EnumerateFilePaths(node, recursive);
                return paths;
            }
        }

        async Task<IEnumerable<string>> IDeviceManager.EnumerateDirectoriesAsync(string path, bool recursive, StorageLocation storageLocation)
        {
            ThrowIfDisposed();
            using (await _lock.LockAsync())
            {
                var node = FindNode(path, storageLocation);
                // FindNode has already listed the target folder, so its cached children hold its
                // direct subfolders.
                var paths = node?.Children
                    .Where(i => i.Value.FileType == FileType.LIBMTP_FILETYPE_FOLDER)
                    .Select(i => i.Value.Path);
                return paths ?? Enumerable.Empty<string>();
            }
        }

        async Task<ulong> IDeviceManager.GetFileSizeAsync(string path, StorageLocation storageLocation)
        {
            ThrowIfDisposed();
            using (await _lock.LockAsync())
            {
                var node = FindNode(path, storageLocation);
                if (node == null || node.FileType == FileType.LIBMTP_FILETYPE_FOLDER)
                    throw new FileNotFoundException($"Device {_device.Id}, StorageLocation {storageLocation}", path);

                // This is the size cached when the parent folder was listed or the file was
                // written, not a fresh query.
                return node.FileSize;
            }
        }

        async Task<ulong> IDeviceManager.GetCapacityAsync(StorageLocation storageLocation)
        {
            ThrowIfDisposed();
            using (await _lock.LockAsync())
            {
                if (!_storageMap.TryGetValue(storageLocation, out var root))
                    throw new InvalidStorageLocationException(_device, storageLocation);

                // Capacity comes from a fresh storage list. If the mapped storage is missing from
                // it, the loop falls through and the exception below is thrown after the lock is
                // released.
                foreach (var deviceStorage in _handle.GetDeviceStorages())
                {
                    if (deviceStorage.Id == root.StorageId)
                        return deviceStorage.Capacity;
                }
            }

            throw new InvalidStorageLocationException(_device, storageLocation);
        }

        async Task<ulong> IDeviceManager.GetFreeSpaceAsync(StorageLocation storageLocation)
        {
            ThrowIfDisposed();
            using (await _lock.LockAsync())
            {
                if (!_storageMap.TryGetValue(storageLocation, out var root))
                    throw new InvalidStorageLocationException(_device, storageLocation);

                // Same lookup as GetCapacityAsync, returning free bytes instead.
                foreach (var deviceStorage in _handle.GetDeviceStorages())
                {
                    if (deviceStorage.Id == root.StorageId)
                        return deviceStorage.FreeSpace;
                }
            }

            throw new InvalidStorageLocationException(_device, storageLocation);
        }

        async Task IDeviceManager.DeleteAsync(string path, StorageLocation storageLocation)
        {
            ThrowIfDisposed();
            using (await _lock.LockAsync())
            {
                Delete(path, storageLocation);
            }
        }

        async Task IDeviceManager.SetTimeAsync()
        {
            ThrowIfDisposed();
            using (await _lock.LockAsync())
            {
                throw new NotImplementedException();
            }
        }

        async Task<bool> IDeviceManager.StorageLocationExistsAsync(StorageLocation storageLocation)
        {
            ThrowIfDisposed();
            using (await _lock.LockAsync())
            {
                // InternalPath is reported present without consulting the storage map.
                if (storageLocation == StorageLocation.InternalPath)
                    return true;
                return _storageMap.ContainsKey(storageLocation);
            }
        }

        Task<bool> IDeviceManager.IsStorageLocationWriteProtectedAsync(StorageLocation storageLocation)
        {
            // Every location is reported as writable.
            return Task.FromResult(false);
        }

        Task<DeviceFileInfo> IDeviceManager.GetFileInfo(string path, StorageLocation storageLocation)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Private methods

        private async void WatchMtpEvents()
        {
            while (true)
            {
                // Blocks until the device sends an event. A nonzero result ends the loop for good,
                // after which storage changes are no longer tracked.
                if (Mtp.LIBMTP_Read_Event(_handle, out var evt, out var data) != 0)
                    break;
                // Checked only after a read returns, so after Dispose the loop exits on the next
                // event or read failure.
                if (_isDisposed)
                    break;

                switch (evt)
                {
                    case Event.StoreAdded:
                    {
                        using (await _lock.LockAsync())
                        {
                            // All storages are rescanned. Each removable storage that passes the
                            // same SD filter as the constructor replaces the mapping with a fresh,
                            // unlisted root node, so the last match wins and the old folder cache
                            // is dropped.
                            var storages = _handle.GetDeviceStorages();
                            foreach (var storage in storages)
                            {
                                if (storage.StorageType != DeviceManagement.Mtp.StorageType.RemovableRam)
                                    continue;

                                var sdCardMtpId = _xmlDevice.Value.GetSdCardLocation()?.MTPId;
                                if (sdCardMtpId != null && sdCardMtpId != storage.StorageDescription)
                                    continue;

                                _storageMap[StorageLocation.Sd] = new MtpNode(0, 0, storage.Id, string.Empty, string.Empty, 0, FileType.LIBMTP_FILETYPE_FOLDER);
                            }
                        }
                        break;
                    }
                    case Event.StoreRemoved:
                    {
                        using (await _lock.LockAsync())
                        {
                            // The removed storage's id arrives in data. The SD mapping is dropped
                            // only when it points at that storage, so removing any other storage
                            // leaves it in place.
                            if (_storageMap.TryGetValue(StorageLocation.Sd, out var mtpNode) && mtpNode.StorageId == data)
                                _storageMap.Remove(StorageLocation.Sd);
                        }
                        break;
                    }
                }
            }
        }

        private void ThrowIfDisposed()
        {
            if (_isDisposed)
                throw new ObjectDisposedException(nameof(MtpDeviceManager));
        }

        private XmlDevice ReadXmlDevice()
        {
            // Read to the end here, under the caller's lock or before the event thread starts.
            using (var stream = OpenRead(_gdxmlFile.Value.Id, false))
            {
                return Serializer.Deserialize(stream);
            }
        }

        private unsafe MtpNode ReadDorlerenDeviceXmlNode()
        {
            // The vendor operation returns the file's object id in its first four bytes, read as a
            // UInt32 in machine byte order.
            var fileId = BitConverter.ToUInt32(_handle.GetGenericData(DeviceManagement.Mtp.OpCode.GetDorlerenDeviceXmlId), 0);
            var file = Mtp.LIBMTP_Get_Filemetadata(_handle, fileId);
            var filename = Marshal.PtrToStringAnsi((IntPtr)file->filename);
            // The node is given the fixed DorlerenDeviceXmlPath rather than a path built from its
            // parents.
            var node = new MtpNode(file->item_id, file->parent_id, file->storage_id, filename, Constants.DorlerenDeviceXmlPath, file->filesize, file->filetype);
            // The node holds managed copies of every field it needs, so the native structure is
            // freed at once.
            Mtp.LIBMTP_destroy_file_t(file);
            return node;
        }

        private Version ReadDorlerenExtensionVersion()
        {
            var data = _handle.GetGenericData(DeviceManagement.Mtp.OpCode.GetDorlerenExtensionVersion);
            if (data.Length == 0)
                return new Version();

            // Decodes UTF-16 text starting at byte 1 and leaving out the last two bytes; a 13-byte
            // reply decodes 10 bytes, or five characters. An empty reply yields version 0.0.
            return new Version(Encoding.Unicode.GetString(data, 1, data.Length - 3));
        }

        /// <summary>
        /// Resolves a path to its cached node, listing each folder on the way. Returns null for an
        /// unmapped location or any missing segment.
        /// </summary>
        private MtpNode FindNode(string path, StorageLocation storageLocation)
        {
            if (!_storageMap.TryGetValue(storageLocation, out var node))
                return null;

            EnumerateNode(node);

            path = GetNormalizedPath(path);
            // An empty path, or one made only of separators, means the storage root.
            if (string.IsNullOrWhiteSpace(path))
                return node;

            // After normalizing, "/a/b/" splits into "a" and "b", which are matched in turn from
            // the storage root.
            var splitPath = path.Split(Path.DirectorySeparatorChar);
            foreach (var segment in splitPath)
            {
                // The out variable replaces node, so a miss returns null. Each matched node is
                // listed before its own children are searched, which leaves a found folder's
                // children loaded.
                if (!node.Children.TryGetValue(segment, out node))
                    return null;

                EnumerateNode(node);
            }

            return node;
        }

        private unsafe void EnumerateNode(MtpNode node)
        {
            // Each folder is listed from the device at most once; after that its cached children
            // are used.
            if (node.Enumerated)
                return;

            var folderId = node.Id == 0 ? uint.MaxValue : node.Id;
            var child = Mtp.LIBMTP_Get_Files_And_Folders(_handle, node.StorageId, folderId);
            // libmtp returns a linked list of file structures, or null for an empty folder. Each
            // entry is copied into a node, its next pointer is saved, and then the entry is freed.
            while ((IntPtr)child != IntPtr.Zero)
            {
                var filename = Marshal.PtrToStringAnsi((IntPtr)child->filename);
                // A duplicate name overwrites the earlier entry in Children.
                node.Children[filename] = new MtpNode(child->item_id, child->parent_id, child->storage_id, filename, Path.Combine(node.Path, filename), child->filesize, child->filetype);

                // Get next
                var next = child->next;

                // Free child and assign next
                Mtp.LIBMTP_destroy_file_t(child);
                child = next;
            }

            // Set only after the whole list is consumed, so an exception partway through leaves
            // the folder to be listed again.
            node.Enumerated = true;
        }

        /// <summary>
        /// Collects file paths depth-first. Folders contribute only the files beneath them, and
        /// only when recursive is set.
        /// </summary>
        private List<string> EnumerateFilePaths(MtpNode node, bool recursive)
        {
            var paths = new List<string>();
            foreach (var child in node.Children.Values)
            {
                if (child.FileType != FileType.LIBMTP_FILETYPE_FOLDER)
                {
                    paths.Add(child.Path);
                }
                else if (recursive)
                {
                    EnumerateNode(child);
                    paths.AddRange(EnumerateFilePaths(child, true));
                }
            }
            return paths;
        }

        /// <summary>
        /// Returns a stream over the read end of a pipe while a background task has libmtp write
        /// the object's content into the write end.
        /// </summary>
        private Stream OpenRead(uint fileId, bool lockTransfer)
        {
            // Create pipe
            var serverPipe = new AnonymousPipeServerStream(PipeDirection.Out, HandleInheritability.Inheritable);
            var clientPipe = new AnonymousPipeClientStream(PipeDirection.In, serverPipe.ClientSafePipeHandle);

            var transfer = Task.Run(() =>
            {
                // A null resource in using is allowed and does nothing, so passing false runs the
                // transfer without the lock. ReadXmlDevice relies on this because it reads to the
                // end while its caller may hold the non-reentrant lock.
                using (lockTransfer ? _lock.Lock() : null)
                {
                    var result = Mtp.LIBMTP_Get_File_To_File_Descriptor(_handle, fileId, serverPipe.SafePipeHandle.DangerousGetHandle().ToInt32(), null, IntPtr.Zero);

                    // Dispose server pipe so that Read operations to client pipe end immediately
                    serverPipe.Dispose();

                    if (result != 0)
                        throw new LibMtpException("Failed to read file " + fileId, _handle);
                }
            });

            return new MtpPipeStream(clientPipe, transfer);
        }

        /// <summary>
        /// Walks the path one segment at a time from the storage root, reusing existing folders and
        /// creating missing ones. It throws if a segment names a file. With "a/b" where only "a"
        /// exists, "a" is reused and "b" is created inside it.
        /// </summary>
        private MtpNode CreateDirectory(string path, StorageLocation storageLocation)
        {
            if (!_storageMap.TryGetValue(storageLocation, out var root))
                throw new InvalidStorageLocationException(_device, storageLocation);

            path = GetNormalizedPath(path);
            var splitPath = path.Split(Path.DirectorySeparatorChar);
            foreach (var segment in splitPath)
            {
                // root.Path is the path reached so far (empty for the storage root), so
                // currentPath is the full path down to this segment.
                var currentPath = Path.Combine(root.Path, segment);

                // Each check walks again from the storage root, and it also lists the folder just
                // reached.
                var existingNode = FindNode(currentPath, storageLocation);
                if (existingNode != null)
                {
                    if (existingNode.FileType != FileType.LIBMTP_FILETYPE_FOLDER)
                        throw new IOException("Failed to create " + path);

                    root = existingNode;
                    continue;
                }

                var id = Mtp.LIBMTP_Create_Folder(_handle, segment, root.Id, root.StorageId);
                // libmtp returns 0 when folder creation fails.
                if (id == 0)
                    throw new LibMtpException("Failed to create " + path, _handle);
                var node = new MtpNode(id, root.Id, root.StorageId, segment, currentPath, 0, FileType.LIBMTP_FILETYPE_FOLDER);
                // Cached under its parent so the next segment's FindNode can walk into it.
                root.Children[segment] = node;
                root = node;
            }

            return root;
        }

        private void Delete(string path, StorageLocation storageLocation)
        {
            var node = FindNode(path, storageLocation);
            // A missing target or parent ends the call quietly, which lets OpenWriteAsync call
            // this for new files.
            if (node == null)
                return;

            var parent = FindNode(Path.GetDirectoryName(path), storageLocation);
            if (parent == null)
                return;

            // Clear errors because of FindNode
            Mtp.LIBMTP_Clear_Errorstack(_handle);

            // Devices whose extension version is at or above DorlerenDeleteMinVersion get the
            // vendor delete operation with the object id as its one parameter.
            if (_extensionVersion.Value >= DorlerenDeleteMinVersion)
            {
                if (Mtp.LIBMTP_Custom_Operation(_handle, DeviceManagement.Mtp.OpCode.DorlerenDeleteObject, 1, node.Id) != 0)
                    throw new LibMtpException($"Failed to delete node at path {node.Path}", _handle);
            }
            else
            {
                if (Mtp.LIBMTP_Delete_Object(_handle, node.Id) != 0)
                    throw new LibMtpException($"Failed to delete node at path {node.Path}", _handle);
            }

            // Only the cached entry under the parent is dropped, and any cached children of the
            // node go with it.
            parent.Children.Remove(node.Name);
        }

        private static string GetNormalizedPath(string path)
        {
            // Unifies separators and trims them from both ends: with '/' as the separator, "/a/b/"
            // becomes "a/b".
            return path.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar).Trim(Path.DirectorySeparatorChar);
        }

        #endregion
    }
}
