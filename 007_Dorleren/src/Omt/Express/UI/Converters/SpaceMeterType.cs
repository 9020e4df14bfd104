namespace Dorleren.Omt.Express.UI.Converters
{
    /// <summary>
    /// Represents the various sections of the spacemeter that can be represented within the bar.
    /// </summary>
    /// <remarks>
    /// This list should convey any potentially visualized elements of the device, including system elements.
    /// This is why even content that is not copied to a device may be added to this list.
    /// </remarks>
    public enum SpaceMeterType
    {
        Free,
        WatchFace,
        WatchApp,
        Widget,
        DataField,
        MusicApp,
        MusicAppsCapacity,
        MyMusicCapacity,
        OtherCapacity,
        SelectedMediaCapacity,
        ExceededSelectedMediaCapacity,
        Glance,
    }
}
