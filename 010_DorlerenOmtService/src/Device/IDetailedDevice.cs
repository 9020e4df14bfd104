using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;

namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    /// Contains data which has been retrieved by the Device Detection Framework
    /// and any related data particular to Dorleren devices.
    /// </summary>
    public interface IDetailedDevice : IDevice, IDetailedDeviceInfo, IDeviceDetails
    {
        /// <summary>
        /// Gets the features and capabilities of the device
        /// </summary>
        ICapabilities Capabilities
        {
            // This Capabilities returns ICapabilities, the full set of flags. IDeviceDetails,
            // which this interface also inherits, declares a Capabilities property of the narrower
            // IBasicCapabilities type with the same name. Implementers must provide both; code
            // that reads the property through IDetailedDevice gets the ICapabilities version.
            get;
        }

        /// <summary>
        /// Gets the underlying IDevice of this IDetailedDevice
        /// </summary>
        IDevice Device { get; }
    }
}
