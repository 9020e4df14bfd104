/*
 * Placeholder mount point that carries only a unit id. It is always disconnected with
 * ConnectionTime DateTime.MinValue, so two built for the same unit compare equal under every
 * comparison, and AsDisconnected returns the instance itself.
 */
using System.Runtime.Serialization;

namespace Dorleren.Omt.Device.DataTypes.MountPoints
{
    [DataContract]
    public class UnknownMountPoint : MountPoint
    {
        public UnknownMountPoint(uint unitId)
            : base(unitId, MountType.Unknown, false)
        {
        }

        public override IMountPoint AsDisconnected()
        {
            return this;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(IMountPoint value, MountPointComparison comparison)
        {
            var mp = value as UnknownMountPoint;
            if (mp == null)
            {
                return false;
            }

            return BaseEquals(mp, comparison);
        }
    }
}
