/*
 * Holds one settable mount point, passed along as a custom mount request.
 */
using Dorleren.Omt.Device.DataTypes.MountPoints;

namespace Dorleren.Omt.Service.Device
{
    public class CustomMountRequest
    {
        public IMountPoint MountPoint
        {
            get;
            set;
        }
    }
}
