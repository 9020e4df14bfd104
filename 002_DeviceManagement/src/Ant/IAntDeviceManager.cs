using System.IO;

namespace DeviceManagement.Ant
{
    /// <summary>
    /// Interface to provide direct access to ANTFS protocol devices
    /// </summary>
    public interface IAntDeviceManager : IDeviceManager, IDeviceAuthentication
    {
        /// <summary>
        /// Sends factory reset command to the device
        /// </summary>
        void FactoryReset();

        /// <summary>
        /// Sends a command to the device to read wifi settings
        /// </summary>
        /// <returns>Returns proto data</returns>
        Stream ReadWifiConfiguration();

        /// <summary>
        /// Sends a command to the device to validate its wifi settings
        /// </summary>
        /// <returns>Returns proto data</returns>
        Stream ValidateWifiConfiguration();

        /// <summary>
        /// Sends a command to the device to write wifi settings
        /// </summary>
        /// <param name="protoData">Proto encoded configuration</param>
        void WriteWifiConfiguration(byte[] protoData);
    }
}
