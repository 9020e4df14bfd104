/*
 * Mount point for a device seen as a mass-storage volume, identified by a path and a volume GUID,
 * with a map SD card id carried alongside. Equality and hashing add only the path and the GUID to
 * the base fields, so the SD card id never affects a match.
 */
using System.Runtime.Serialization;

namespace Dorleren.Omt.Device.DataTypes.MountPoints
{
    [DataContract]
    public class MassStorageMountPoint : MountPoint
    {
        [DataMember(Order = 0, Name = "Path")]
        private readonly string m_path;

        [DataMember(Order = 1, Name = "VolumeGuid")]
        private readonly string m_volumeGuid;

        [DataMember(Order = 2, Name = "MapSdCardId")]
        private readonly string m_mapSdCardId;

        public string Path { get { return m_path; } }
        public string VolumeGuid { get { return m_volumeGuid; } }
        public string MapSdCardId { get { return m_mapSdCardId; } }

        public MassStorageMountPoint(uint unitId, string path, string volumeGuid, string mapSdCardId)
            : base(unitId, MountType.MassStorage, true)
        {
            m_path = path;
            m_volumeGuid = volumeGuid;
            m_mapSdCardId = mapSdCardId;
        }

        /// <summary>
        /// Lets AsDisconnected build a copy with the connection flag cleared, which the public
        /// constructor cannot do.
        /// </summary>
        private MassStorageMountPoint(uint unitId, string path, string volumeGuid, string mapSdCardId, bool isConnected)
            : base(unitId, MountType.MassStorage, isConnected)
        {
            m_path = path;
            m_volumeGuid = volumeGuid;
            m_mapSdCardId = mapSdCardId;
        }

        public override IMountPoint AsDisconnected()
        {
            // Blanks the path and GUID but keeps the unit id and MapSdCardId. The base sets
            // ConnectionTime to DateTime.MinValue, so the copy never equals the connected original
            // under the default comparison.
            return new MassStorageMountPoint(UnitId, string.Empty, string.Empty, MapSdCardId, false);
        }

        public override int GetHashCode()
        {
            int hash = base.GetHashCode();
            hash = 31 * hash + Path.GetHashCode();
            hash = 31 * hash + VolumeGuid.GetHashCode();
            return hash;
        }

        public override bool Equals(IMountPoint value, MountPointComparison comparison)
        {
            var mp = value as MassStorageMountPoint;
            if (mp == null)
            {
                return false;
            }

            return BaseEquals(mp, comparison)
                   && Path == mp.Path
                   && VolumeGuid == mp.VolumeGuid;
        }
    }
}
