/*
 * Emulates a device's storage in memory, backed by a JSON snapshot that holds a capacity table and
 * a manifest of file paths and sizes. The constructor reads the snapshot and rebuilds one folder
 * tree per storage location from the manifest. DeleteAsync and OpenWriteAsync change the tree, and
 * then Save writes the whole manifest back from it. The public members that touch the tree do so
 * inside one AsyncLock, so their tree edits and snapshot writes don't interleave. File contents
 * are never kept, only names and sizes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DeviceManagement.Fit;
using DeviceXmlUtil;
using Nito.AsyncEx;
using Utilities;

namespace DeviceManagement.Virtual;

internal sealed class VirtualDeviceManager : IDeviceManager
{
    private readonly VirtualDevice _device;

    /// <summary>
    /// One root folder per storage location; a location counts as existing exactly when it has a
    /// key here.
    /// </summary>
    private readonly Dictionary<StorageLocation, VirtualFolder> _virtualFileSystem = new();
    /// <summary>
    /// Nito's AsyncLock is not reentrant, so a locked member must not call another locked member;
    /// GetFileInfo calls FileExistsAsync and GetFileSizeAsync one after the other, outside any
    /// lock.
    /// </summary>
    private readonly AsyncLock _lock = new();
    /// <summary>
    /// Only Capacity is read after construction; Save builds a fresh manifest from the tree instead
    /// of editing this one.
    /// </summary>
    private readonly DeviceSnapshot _snapshot;
    private readonly string _snapshotPath;

    public VirtualDeviceManager(VirtualDevice device)
    {
        this._device = device;

        // One snapshot file per virtual device, named after its id, inside
        // VirtualDeviceWatcher.VirtualDevicesPath.
        this._snapshotPath = Path.Combine(VirtualDeviceWatcher.VirtualDevicesPath, device.Id + ".json");

        if (File.Exists(this._snapshotPath))
        {
            var json = File.ReadAllText(this._snapshotPath);
            this._snapshot = Newtonsoft.Json.JsonConvert.DeserializeObject<DeviceSnapshot>(json);
        }
        else
        {
            // With no snapshot file yet, the manifest starts empty and only Internal gets a
            // capacity, 1024 * 1024 * 1024 = 1073741824 bytes. Nothing is written until the first
            // Save.
            this._snapshot = new DeviceSnapshot(new Dictionary<StorageLocation, ulong?>(), new Dictionary<string, long>());
            this._snapshot.Capacity[StorageLocation.Internal] = 1024 * 1024 * 1024;
        }

        // Internal always has a root, even with an empty manifest; other locations get one only
        // when a manifest key names them.
        this._virtualFileSystem[StorageLocation.Internal] = new VirtualFolder(string.Empty, null);

        var parts = default(string[]);
        foreach (var manifestEntry in this._snapshot.Manifest)
        {
            // Save writes keys as location number, volume separator, directory separator, then
            // FullPath. On Windows a file a\b.fit in location 1 is keyed "1:\a\b.fit" and splits
            // to ["1", "", "a", "b.fit"]. On Unix both separators are '/', so "1//a/b.fit" gives
            // the same four parts.
            parts = manifestEntry.Key.Split(Path.VolumeSeparatorChar, Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

            // The first part is the enum's numeric value, matching the D format used in Save.
            var storageLocation = (StorageLocation)int.Parse(parts[0]);

            if (!this._virtualFileSystem.TryGetValue(storageLocation, out var currentFolder))
            {
                currentFolder = new VirtualFolder(string.Empty, null);
                this._virtualFileSystem[storageLocation] = currentFolder;
            }

            // Skip(2) drops the number and the empty part between the two separators; in the
            // example only "a" is walked as a folder, and "b.fit" becomes the file name below.
            var intermediaries = parts.Skip(2).SkipLast();
            foreach (var intermediary in intermediaries)
            {
                // Missing folders are created on the way down, so a deep path needs no separate
                // folder entries.
                if (!currentFolder.Children.ContainsKey(intermediary))
                {
                    currentFolder.Children[intermediary] = new VirtualFolder(intermediary, currentFolder);
                }

                currentFolder = (VirtualFolder)currentFolder.Children[intermediary];
            }

            var file = new VirtualFile(parts.Last(), manifestEntry.Value, currentFolder);
            currentFolder.Children[file.Name] = file;
        }
    }

    #region IDeviceManager Implementation
    public Task<IDeviceFitInfo?> GetDeviceFitInfoAsync()
    {
        // No FIT info is kept for a virtual device, so this always completes with null.
        return Task.FromResult((IDeviceFitInfo?)null);
    }

    public async Task DeleteAsync(string relativePath, StorageLocation storageLocation)
    {
        // An empty path would resolve to the root, which has no parent to remove it from.
        if (string.IsNullOrWhiteSpace(relativePath))
        {
            throw new IOException();
        }

        using (await this._lock.LockAsync())
        {
            // A missing entry makes deletion a no-op rather than an error.
            var entry = this.GetChildAtPath<VirtualFileSystemEntry>(relativePath, storageLocation);
            if (entry is null)
            {
                return;
            }

            var parent = entry.Parent;
            if (parent is null)
            {
                return;
            }

            // Removing a folder drops its whole subtree at once. Save records only files, so a
            // folder left empty stays in memory but is gone once the tree is rebuilt from the
            // snapshot.
            parent.Children.Remove(entry.Name);
            this.Save();
        }
    }

    public async Task<bool> DirectoryExistsAsync(string relativePath, StorageLocation storageLocation)
    {
        using (await this._lock.LockAsync())
        {
            return this.GetChildAtPath<VirtualFolder>(relativePath, storageLocation) is not null;
        }
    }

    public async Task<IEnumerable<string>> EnumerateDirectoriesAsync(string relativePath, bool recursive, StorageLocation storageLocation)
    {
        using (await this._lock.LockAsync())
        {
            // Checked first so an unknown location throws InvalidStorageLocationException, not the
            // DirectoryNotFoundException that GetChildAtPath's null would lead to.
            if (!this._virtualFileSystem.ContainsKey(storageLocation))
            {
                throw new InvalidStorageLocationException(this._device, storageLocation);
            }

            var folder = this.GetChildAtPath<VirtualFolder>(relativePath, storageLocation);

            if (folder is null)
            {
                throw new DirectoryNotFoundException(relativePath);
            }

            // Paths are relative to the location root with no leading separator, e.g. "a" and
            // "a/c". ToList runs the lazy enumeration while the lock is still held.
            return this.EnumerateChildren(folder, recursive).OfType<VirtualFolder>().Select(i => i.FullPath).ToList();
        }
    }

    public async Task<IEnumerable<string>> EnumerateFilesAsync(string relativePath, bool recursive, StorageLocation storageLocation)
    {
        using (await this._lock.LockAsync())
        {
            if (!this._virtualFileSystem.ContainsKey(storageLocation))
            {
                throw new InvalidStorageLocationException(this._device, storageLocation);
            }

            var folder = this.GetChildAtPath<VirtualFolder>(relativePath, storageLocation);

            if (folder is null)
            {
                throw new DirectoryNotFoundException(relativePath);
            }

            // Same walk as EnumerateDirectoriesAsync, keeping files instead of folders.
            return this.EnumerateChildren(folder, recursive).OfType<VirtualFile>().Select(i => i.FullPath).ToList();
        }
    }

    public async Task<bool> FileExistsAsync(string relativePath, StorageLocation storageLocation)
    {
        using (await this._lock.LockAsync())
        {
            return this.GetChildAtPath<VirtualFile>(relativePath, storageLocation) is not null;
        }
    }

    public Task<ulong> GetCapacityAsync(StorageLocation storageLocation = StorageLocation.Internal)
    {
        // Taken without the lock, since the shown code changes Capacity only in the constructor; a
        // null entry means the location has no known size.
        var capacity = this._snapshot.Capacity[storageLocation];
        if (capacity is not ulong value)
        {
            throw new InvalidStorageLocationException(this._device, storageLocation);
        }

        return Task.FromResult(value);
    }

    public async Task<ulong> GetFileSizeAsync(string relativePath, StorageLocation storageLocation)
    {
        using (await this._lock.LockAsync())
        {
            var file = this.GetChildAtPath<VirtualFile>(relativePath, storageLocation);

            // A missing path, or one that names a folder, ends in FileNotFoundException.
            if (file?.Size is { } size)
            {
                return (ulong)size;
            }

            throw new FileNotFoundException();
        }
    }

    public async Task<ulong> GetFreeSpaceAsync(StorageLocation storageLocation)
    {
        using (await this._lock.LockAsync())
        {
            VirtualFolder virtualFileSystem = this._virtualFileSystem[storageLocation];
            // Used space is the sum of file sizes at every depth; files of 100 and 200 bytes on
            // the default 1073741824-byte Internal leave 1073741524.
            ulong spaceUsed = (ulong)EnumerateChildren(virtualFileSystem, true).OfType<VirtualFile>().Sum(i => i.Size);
            return this._snapshot.Capacity[storageLocation]!.Value - spaceUsed;
        }
    }

    public Task<XmlDevice> GetXmlDeviceAsync()
    {
        return Task.FromResult(this._device.XmlDevice);
    }

    public Task<bool> IsStorageLocationWriteProtectedAsync(StorageLocation storageLocation)
    {
        return Task.FromResult(false);
    }

    public Task<Stream> OpenReadAsync(string relativePath, StorageLocation storageLocation)
    {
        // Contents are not stored, so every read sees an empty stream.
        return Task.FromResult(Stream.Null);
    }

    public async Task<Stream> OpenWriteAsync(string relativePath, ulong size, StorageLocation storageLocation)
    {
        if (string.IsNullOrWhiteSpace(relativePath))
        {
            throw new ArgumentException("relativePath");
        }

        using (await this._lock.LockAsync())
        {
            var rootFolder = this._virtualFileSystem[storageLocation];

            var parent = rootFolder;
            // A leading separator is dropped before splitting: "/a/b.fit" yields the folder list
            // ["a"] and the file name "b.fit". Missing folders are created as in the constructor.
            var dirs = relativePath.TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar).Split(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar).SkipLast();
            foreach (var dir in dirs)
            {
                if (parent.Children.TryGetValue(dir, out var child))
                {
                    parent = (VirtualFolder)child;
                }
                else
                {
                    var newFolder = new VirtualFolder(dir, parent);
                    parent.Children[newFolder.Name] = newFolder;
                    parent = newFolder;
                }
            }


            // The caller's size is recorded as given; no bytes are ever counted.
            var newFile = new VirtualFile(Path.GetFileName(relativePath), (long)size, parent);

            // A new file may replace an existing file of the same name, but not a folder.
            if (parent.Children.TryGetValue(newFile.Name, out var existing) && existing is VirtualFolder)
            {
                throw new IOException();
            }

            parent.Children[newFile.Name] = newFile;

            // Saved before the stream is returned, so the entry persists even though nothing is
            // written to the stream.
            this.Save();

            return Stream.Null;
        }
    }

    /// <summary>
    /// A virtual file keeps no time, so an existing one reports DateTime.MinValue.
    /// </summary>
    public async Task<DeviceFileInfo> GetFileInfo(string relativePath, StorageLocation storageLocation) =>
        await FileExistsAsync(relativePath, storageLocation)
            ? new DeviceFileInfo(relativePath, DateTime.MinValue, (long)await GetFileSizeAsync(relativePath, storageLocation))
            : new DeviceFileInfo(relativePath);

    public Task SetTimeAsync() => Task.CompletedTask;

    public async Task<bool> StorageLocationExistsAsync(StorageLocation storageLocation)
    {
        using (await this._lock.LockAsync())
        {
            return this._virtualFileSystem.ContainsKey(storageLocation);
        }
    }
    #endregion

    private T? GetChildAtPath<T>(string path, StorageLocation storageLocation) where T : VirtualFileSystemEntry
    {
        if (!this._virtualFileSystem.ContainsKey(storageLocation))
        {
            return null;
        }


        // Separators are trimmed from both ends, so "" and "/" resolve to the root, and "a/"
        // resolves like "a".
        path = path.Trim(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

        VirtualFileSystemEntry currentEntry = this._virtualFileSystem[storageLocation];

        if (string.IsNullOrWhiteSpace(path))
        {
            // The root is a folder, so asking for a VirtualFile here yields null.
            return currentEntry as T;
        }

        foreach (var part in path.Split(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar))
        {
            var parent = currentEntry as VirtualFolder;
            if (parent is null)
            {
                return null;
            }

            // On a miss TryGetValue leaves currentEntry null, so the next pass fails the folder
            // cast and returns null; a miss on the last part also ends as null. For "a/x/y" with
            // no x, the walk stops at y.
            parent.Children.TryGetValue(part, out currentEntry!);
        }

        return currentEntry as T;
    }

    private IEnumerable<VirtualFileSystemEntry> EnumerateChildren(VirtualFolder folder, bool recursive)
    {
        // Direct children come first, then each subfolder's full listing, so a folder always
        // precedes its descendants. Enumeration is lazy, so callers materialize it inside the
        // lock.
        foreach (VirtualFileSystemEntry entry in folder.Children.Values)
        {
            yield return entry;
        }

        if (recursive)
        {
            foreach (VirtualFileSystemEntry entry in folder.Children.Values)
            {
                if (entry is VirtualFolder virtualFolder)
                {
                    foreach (var child in this.EnumerateChildren(virtualFolder, true))
                    {
                        yield return child;
                    }
                }
            }
        }
    }

    private void Save()
    {
        var manifest = new Dictionary<string, long>();

        foreach (var vfs in this._virtualFileSystem)
        {
            // The D format writes the location as its number, which the constructor parses back
            // with int.Parse.
            var prefix = $"{vfs.Key:D}{Path.VolumeSeparatorChar}{Path.DirectorySeparatorChar}";

            foreach (var child in EnumerateChildren(vfs.Value, true).OfType<VirtualFile>())
            {
                manifest[prefix + child.FullPath] = child.Size;
            }
        }

        // The copy gets the new manifest and the same Capacity; the stored _snapshot is left as it
        // was.
        var updatedSnapshot = this._snapshot with { Manifest = manifest };
        var json = Newtonsoft.Json.JsonConvert.SerializeObject(updatedSnapshot);
        // The whole file is rewritten on each save.
        File.WriteAllText(this._snapshotPath, json);
    }

    private record VirtualFileSystemEntry(string Name, VirtualFolder? Parent)
    {
        /// <summary>
        /// Set once, when the entry is created, from the parent's path. The root's empty name gives
        /// "", so child paths have no leading separator.
        /// </summary>
        public string FullPath { get; } = Path.Combine(Parent?.FullPath ?? string.Empty, Name);
    }

    private record VirtualFolder(string Name, VirtualFolder? Parent) : VirtualFileSystemEntry(Name, Parent)
    {
        /// <summary>
        /// Keyed by entry name, so names are unique within a folder, and files and folders share
        /// one key space.
        /// </summary>
        public Dictionary<string, VirtualFileSystemEntry> Children { get; } = new();
    }

    /// <summary>
    /// Size is the only data a file holds.
    /// </summary>
    private record VirtualFile(string Name, long Size, VirtualFolder? Parent) : VirtualFileSystemEntry(Name, Parent);
}
