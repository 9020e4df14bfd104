namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement
{
    /// <summary>
    /// The tag of the banners that the manage device screen and its tabs show and clear.
    /// </summary>
    public static class ManageDeviceNotifications
    {
        public const string KeyName = "Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.ManageDeviceNotifications";
    }
}
