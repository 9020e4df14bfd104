/*
 * Request carrying only a mount point.
 */
using Dorleren.Omt.Device.DataTypes.MountPoints;

namespace Dorleren.Omt.Service.Device
{
    public class RefreshSdRequest
    {
        public IMountPoint MountPoint { get; set; }
    }
}
