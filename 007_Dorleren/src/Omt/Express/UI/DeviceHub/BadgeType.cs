namespace Dorleren.Omt.Express.UI.DeviceHub
{
    /// <summary>
    /// What a hub item's badge reports on: nothing in particular, or the device's sync.
    /// </summary>
    public enum BadgeType
    {
        None,
        Sync
    }
}
