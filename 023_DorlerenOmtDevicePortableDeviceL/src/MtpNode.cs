namespace Dorleren.Omt.Device.PortableDeviceLib
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// An object on an MTP device, by its object id, name and path. The id is replaced when the device's
    /// object list gives the object another one.
    /// </summary>
    internal abstract class MtpNode
    {
        protected MtpNode(string id, string name, string path)
        {
            Id = id;
            Name = name;
            Path = path;
        }

        public string Id { get; set; }

        public string Name { get; }

        public string Path { get; }
    }

    /// <summary>
    /// A folder or storage root; its children are keyed by object id, a null child not yet read from the
    /// device, and Enumerated marks a folder whose children have been listed.
    /// </summary>
    internal sealed class MtpFolder : MtpNode
    {
        public MtpFolder(string id, string name, string path, uint storageId)
            : base(id, name, path)
        {
            StorageId = storageId;
        }

        public uint StorageId { get; }

        public Dictionary<string, MtpNode> Children { get; } = new Dictionary<string, MtpNode>();

        public bool Enumerated { get; set; }
    }

    /// <summary>
    /// A file on an MTP device; size and dates stay null when the device does not give them.
    /// </summary>
    internal class MtpFile : MtpNode
    {
        public MtpFile(string id, string name, string path, ulong? size = null, DateTime? created = null, DateTime? modified = null)
            : base(id, name, path)
        {
            Size = size;
            DateCreated = created;
            DateModified = modified;
        }

        public ulong? Size { get; }

        public DateTime? DateCreated { get; }

        public DateTime? DateModified { get; }
    }

    /// <summary>
    /// A playlist file, one track path a line.
    /// </summary>
    internal sealed class MtpPlaylist : MtpFile
    {
        public MtpPlaylist(string id, string name, string path, string title = null, ulong? size = null, DateTime? created = null, DateTime? modified = null)
            : base(id, name, path, size, created, modified)
        {
            Title = title;
        }

        public string Title { get; }
    }
}
