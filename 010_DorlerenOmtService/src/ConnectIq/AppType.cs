namespace Dorleren.Omt.Service.ConnectIq
{
    /// <summary>
    /// The kinds of Connect IQ items
    /// </summary>
    public enum AppType
    {
        /// <summary>
        /// Unknown app type
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Watch face
        /// </summary>
        WatchFace = 1,

        /// <summary>
        /// Watch app
        /// </summary>
        WatchApp = 2,

        /// <summary>
        /// Widget
        /// </summary>
        Widget = 3,

        /// <summary>
        /// Data field
        /// </summary>
        DataField = 4,

        /// <summary>
        /// Music app
        /// </summary>
        MusicApp = 5
    }
}
