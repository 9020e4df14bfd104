namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    /// <summary>
    /// Names the tag of the banners that the device dashboard shows and clears (its full name).
    /// </summary>
    public static class DashboardNotifications
    {
    }
}
