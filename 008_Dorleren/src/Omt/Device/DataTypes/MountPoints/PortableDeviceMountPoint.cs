/*
 * Mount point for a device reached as a portable device, identified by its portable device id. The
 * live device handle is kept as a plain object, and holding a non-null handle is what makes the
 * mount point connected.
 */
using System.Runtime.Serialization;
using Dorleren.Omt.Device.DataTypes.MountPoints;

namespace Dorleren.Omt.Device.DataTypes.MountPoints
{
    [DataContract]
    public class PortableDeviceMountPoint : MountPoint
    {
        [DataMember(Order = 0, Name = "PortableDeviceId")]
        private readonly string m_portableDeviceId;

        [DataMember(Order = 1, Name = "MapSdCardId")]
        private readonly string m_mapSdCardId;

        [DataMember(Order = 2, Name = "MediaVolumeId")]
        private readonly string m_mediaVolumeId;

        public string PortableDeviceId { get { return m_portableDeviceId; } }
        public string MapSdCardId { get { return m_mapSdCardId; } }
        public string MediaVolumeId { get { return m_mediaVolumeId; } }

        /// <summary>
        /// Not a data member, so a deserialized instance has no handle even though IsConnected may
        /// read true.
        /// </summary>
        public object Device { get; private set; }

        public PortableDeviceMountPoint(uint unitId, string portableDeviceId, object device)
            : base(unitId, MountType.PortableDevice, device != null)
        {
            m_portableDeviceId = portableDeviceId;
            Device = device;
        }

        public override IMountPoint AsDisconnected()
        {
            // Drops the handle, so the base marks the copy disconnected with ConnectionTime
            // DateTime.MinValue.
            return new PortableDeviceMountPoint(UnitId, PortableDeviceId, null);
        }

        public override int GetHashCode()
        {
            int hash = base.GetHashCode();
            hash = 31 * hash + PortableDeviceId.GetHashCode();
            return hash;
        }

        public override bool Equals(IMountPoint value, MountPointComparison comparison)
        {
            var mp = value as PortableDeviceMountPoint;
            if (mp == null)
            {
                return false;
            }

            // The handle takes no part in equality; only the base fields and the portable device
            // id count.
            return BaseEquals(mp, comparison)
                   && PortableDeviceId == mp.PortableDeviceId;
        }
    }
}
