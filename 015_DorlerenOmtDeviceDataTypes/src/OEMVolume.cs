/*
 * Serializable record of one volume's name, ID, free space and permissions, all with public
 * setters. Because its members have no Order or Name, they serialize under their property names.
 */
using System.Runtime.Serialization;

namespace Dorleren.Omt.Device.DataTypes
{
    [DataContract]
    public class OEMVolume
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public long ID { get; set; }

        [DataMember]
        public long FreeSpace { get; set; }

        [DataMember]
        public short Permissions { get; set; }

        public OEMVolume(string name, long id, long freeSpace, short permissions)
        {
            Name = name;

            ID = id;

            FreeSpace = freeSpace;

            Permissions = permissions;
        }
    }
}
