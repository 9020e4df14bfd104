namespace Dorleren.Omt.Device
{
    /// <summary>
    /// The volume that a DeviceManagement device is mounted at as mass storage, for the service layer's operations.
    /// </summary>
    public static class UmsDeviceExtensions
    {
        /// <summary>
        /// Null for a device that is not mounted as a volume.
        /// </summary>
        public static string GetVolume(this DeviceManagement.IDevice device)
        {
            return (device as DeviceManagement.Ums.UmsDevice)?.Volume;
        }
    }
}
