namespace DeviceManagement.Win.WMI
{
    /// <summary>
    /// The window messages that the device watcher handles.
    /// </summary>
    internal enum WindowsMessage : uint
    {
        WM_DEVICECHANGE = 0x0219,

        /// <summary>
        /// The message the shell change notifications are registered to arrive as.
        /// </summary>
        WM_MEDIA_CHANGE = 1690
    }
}
