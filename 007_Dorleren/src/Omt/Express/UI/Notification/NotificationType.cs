namespace Dorleren.Omt.Express.UI.Notification
{
    public enum NotificationType
    {
        /// <summary>
        /// Providing user feedback during work status of OMT
        /// Example: 
        /// "Sync in progress..."
        /// "Update in progress..."
        /// </summary>
        WorkStatus,

        /// <summary>
        /// Potential error messages affecting application state (e.g. Device driver issues)
        /// Example: 
        /// "Device timed out on sync"
        /// "Unable to manage device presyncs"
        /// "Device driver not installed"
        /// </summary>
        ApplicationState,

        /// <summary>
        /// Potential error messages affecting account state (e.g. No wifi, no available space)
        /// Example: 
        /// "Local files limiting disk space"
        /// "Unable to access wifi"
        /// "Device is out of date"
        /// </summary>
        AccountState,

        /// <summary>
        /// Notify users of OMT updates, news, tips, advertisements?, virtual goods/micro?
        /// Example:
        /// "New version available"
        /// "Drag-n-drop format for maps"
        /// </summary>
        NewsAlert,

        /// <summary>
        /// One time messages welcoming user to marine
        /// </summary>
        Introduction,

        /// <summary>
        /// The outcome of setting up a vessel, its devices and charts
        /// </summary>
        MarineSetup,
    }
}
