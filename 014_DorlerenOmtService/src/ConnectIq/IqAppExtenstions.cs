using Networking.ITServices.Dto.ConnectIq;
using Networking.ITServices.Dto;

namespace Dorleren.Omt.Service.ConnectIq
{
    public static class IqAppExtenstions
    {
        /// <summary>
        /// Returns the data type name for an app type.
        /// </summary>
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
                // Any type not matched above, including values added to AppType later, falls back
                // to IQWatchApps.
                default:
                    return "IQWatchApps";
            }
        }
    }
}
