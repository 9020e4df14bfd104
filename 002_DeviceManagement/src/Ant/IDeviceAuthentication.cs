namespace DeviceManagement.Ant
{
    /// <summary>
    /// Interface to provide authentication for ANT devices.
    /// </summary>
    public interface IDeviceAuthentication
    {
        /// <summary>
        /// Authenticates device to provide with ability to run control commands. Authentication is not needed for data read.
        /// </summary>
        /// <param name="clientName">Should be GCM or Essentials</param>
        /// <returns></returns>
        bool AuthenticateDevice(string clientName);
    }
}
