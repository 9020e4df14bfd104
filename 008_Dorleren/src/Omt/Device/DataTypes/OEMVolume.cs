namespace Dorleren.Omt.Device.DataTypes
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a single mass storage volume on the device.
    /// </summary>
    [DataContract]
    public class OEMVolume
    {
        /// <summary>
        /// The volume name.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// A unique identifier for the volume.
        /// </summary>
        [DataMember]
        public long ID { get; set; }

        /// <summary>
        /// The remaining free disk space in bytes (signed, but should be positive).
        /// </summary>
        [DataMember]
        public long FreeSpace { get; set; }

        /// <summary>
        /// If 0x0080 volume is accessible for read only. Access flag can be 0x0000, 0x0080, 0x0200
        /// </summary>
        [DataMember]
        public short Permissions { get; set; }

        /// <summary>
        /// Constructs a new instance of <see cref="OEMVolume"/>. 
        /// </summary>
        /// <param name="name">The volume name.</param>
        /// <param name="id">The unique ID for this volume.</param>
        /// <param name="freeSpace">The remaining free disk space in bytes (signed, but should be positive).</param>
        /// <param name="permissions">0x0080 volume is accessible for read only. Access flag can be 0x0000, 0x0080, 0x0200</param>
        public OEMVolume(string name, long id, long freeSpace, short permissions)
        {
            // No validation is performed. FreeSpace may be negative, and Permissions is stored as
            // the raw flag value.
            this.Name = name; this.ID = id; this.FreeSpace = freeSpace; this.Permissions = permissions;
        }
    }
}
