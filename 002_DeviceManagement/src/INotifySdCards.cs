using System;

namespace DeviceManagement
{
    /// <summary>
    /// Interface that enables SD Card discovery on supported platforms.
    /// </summary>
    internal interface INotifySdCards
    {
        /// <summary>
        /// Occurs when an SD Card is connected.
        /// </summary>
        event Action<Device, IDeviceManager> SdCardConnnected;

        /// <summary>
        /// Occurs when an SD Card is disconnected.
        /// </summary>
        event Action<Device> SdCardDisconnnected;
    }
}
