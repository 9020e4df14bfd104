namespace Dorleren.Omt.Device.PortableDeviceLib
{
    using System;

    /// <summary>
    /// An object on an MTP device, by its object id, name and path.
    /// </summary>
    internal abstract class MtpNode
    {
        protected MtpNode(string id, string name, string path)
        {
            Id = id;
            Name = name;
            Path = path;
        }

        public string Id { get; }

        public string Name { get; }

        public string Path { get; }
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
            Created = created;
            Modified = modified;
        }

        public ulong? Size { get; }

        public DateTime? Created { get; }

        public DateTime? Modified { get; }
    }
}
