namespace Dorleren.Omt.Service.ConnectIq
{
    /// <summary>
    /// <see cref="AppType"/> extensions
    /// </summary>
    public static class IqAppExtenstions
    {
        /// <summary>
        /// Gets the DataType name associated with the <paramref name="appType"/>
        /// </summary>
        /// <param name="appType">AppType to return the name of</param>
        /// <returns>Name of the DataType</returns>
        public static string GetDataTypeName(this AppType appType)
        {
            string name;

            // Any AppType not listed below falls through to "IQWatchApps", including values added
            // to the enum later. A new type needing its own name must get its own case.
            switch (appType)
            {
                case AppType.WatchFace:
                    name = "IQWatchFaces";
                    break;

                case AppType.Widget:
                    name = "IQWidgets";
                    break;

                case AppType.DataField:
                    name = "IQDataFields";
                    break;

                case AppType.MusicApp:
                    name = "IQAudioContentApps";
                    break;

                default:
                    name = "IQWatchApps";
                    break;
            }

            return name;
        }
    }
}
