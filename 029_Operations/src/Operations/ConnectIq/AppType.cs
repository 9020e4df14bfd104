namespace Operations.ConnectIq
{
    /// <summary>
    /// Type of ConnectIQ app
    /// </summary>
    public enum AppType
    {
        /// <summary>
        /// Unknown or unsupported ConnectIQ type
        /// </summary>
        UnknownAppType,

        /// <summary>
        /// Watch app
        /// </summary>
        WatchApp,

        /// <summary>
        /// A glance view
        /// </summary>
        Widget,

        /// <summary>
        /// A watch face
        /// </summary>
        WatchFace,
        
        /// <summary>
        /// A data field to display on an activity
        /// </summary>
        DataField,
        
        /// <summary>
        /// Anything but none.
        /// </summary>
        All,
        
        /// <summary>
        /// Just an app
        /// </summary>
        None,
        
        /// <summary>
        /// A content provider or audio app
        /// </summary>
        AudioContentProvider,
        
        /// <summary>
        /// An activity profile for a watch
        /// </summary>
        Activity
    }

}
