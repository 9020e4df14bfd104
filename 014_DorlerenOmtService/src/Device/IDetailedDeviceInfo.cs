using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    /// What detection found on a device together with the details the service keeps for it.
    /// </summary>
    public interface IDetailedDeviceInfo : IDeviceInfo, IDeviceDetails
    {
    }
}
