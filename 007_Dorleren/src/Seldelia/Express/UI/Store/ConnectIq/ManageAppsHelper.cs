/*
 * Builds the Connect IQ app list shown for one device and acts on single entries of that list.
 * GetConnectIqItemsAsync merges what the device reports as installed with the app catalog and
 * images fetched from the services. It then sorts the result by the device's saved app order. The
 * other methods work on view models from that list: they open the store or an app page in a
 * browser, check slots, space and permissions before an install, send a new installed set and
 * order to the device, and show an app's settings modal with a result banner.
 */
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Store.ConnectIq.Settings;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.ConnectIq;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.ConnnectIq;
using Dorleren.Omt.Service.Shared.Locale;
using Dorleren.Omt.Service.Shared.Net;
using Dorleren.Omt.Service.Update.ConnectIq;
using Networking.ITServices;
using Networking.ITServices.Dto;
using Networking.ITServices.Dto.ConnectIq;
using Networking.OAuth;
using NLog;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using DorlerenService = Dorleren.Omt.Service.Shared.Overrides;

namespace Dorleren.Omt.Express.UI.Store.ConnectIq
{
    public class ManageAppsHelper
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Source key given to every banner that OpenSettings posts, so those banners can be told
        /// apart from others in the notification manager.
        /// </summary>
        public static string ManageAppsHelperNotifications = "Dorleren.Omt.Express.UI.Store.ConnectIq.ManageAppsHelper.Notifications";

        public static async Task<IEnumerable<ConnectIqItemViewModel>> GetConnectIqItemsAsync(
                    GetInstalledIqItemsResponse installedItems,
                    IClientDevice device,
                    IAppServices appServices,
                    Func<ClientIqItem, bool, ConnectIqItemViewModel> itemFactory,
                    HttpMessageHandler httpMessageHandler)
        {
            if (installedItems == null) throw new ArgumentNullException(nameof(installedItems));
            if (device == null) throw new ArgumentNullException(nameof(device));
            if (itemFactory == null) throw new ArgumentNullException(nameof(itemFactory));
            if (httpMessageHandler == null)
                throw new ArgumentNullException(nameof(httpMessageHandler));

            // Read once and passed to every ClientIqItem factory call below, so all entries agree
            // on glance support.
            var supportsGlances = device.SupportsCiqGlances;

            IEnumerable<IIqItem> apps;
            IEnumerable<AppStoreImage> appImages;
            try
            {
                // ToList materializes the catalog once, so the many Any/All/First scans below
                // reuse the same items instead of re-running the projection.
                var items = await appServices.GetConnectIqItemsAsync();
                apps = items.Select(i => i.AsConnectIqItem()).ToList();
                var appIds = apps.Select(i => i.AppId).ToArray();
                appImages = await appServices.GetAppStoreImages(appIds);
            }
            catch (Exception ex)
            {
                // Every failure is logged and then rethrown, so the caller never gets a partial
                // list.
                Logger.Error(ex, "Unable to get CIQ items from Connect.");
                // A refused sign-in reaches the caller as the service layer raises it
                // (UnauthorizedException, or ComputerTimeException for a wrong computer clock).
                (ex as Networking.RestRequestException)?.Response.EnsureAuthorized();
                // A bare throw keeps the original exception and stack trace.
                throw;
            }

            // Keyed by AppId, so a duplicate AppId in the image list makes ToDictionary throw. Any
            // catalog app without an image makes the imageDict lookups below throw
            // KeyNotFoundException.
            var imageDict = appImages.ToDictionary(i => i.AppId, i => i);

            // Enabled preloaded apps. The factory's second argument is !IsDisabled, so it is true
            // here and false in the disabled list below. Both lists are ordered by descending
            // Type.
            var preloadedList = installedItems.PreloadedApps
                .Where(x => !x.IsDisabled)
                .Select(x => itemFactory(ClientIqItem.CreatePreloadedItem(x, supportsGlances), !x.IsDisabled))
                .OrderByDescending(x => x.IqItem.Type)
                .ToList();

            var disabledPreloadedList = installedItems.PreloadedApps
                .Where(x => x.IsDisabled)
                .Select(x => itemFactory(ClientIqItem.CreatePreloadedItem(x, supportsGlances), !x.IsDisabled))
                .OrderByDescending(x => x.IqItem.Type)
                .ToList();

            var deviceStoreApps = installedItems.StoreApps;
            // Store apps on the device that also exist in the catalog. Grouping by AppId and
            // AppType keeps only the first device entry per pair. The catalog match prefers an
            // entry with the same id and the same type name, and falls back to the first entry
            // with the same id. The Where guarantees that fallback exists.
            var storeAppList = deviceStoreApps
                .GroupBy(x => new { x.AppId, x.AppType })
                .Select(g => g.First())
                .Where(x => apps.Any(y => y.AppId == x.AppId))
                .Select(item => itemFactory(
                    ClientIqItem.CreateStoreItem(
                        item,
                        apps.FirstOrDefault(x => x.AppId == item.AppId && x.Type.GetDataTypeName()
                            == item.AppType.GetDataTypeName())
                        ?? apps.First(x => x.AppId == item.AppId),
                        imageDict[item.AppId].IconUrl, supportsGlances)
                    , true))
                .OrderByDescending(x => x.Size)
                .ToList();

            // Device apps whose id is absent from the catalog are treated as sideloaded. They
            // still count as installed (true) and are deduplicated the same way as store apps.
            var sideloadedList = deviceStoreApps
                .GroupBy(x => new { x.AppId, x.AppType })
                .Select(g => g.First())
                .Where(x => apps.All(y => y.AppId != x.AppId))
                .Select(item => itemFactory(ClientIqItem.CreateSideloadedItem(item, supportsGlances), true))
                .OrderByDescending(x => x.Size)
                .ToList();

            // Catalog apps not on the device get a null device entry and installed=false, so they
            // can appear in the list as not installed.
            var storeAppsOnPoco = apps
                .Where(x => deviceStoreApps.All(y => y.AppId != x.AppId))
                .Select(item => itemFactory(ClientIqItem.CreateStoreItem(null,
                    item,
                    imageDict[item.AppId].IconUrl, supportsGlances), false))
                .OrderByDescending(x => x.Size)
                .ToList();

            // This concatenation order matters. OrderBy below is stable, so entries with equal
            // keys keep this order.
            var installedAppList = new List<ConnectIqItemViewModel>(preloadedList);
            installedAppList.AddRange(storeAppList);
            installedAppList.AddRange(sideloadedList);
            installedAppList.AddRange(disabledPreloadedList);
            installedAppList.AddRange(storeAppsOnPoco);
            var orderedAppIds = installedItems.OrderedAppIds.ToList();
            // IndexOf returns -1 for ids missing from OrderedAppIds, so those entries sort first.
            // For example, with saved order [B, A] and entries A, B, C, the result is C (-1), B
            // (0), A (1).
            var installedAppSortedList = installedAppList
                .OrderBy(x => orderedAppIds.IndexOf(x.IqItem.AppId))
                .ToList();
            return installedAppSortedList;
        }

        public static async Task GoToConnectIqStoreAsync(IClientDevice device, ILinkProcess linkProcess, ISsoRequests ssoRequests)
        {
            // Builds a store URL of the form express?sku=…&unitId=…&locale=… on
            // ConnectIqStoreBaseUrl, using the device's firmware part number, its unit id and the
            // current UI culture.
            var request = new RestRequest("express", Method.Get);
            request.AddQueryParameter("sku", device.Device.FirmwarePartNumber);
            request.AddQueryParameter("unitId", device.UnitId.ToString());
            request.AddQueryParameter("locale", CultureInfo.CurrentCulture.Name);

            var url = new RestClient(DorlerenService.ConnectIqStoreBaseUrl).BuildUri(request);

            // Without SSO requests, the plain store URL is opened. If fetching the auto-login URL
            // fails, the failure is only logged and the unauthenticated URL built above is used
            // instead.
            if (ssoRequests != null)
            {
                try
                {
                    url = await ssoRequests.GetAutoLoginUrlAsync(url.AbsoluteUri);
                }
                catch (Exception ex)
                {
                    Logger.Warn(ex, "Failed to get authenticated link.");
                }
            }

            linkProcess.Start(url.AbsoluteUri);
        }

        public static void ViewAppInStore(ConnectIqItemViewModel itemVm, ILinkProcess linkProcess)
        {
            if (itemVm == null) throw new ArgumentNullException(nameof(itemVm));
            if (linkProcess == null) throw new ArgumentNullException(nameof(linkProcess));
            var baseUrl = DorlerenService.ConnectIqStoreBaseUrl;
            var localeCode = LocaleHelper.GetDorlerenLocale();
            var appId = itemVm.IqItem.AppId;
            // Plain string concatenation: no separator is inserted between the base URL and the
            // locale code, and the app id is appended after "/apps/".
            var url = $"{baseUrl}{localeCode}/apps/{appId}";
            linkProcess.Start(url);
        }

        /// <summary>
        /// Returns true when a store install may go ahead. A false result means a limit dialog was
        /// shown or the permission prompt returned nothing.
        /// </summary>
        public static bool CheckSpaceAndPermissions(ConnectIqItemViewModel itemVm, IClientDevice device, long deviceFreeSpace, IEnumerable<ConnectIqItemViewModel> connectIqItems, IIqInstallHelper installHelper)
        {
            if (itemVm == null) throw new ArgumentNullException(nameof(itemVm));
            if (device == null) throw new ArgumentNullException(nameof(device));
            if (connectIqItems == null) throw new ArgumentNullException(nameof(connectIqItems));
            if (installHelper == null) throw new ArgumentNullException(nameof(installHelper));

            // Preloaded and sideloaded items skip every check below.
            if (itemVm.IqItem.IsPreLoaded || itemVm.IqItem.IsSideLoaded)
            {
                return true;
            }

            // Slot check: installed non-preloaded apps plus those still processing but not
            // installed. A missing IQAppExt gives a limit of 0, which rejects every store install.
            // Example: MaxApps 16 with 14 installed and 2 processing gives 16 >= 16, so the
            // install is refused.
            if (connectIqItems.Count(x => x.IsInstalled && !x.IqItem.IsPreLoaded) +
                connectIqItems.Count(x => x.IsProcessing && !x.IsInstalled && !x.IqItem.IsPreLoaded) >= (device.XmlDevice.Extensions.IQAppExt?.MaxApps ?? 0))
            {
                Logger.Info($"Not enough slots left on the device to fit {itemVm.Title}");
                installHelper.ShowManageSlotsLimitDialog();

                return false;
            }

            // Size is nullable, so the sums are nullable too; a null sum is treated as 0.
            var processingSize = connectIqItems.Where(x => x.IsProcessing && !x.IsInstalled && !x.IqItem.IsPreLoaded)
                .Sum(x => x.IqItem.Size) ?? 0;
            var installedSize = connectIqItems.Where(x => x.IsInstalled && !x.IqItem.IsPreLoaded)
                .Sum(x => x.IqItem.Size);

            var usedAmount = (installedSize ?? 0) + processingSize;
            // If the item's own Size is null, totalSize is null. The lifted >= then yields false,
            // and the space check passes.
            var totalSize = itemVm.IqItem.Size + usedAmount;
            var appSpace = device.XmlDevice.Extensions.IQAppExt?.AppSpace ?? 0;
            // Rejects at exact equality. For example, with AppSpace 1000, 700 used and an item of
            // 300, the check 1000 >= 1000 fails the install.
            if (totalSize >= appSpace)
            {
                Logger.Info($"Not enough app left on device to fit {itemVm.Title}");
                installHelper.ShowManageSpaceLimitDialog();
                return false;
            }

            // Disk check against the device's free space. Only the new item plus pending installs
            // are counted, since already-installed apps already occupy that space.
            if (deviceFreeSpace < itemVm.IqItem.Size + processingSize)
            {
                Logger.Info($"Not enough disk space left on the device to fit {itemVm.Title}");
                installHelper.ShowManageSpaceLimitDialog();
                return false;
            }

            var iqItem = itemVm.IqItem.IqItem;
            // Changed permissions need the user's consent. The install proceeds only if
            // AcceptIqPermisions returns at least one accepted item.
            if (iqItem.PermissionsChanged)
            {
                Logger.Info($"App Permissions changed. Permissions: {iqItem.Permissions}");
                return installHelper.AcceptIqPermisions(new List<IIqItem>() { iqItem }).Any();
            }
            return true;
        }

        public static async Task UpdateInstalledItemsAsync(ConnectIqItemViewModel itemVm,
            IEnumerable<ConnectIqItemViewModel> connectIqItems,
            IEnumerable<ConnectIqItemViewModel> m_arrangedAppItems,
            IEnumerable<ConnectIqItemViewModel> m_arrangedWidgetItems,
            IClientDevice device,
            IOperationService operationService)
        {
            if (itemVm == null) throw new ArgumentNullException(nameof(itemVm));
            if (connectIqItems == null) throw new ArgumentNullException(nameof(connectIqItems));
            if (device == null) throw new ArgumentNullException(nameof(device));
            if (operationService == null) throw new ArgumentNullException(nameof(operationService));

            // Order sent to the device: arranged widgets, then arranged apps, then all clocks,
            // then all watch faces. Either arranged list may be null and is then skipped.
            var orderedAppIds = new List<Guid>();

            if (m_arrangedWidgetItems != null)
            {
                orderedAppIds.AddRange(m_arrangedWidgetItems.Select(x => x.IqItem.AppId).ToList());
            }

            if (m_arrangedAppItems != null)
            {
                orderedAppIds.AddRange(m_arrangedAppItems.Select(x => x.IqItem.AppId).ToList());
            }

            orderedAppIds.AddRange(connectIqItems.Where(x => x.IqItem.Type == AppType.Clock).Select(x => x.IqItem.AppId).ToList());
            orderedAppIds.AddRange(connectIqItems.Where(x => x.IqItem.Type == AppType.WatchFace).Select(x => x.IqItem.AppId).ToList());

            // Every preloaded entry is sent, whether enabled or not. The cast assumes the
            // underlying IqApp of a preloaded item is an IqPreloadedApp and throws otherwise.
            var preloadedAppsToMod = connectIqItems.Where(x => x.IqItem.IsPreLoaded).Select(x => (IqPreloadedApp)x.IqItem.IqApp)
                .ToList();

            // Only installed store/sideloaded apps go in, and itemVm's app is left out. The
            // request therefore describes the installed set without that app.
            var storeAppsToMod = connectIqItems.Where(x => !x.IqItem.IsPreLoaded && x.IsInstalled &&
                                                           !x.IqItem.AppId.Equals(itemVm.IqItem.AppId)).Select(x => (IqStoreApp)x.IqItem.IqApp)
                .ToList();

            var request = new UpdateInstalledIqItemsRequest
            {
                Device = device.Device,
                PreloadedApps = preloadedAppsToMod,
                StoreApps = storeAppsToMod,
                OrderedAppIds = orderedAppIds,
            };

            Logger.Info("Updating device configuration for Manage Apps Change.");

            // Starts the device operation and then awaits its completion through the returned
            // token. The method finishes only after the operation ends.
            var token = operationService.StartUpdateInstalledIqItems(request).Token;
            await operationService.WhenCompleteAsync(new OperationsRequest(token));
        }

        public static async Task OpenSettings(ConnectIqItemViewModel itemVm, CancellationToken token, IClientDevice device, IDeviceService deviceService, INavigationService navService, Func<ClientIqItem, AppSettingsViewModel> appSettingsFactory, INotificationManager notificationManager)
        {
            if (itemVm == null) throw new ArgumentNullException(nameof(itemVm));
            if (device == null) throw new ArgumentNullException(nameof(device));
            if (deviceService == null) throw new ArgumentNullException(nameof(deviceService));
            if (navService == null) throw new ArgumentNullException(nameof(navService));
            if (appSettingsFactory == null) throw new ArgumentNullException(nameof(appSettingsFactory));
            if (notificationManager == null) throw new ArgumentNullException(nameof(notificationManager));

            // When the device cannot communicate, the not-connected modal is shown. A false choice
            // there ends the method without opening settings.
            if (!await device.IsCommunicationReadyAsync(deviceService))
            {
                var selectedOption = navService.ShowModal<NotConnectedViewModel>(true);

                if (!selectedOption)
                {
                    return;
                }
            }

            // The modal's result selects a banner. Statuses not listed in the switch post no
            // banner.
            var result = navService.ShowModal(appSettingsFactory(itemVm.IqItem), true);

            switch (result)
            {
                case SettingsModalStatus.ErrorFailedToLoad:
                    var errorModalNotification = NotificationBanner.CreateNotification(NotificationType.WorkStatus, NotificationDisplayType.Error,
                        Resources.ServerErrorBody, ManageAppsHelperNotifications);

                    notificationManager.AddNotification(errorModalNotification);
                    break;
                case SettingsModalStatus.SuccessSaving:
                    var saveNotification = NotificationBanner.CreateNotification(NotificationType.WorkStatus, NotificationDisplayType.Success,
                        Resources.ChangesSaved, ManageAppsHelperNotifications);

                    notificationManager.AddNotification(saveNotification);
                    break;
                case SettingsModalStatus.ErrorFailedSaving:
                    var errorNotification = NotificationBanner.CreateNotification(NotificationType.WorkStatus, NotificationDisplayType.Error,
                        Resources.ErrorSavingChanges, ManageAppsHelperNotifications);

                    notificationManager.AddNotification(errorNotification);
                    break;
                // The app name is formatted into the too-much-data message so the user sees which
                // app's settings were not saved.
                case SettingsModalStatus.ErrorDataExceeds8KB:
                    var errorSaveNotification = NotificationBanner.CreateNotification(NotificationType.WorkStatus, NotificationDisplayType.Error,
                        string.Format(Resources.AppSettingsSaveErrorTooMuchData, itemVm.IqItem.Name), ManageAppsHelperNotifications);

                    notificationManager.AddNotification(errorSaveNotification);
                    break;
            }
        }
    }
}
