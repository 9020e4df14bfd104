/*
 * Converts between the service's Connect IQ app objects and the protobuf messages exchanged with
 * the device. ToProto builds an update-request entry from an app. Four parsers turn either a
 * pending UpdateInstalledAppsRequest plus IqAppInfo, or a device GetInstalledAppsResponse alone,
 * into preloaded and store app sequences; they keep only 16-byte ids and split them by IsPreloaded
 * on the decoded Guid. The preloaded parsers and ToProto share the WasChanged flag, which lets a
 * disabled flag altered during parsing be written back as it was. Two switch methods map app types
 * between the DTO and protobuf enums.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Service.ConnectIq;
using TELDARIO.Proto.ConnectIQInstalledApps;
using AppType = TELDARIO.Proto.ConnectIQInstalledApps.AppType;

namespace Dorleren.Omt.Service.Operation.ConnectIq
{
    /// <summary>
    /// Contains helper methods for converting business objects to Protocol Buffer request
    /// objects.
    /// </summary>
    public static class IqOperationExtensions
    {
        /// <summary>
        /// Ids are encoded with ToBigEndianByteArray, while the parsers decode with
        /// CreateBigEndianGuid; a null IsFavorite is sent as false.
        /// </summary>
        public static UpdateInstalledAppsRequest.InstalledApp ToProto(this IIqApp app)
        {
            var iqApp = new UpdateInstalledAppsRequest.InstalledApp();
            iqApp.AppId = app.AppId.ToBigEndianByteArray();
            iqApp.AppType = app.AppType.ToProto();

            //must toggle preloaded app disable flag
            iqApp.Disabled = app.IsDisabled;
            // Undoes the parsers' adjustment. A preloaded app reported disabled with a non-empty
            // file name was parsed as enabled with WasChanged true, so Disabled is written as
            // !false, which is true again.
            var preloadedApp = app as Dorleren.Omt.Service.ConnectIq.IqPreloadedApp;
            if (preloadedApp != null && preloadedApp.WasChanged)
            {
                iqApp.Disabled = !app.IsDisabled;
            }
            iqApp.Favorite = app.IsFavorite.GetValueOrDefault();
            return iqApp;
        }

        /// <summary>
        /// Takes the proto update installed app request and parses the preloaded apps from it.
        /// </summary>
        /// <param name="proto"></param>
        /// <param name="appInfo"></param>
        /// <returns></returns>
        public static IEnumerable<Dorleren.Omt.Service.ConnectIq.IqPreloadedApp> ParseIqPreloadedApps(this UpdateInstalledAppsRequest proto, IqAppInfo appInfo)
        {
            // Entries with a null or non-16-byte id are skipped; as this is an iterator, nothing
            // runs until the result is enumerated.
            foreach (var app in proto.InstalledApps.Where(x => x.AppId != null && x.AppId.Length == 16))
            {
                var id = app.AppId.CreateBigEndianGuid();
                if (id.IsPreloaded())
                {
                    var fileName = appInfo.GetPreloadedAppFileName(id);
                    // For this check the file name comes from appInfo. For example, Disabled true
                    // with a file name found gives isDisabled false and wasChanged true. Disabled
                    // true with no file name gives true and false, and Disabled false gives false
                    // and false.
                    bool hasValidFile = (fileName?.Length ?? 0) > 0;
                    bool isDisabled = app.Disabled && hasValidFile == false;
                    bool wasChanged = isDisabled != app.Disabled;
                    var isFavorite = appInfo.GetPreloadedIsFavorite(id);
                    // Missing info leaves the name and favorite null and the native id 0, but the
                    // app is still returned.
                    yield return new IqPreloadedApp(id, appInfo.GetPreloadedNativeAppId(id), app.AppType.ToAppType(), appInfo.GetPreloadedAppName(id), isDisabled, fileName, isFavorite, wasChanged);
                }
            }
        }

        /// <summary>
        /// Takes the proto update install app request and parses the store apps from it.
        /// </summary>
        /// <param name="proto"></param>
        /// <param name="appInfo"></param>
        /// <returns></returns>
        public static IEnumerable<Dorleren.Omt.Service.ConnectIq.IqStoreApp> ParseIqStoreApps(this UpdateInstalledAppsRequest proto, IqAppInfo appInfo)
        {
            foreach (var app in proto.InstalledApps.Where(x => x.AppId != null && x.AppId.Length == 16))
            {
                var id = app.AppId.CreateBigEndianGuid();
                if (!id.IsPreloaded())
                {
                    var fileName = appInfo.GetStoreAppFileName(id);
                    var version = appInfo.GetStoreAppVersion(id);
                    var fileSize = appInfo.GetStoreAppFileSize(id);
                    var storeIsFavorite = appInfo.GetStoreIsFavorite(id);
                    // Store apps come back only when appInfo has a non-blank file name, a version
                    // and a size for the id, and TryCreate accepts them; other apps are dropped
                    // silently.
                    if (!string.IsNullOrWhiteSpace(fileName) && version.HasValue && fileSize.HasValue)
                    {
                        IqStoreApp storeApp;
                        // Store apps use the request's Disabled flag unchanged; no WasChanged
                        // adjustment applies to them.
                        if (IqStoreApp.TryCreate(id, app.AppType.ToAppType(), appInfo.GetStoreAppName(id), fileName, app.Disabled, version.GetValueOrDefault(),
                                fileSize.GetValueOrDefault(), storeIsFavorite, out storeApp))
                        {
                            yield return storeApp;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes the proto get installed app response and parses the preloaded apps from it.
        /// </summary>
        /// <param name="proto"></param>
        /// <returns></returns>
        public static IEnumerable<Dorleren.Omt.Service.ConnectIq.IqPreloadedApp> ParseIqPreloadedApps(this GetInstalledAppsResponse proto)
        {
            // Same preloaded rules as the request overload, but every value, including the native
            // id and name, comes from the device's response.
            foreach (var app in proto.InstalledApps.Where(x => x.StoreAppId != null && x.StoreAppId.Length == 16))
            {
                var id = app.StoreAppId.CreateBigEndianGuid();
                if (id.IsPreloaded())
                {
                    bool hasValidFileName = (app.Filename?.Length ?? 0) > 0;
                    bool isDisabled = app.Disabled && !hasValidFileName;
                    bool wasChanged = isDisabled != app.Disabled;
                    // ShouldSerializeFavorite serves as the test for whether the optional favorite
                    // field was set, so an unset field becomes null instead of false.
                    yield return new IqPreloadedApp(id, app.NativeAppId, app.AppType.ToAppType(), app.Name, isDisabled, app.Filename, app.ShouldSerializeFavorite() ? app.Favorite : (bool?)null, wasChanged);
                }
            }
        }

        /// <summary>
        /// Takes the proto get installed app response and parses the store apps from it.
        /// </summary>
        /// <param name="proto"></param>
        /// <returns></returns>
        public static IEnumerable<Dorleren.Omt.Service.ConnectIq.IqStoreApp> ParseIqStoreApps(this GetInstalledAppsResponse proto)
        {
            foreach (var app in proto.InstalledApps.Where(x => x.StoreAppId != null && x.StoreAppId.Length == 16))
            {
                var id = app.StoreAppId.CreateBigEndianGuid();
                if (!id.IsPreloaded())
                {
                    IqStoreApp storeApp;
                    // Here the response supplies the file name, version and size directly, so only
                    // TryCreate decides whether a store app is kept.
                    if (IqStoreApp.TryCreate(id, app.AppType.ToAppType(), app.Name, app.Filename, app.Disabled, app.Version,
                        (long)app.Filesize, app.ShouldSerializeFavorite() ? app.Favorite : (bool?)null, out storeApp))
                    {
                        yield return storeApp;
                    }
                }
            }
        }

        /// <summary>
        /// Types with no case below become UnknownAppType, so a new type must be added to both this method
        /// and ToAppType.
        /// </summary>
        public static AppType ToProto(this Networking.ITServices.Dto.ConnectIq.AppType appType)
        {
            switch (appType)
            {
                case Networking.ITServices.Dto.ConnectIq.AppType.WatchFace:
                    return AppType.WatchFace;

                case Networking.ITServices.Dto.ConnectIq.AppType.DataField:
                    return AppType.DataField;

                case Networking.ITServices.Dto.ConnectIq.AppType.WidgetApplication:
                    return AppType.Widget;

                case Networking.ITServices.Dto.ConnectIq.AppType.WatchApplication:
                    return AppType.WatchApp;

                // Audio and AudioApplication both become AudioContentProvider, and ToAppType maps
                // that back to Audio only, so AudioApplication does not survive a round trip.
                case Networking.ITServices.Dto.ConnectIq.AppType.Audio:
                    return AppType.AudioContentProvider;

                case Networking.ITServices.Dto.ConnectIq.AppType.AudioApplication:
                    return AppType.AudioContentProvider;

                default:
                    return AppType.UnknownAppType;
            }
        }

        /// <summary>
        /// Protobuf values without a case here, including UnknownAppType, become Unknown.
        /// </summary>
        public static Networking.ITServices.Dto.ConnectIq.AppType ToAppType(this AppType appType)
        {
            switch (appType)
            {
                case AppType.WatchFace:
                    return Networking.ITServices.Dto.ConnectIq.AppType.WatchFace;

                case AppType.DataField:
                    return Networking.ITServices.Dto.ConnectIq.AppType.DataField;

                case AppType.Widget:
                    return Networking.ITServices.Dto.ConnectIq.AppType.WidgetApplication;

                case AppType.WatchApp:
                    return Networking.ITServices.Dto.ConnectIq.AppType.WatchApplication;

                case AppType.AudioContentProvider:
                    return Networking.ITServices.Dto.ConnectIq.AppType.Audio;

                default:
                    return Networking.ITServices.Dto.ConnectIq.AppType.Unknown;
            }
        }
    }
}
