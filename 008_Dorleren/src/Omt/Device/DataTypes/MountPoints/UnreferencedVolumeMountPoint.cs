/*
 * Mount point for a volume known by its GUID rather than a path, with the map SD card id kept
 * alongside. Equality and hashing add the volume GUID to the base fields but ignore the SD card
 * id.
 */
using System.Runtime.Serialization;

namespace Dorleren.Omt.Device.DataTypes.MountPoints
{
    [DataContract]
    public class UnreferencedVolumeMountPoint : MountPoint
    {
        [DataMember(Order = 1, Name = "VolumeGuid")]
        private readonly string m_volumeGuid;

        [DataMember(Order = 2, Name = "MapSdCardId")]
        private readonly string m_mapSdCardId;

        public string VolumeGuid { get { return m_volumeGuid; } }
        public string MapSdCardId { get { return m_mapSdCardId; } }

        public UnreferencedVolumeMountPoint(uint unitId, string volumeGuid, string mapSdCardId)
            : base(unitId, MountType.UnreferencedVolume, true)
        {
            m_volumeGuid = volumeGuid;
            m_mapSdCardId = mapSdCardId;
        }

        /// <summary>
        /// Used only by AsDisconnected, to produce a copy with the connection flag cleared.
        /// </summary>
        private UnreferencedVolumeMountPoint(uint unitId, string volumeGuid, string mapSdCardId, bool isConnected)
            : base(unitId, MountType.UnreferencedVolume, isConnected)
        {
            m_volumeGuid = volumeGuid;
            m_mapSdCardId = mapSdCardId;
        }

        public override IMountPoint AsDisconnected()
        {
            // Keeps the unit id and the map SD card id but blanks the GUID; the base gives the
            // copy ConnectionTime DateTime.MinValue.
            return new UnreferencedVolumeMountPoint(UnitId, string.Empty, m_mapSdCardId, false);
        }

        public override int GetHashCode()
        {
            int hash = base.GetHashCode();
            hash = 31 * hash + VolumeGuid.GetHashCode();
            return hash;
        }

        public override bool Equals(IMountPoint value, MountPointComparison comparison)
        {
            var mp = value as UnreferencedVolumeMountPoint;
            if (mp == null)
            {
                return false;
            }

            return BaseEquals(mp, comparison)
                   && VolumeGuid == mp.VolumeGuid;
        }
    }
}
