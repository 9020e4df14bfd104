/*
 * Maps Connect IQ app types to the data type names used for them, and names back to types. Watch
 * apps are the fallback in both directions, so an unknown value still round-trips to a watch app.
 */
using Networking.ITServices.Dto.ConnectIq;
using Networking.ITServices.Dto;

namespace Dorleren.Omt.Service.ConnectIq
{
    public static class IqAppExtenstions
    {
        public static string GetDataTypeName(this AppType appType)
        {
            switch (appType)
            {
                case AppType.Watchface:
                    return "IQWatchFaces";
                case AppType.Widget:
                    return "IQWidgets";
                case AppType.Datafield:
                    return "IQDataFields";
                case AppType.CiqAudioContent:
                    return "IQAudioContentApps";
                // Covers AppType.WatchApp and any other enum value.
                default:
                    return "IQWatchApps";
            }
        }

        /// <summary>
        /// Returns the app type of a Connect IQ data type name; any other name is a watch app, as
        /// GetDataTypeName falls back.
        /// </summary>
        public static AppType GetAppType(this string dataTypeName)
        {
            // Matching is exact and case-sensitive, so "iqwidgets" or a null name falls to the
            // default and gives WatchApp.
            switch (dataTypeName)
            {
                case "IQWatchFaces":
                    return AppType.Watchface;
                case "IQWidgets":
                    return AppType.Widget;
                case "IQDataFields":
                    return AppType.Datafield;
                case "IQAudioContentApps":
                    return AppType.CiqAudioContent;
                default:
                    return AppType.WatchApp;
            }
        }
    }
}
