using Dorleren.Seldelia.Device.DataTypes.MountPoints;

namespace Dorleren.Seldelia.Service.Device
{
    /// <summary>
    /// MountPoint defaults to null and is not checked here.
    /// </summary>
    public class RefreshSdRequest
    {
        public IMountPoint MountPoint { get; set; }
    }
}
