using Dorleren.Omt.Device.DataTypes.MountPoints;

namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    /// Triggers the service to perform a custom mount. Ex: rebuilding the device nodes, etc.
    /// </summary>
    public class CustomMountRequest
    {
        /// <summary>
        /// Mount point for the device.
        /// </summary>
        public IMountPoint MountPoint { get; set; }
    }
}
