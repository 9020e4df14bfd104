using System.Runtime.Serialization;

namespace Dorleren.Omt.Device.DataTypes.MountPoints
{
    /// <summary>
    /// Mount point for a device that DeviceManagement reaches (ANT, Bluetooth, Connect IQ), named by its unit id and mount type.
    /// </summary>
    [DataContract]
    public class DeviceManagementMountPoint : MountPoint
    {
        public DeviceManagementMountPoint(uint unitId, MountType mountType, bool isConnected)
            : base(unitId, mountType, isConnected)
        {
        }

        public override IMountPoint AsDisconnected()
        {
            return new DeviceManagementMountPoint(UnitId, MountType, false);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(IMountPoint value, MountPointComparison comparison)
        {
            var mp = value as DeviceManagementMountPoint;
            if (mp == null)
            {
                return false;
            }

            return BaseEquals(mp, comparison);
        }
    }
}
