using DeviceManagement.Ant;
using Microsoft.Extensions.Logging;

namespace DeviceManagement
{
    /// <summary>
    /// Commands that the device dashboard sends to an ANT device (a pedal) through its manager.
    /// </summary>
    public static class DeviceServiceExtensions
    {
        private static readonly ILogger Logger = Log.CreateLogger(typeof(DeviceServiceExtensions));

        /// <summary>
        /// Resets the ANT device to its factory settings; false when it has no ANT manager or refused.
        /// </summary>
        public static Task<bool> FactoryResetAsync(this IDeviceService deviceService, IDevice device)
        {
            return Task.Run(() =>
            {
                if (deviceService.GetManager(device) is not IAntDeviceManager manager)
                {
                    return false;
                }

                try
                {
                    manager.FactoryReset();
                    return true;
                }
                catch (Exception e)
                {
                    Logger.LogWarning(e, "Factory reset of {Device} failed", device);
                    return false;
                }
            });
        }

        /// <summary>
        /// No command of the ANT command pipe known here puts a device into pairing mode: the task fails
        /// with <see cref="NotSupportedException"/>.
        /// </summary>
        public static Task EnterPairingMode(this IDeviceService deviceService, IDevice device)
        {
            return Task.FromException(new NotSupportedException("No pairing mode command is known for this device."));
        }
    }
}
