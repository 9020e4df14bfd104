using System;
using System.Threading.Tasks;
using DeviceXmlUtil;

namespace DeviceManagement
{
    /// <summary>
    /// Provides a basic device home page and basic device information
    /// </summary>
    public interface IDeviceService : IDisposable
    {
        /// <summary>
        /// Returns the device associated with the given unit Id
        /// </summary>
        /// <param name="unitId"></param>
        /// <returns></returns>
        IDevice GetDevice(uint unitId);

        /// <summary>
        /// Returns a list of all the device associated with the service.
        /// </summary>
        /// <returns></returns>
        Task<IDevice[]> GetDevicesAsync();
        
        /// <summary>
        /// Returns the communication manager for the requested device
        /// </summary>
        /// <param name="device">Identifies which device to provide a communication manager for</param>
        /// <returns>The device communication manager</returns>
        IDeviceManager GetManager(IDevice device);
        
        /// <summary>
        /// Returns the volume manager for the requested device
        /// </summary>
        /// <param name="device">Identifies which device to provide a volume manager for</param>
        /// <returns>The device volume manager</returns>
        IVolumeManager GetVolumeManager(IDevice device);

        /// <summary>
        /// Starts the device service
        /// </summary>
        /// <returns></returns>
        Task StartAsync();

        /// <summary>
        /// Gets device information that is included in the device XML file
        /// </summary>
        /// <param name="device">Identifies which device to provide a communication manager for</param>
        Task<XmlDevice> GetXmlDeviceAsync(IDevice device);
    }
}
