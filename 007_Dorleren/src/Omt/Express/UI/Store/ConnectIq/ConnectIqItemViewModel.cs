/*
 * Backs one Connect IQ app entry in a store list, letting the user install, delete, delist or
 * favorite it on a connected device. The constructor subscribes to operation status messages and
 * starts loading the image. Install and delete start device operations through the operation
 * service, wait for them along with a minimum delay, then replace IqItem with the state returned
 * by its conversion methods and set the status flags. Status messages are filtered by
 * m_operationToken and fed into m_progress, so the token must be stored before awaiting. Dispose
 * undoes the constructor's subscription.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Progress;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service;
using Dorleren.Omt.Service.ConnectIq;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.ConnnectIq;
using Dorleren.Omt.Service.Operation.FileTransfer;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Subscription;
using Dorleren.Omt.Util.IO;
using GalaSoft.MvvmLight;
using Networking;
using Networking.ITServices;
using Networking.ITServices.Dto.ConnectIq;
using NLog;

namespace Dorleren.Omt.Express.UI.Store.ConnectIq
{
    /// <summary>
    /// Holds display state derived from IqItem and the device, plus flags that the install, delete
    /// and delist methods set during and after each run.
    /// </summary>
    public class ConnectIqItemViewModel : ViewModelBase, IDisposable
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly IClientDevice m_device;
        private readonly ISubService m_subService;
        private readonly IOperationService m_operationService;
        private readonly IOperationEstimationCalculator m_estimationCalculator;
        private readonly INavigationService m_navigationService;
        private readonly IDeviceService m_deviceService;
        private readonly ImageManager m_imageManager;
        private readonly IAppServices _appServices;
        private bool m_isInstalled;
        private bool m_isProcessing;
        private bool m_isSuccessShowing;
        private bool m_isFailedShowing;
        private bool m_canBeRemoved;
        private string m_successStatus;
        /// <summary>
        /// Token of the most recently started device operation; only status messages carrying this
        /// token reach the progress aggregator.
        /// </summary>
        private OperationToken m_operationToken;
        /// <summary>
        /// Read by the status handler, so replacing it through Progress redirects later updates to
        /// the new aggregator.
        /// </summary>
        private IProgressAggregator m_progress;

        /// <summary>
        /// Every dependency except appServices is null-checked. The subscription made here stays
        /// active until Dispose, and the image load starts at once through LoadingTask.
        /// </summary>
        public ConnectIqItemViewModel(IClientDevice device, IOperationService opService, ISubService subService,
            IOperationEstimationCalculator estimationCalculator, INavigationService navigationService,
            ImageManager imageManager, IDeviceService deviceService, ClientIqItem item, bool isInstalled,

            IAppServices appServices)
        {
            m_device = device ?? throw new ArgumentNullException(nameof(device));
            m_subService = subService ?? throw new ArgumentNullException(nameof(subService));
            m_operationService = opService ?? throw new ArgumentNullException(nameof(opService));
            m_estimationCalculator = estimationCalculator ??
                                     throw new ArgumentNullException(nameof(estimationCalculator));
            m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            m_deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            m_imageManager = imageManager ?? throw new ArgumentNullException(nameof(imageManager));
            IqItem = item ?? throw new ArgumentNullException(nameof(item));
            m_isInstalled = isInstalled;
            // Copied once from the item; later replacements of IqItem do not refresh it.
            m_canBeRemoved = item.CanBeRemoved;
            _appServices = appServices;
            m_progress = new StandardProgressAggregator(estimationCalculator, device, false);
            m_subService.SubscribeAsync<OperationStatusMessage>(OnOperationStatusMessageAsync);
            LoadingTask = new TaskAdapter(LoadAsync());
        }

        public ClientIqItem IqItem { get; private set; }

        public Image Image { get; private set; }

        public string Title => IqItem.Name;

        public string BuiltInBadgeImage => "pack://application:,,,/Resources/Graphics/" +
            "Express_Icon_Dorleren_Logo.png";

        /// <summary>
        /// Null when the item reports no size; otherwise the item size plus the media cache size,
        /// e.g. 120000 + 30000 = 150000.
        /// </summary>
        public long? Size
        {
            get
            {
                var size = IqItem.Size;
                var sizeMcache = MediaCacheSize;
                if (size == null)
                    return null;
                return size.Value + sizeMcache;
            }
        }

        public long MediaCacheSize
        {
            get
            {
                // Takes the first app entry in the device's IQ app extension whose StoreId equals
                // this item's AppId; no match or no cache size gives 0.
                var size = m_device.XmlDevice.Extensions.IQAppExt.Apps.FirstOrDefault(i => i.StoreId == IqItem.AppId)?.MediaCacheSize;
                return size ?? 0;
            }
        }

        /// <summary>
        /// Settings are offered only when the app is installed, declares settings and the device
        /// lists the IQAppsSettingsFile data type.
        /// </summary>
        public bool HasSettings =>
            m_isInstalled && IqItem.HasSettings &&
            m_device.Device.DataTypes.Contains("IQAppsSettingsFile");

        /// <summary>
        /// Only items that are neither installed nor preloaded can be delisted.
        /// </summary>
        public bool CanBeDelisted => !m_isInstalled && !IqItem.IsPreLoaded;

        /// <summary>
        /// Data fields never support favorites, and other types only when the item reports a
        /// favorite value.
        /// </summary>
        public bool SupportsFavorites => IqItem.IsFavorite.HasValue && IqItem.Type != AppType.DataField;

        public bool IsFavorite => IqItem.IsFavorite ?? false;

        public bool CanBeRemoved
        {
            get => m_canBeRemoved;
            set => this.Set(() => CanBeRemoved, ref m_canBeRemoved, value);
        }

        public bool IsInstalled
        {
            get => m_isInstalled;
            // HasSettings and CanBeDelisted both read m_isInstalled, so their change notices are
            // raised even when Set finds no change, keeping bindings current.
            set
            {
                Set(() => IsInstalled, ref m_isInstalled, value);
                RaisePropertyChanged(() => HasSettings);
                RaisePropertyChanged(() => CanBeDelisted);
            }
        }

        public bool IsProcessing
        {
            get => m_isProcessing;
            set => Set(() => IsProcessing, ref m_isProcessing, value);
        }

        public bool IsSuccessShowing
        {
            get => m_isSuccessShowing;
            set => Set(() => IsSuccessShowing, ref m_isSuccessShowing, value);
        }

        public string SuccessStatus
        {
            get => m_successStatus;
            set => Set(() => SuccessStatus, ref m_successStatus, value);
        }

        public bool IsFailedShowing
        {
            get => m_isFailedShowing;
            set => Set(() => IsFailedShowing, ref m_isFailedShowing, value);
        }

        public IProgressAggregator Progress
        {
            get => m_progress;
            set => Set(() => Progress, ref m_progress, value);
        }

        public TaskAdapter LoadingTask { get; }

        public void Dispose()
        {
            m_subService.UnsubscribeAsync<OperationStatusMessage>(OnOperationStatusMessageAsync);
        }

        /// <summary>
        /// Resets the flags, checks the connection, then either enables a preloaded app locally or
        /// installs a store app on the device and confirms it by reading back the installed list.
        /// </summary>
        public async Task InstallItemAsync()
        {
            IsProcessing = true;
            IsFailedShowing = false;
            IsSuccessShowing = false;
            // A fresh aggregator keeps progress from an earlier operation out of this one.
            Progress = new StandardProgressAggregator(m_estimationCalculator, m_device, false);

            // If the device is not ready the user is asked to connect; cancelling ends the run
            // with no failure shown, while confirming continues without checking again.
            if (!await m_device.IsCommunicationReadyAsync(m_deviceService))
            {
                if (!m_navigationService.ShowModal<NotConnectedViewModel>(true, ModalType.Generic))
                {
                    Logger.Info("User Canceled Not Connected Dialog before installing IQ Item " + Title);
                    IsProcessing = false;
                    return;
                }
            }

            // Preloaded apps need no device operation; the item is just converted to its enabled
            // state.
            if (IqItem.IsPreLoaded)
            {
                Logger.Info("Installing preloaded IQ item " + Title);
                var app = (IqPreloadedApp) IqItem.IqApp;
                IqItem = IqItem.ToEnabled(app);
                IsInstalled = true;
                IsProcessing = false;
                SuccessStatus = Resources.Installed;
                IsSuccessShowing = true;
                return;
            }

            Logger.Info("Installing Store IQ item " + Title);
            var request = new InstallIqItemRequest
            {
                Device = m_device.Device, 
                IqItem = IqItem.IqItem
            };
            
            // The token is stored before any await so status messages for this install already
            // pass the handler's filter.
            m_operationToken = m_operationService.StartInstallIqApp(request).Token;
            var wait = m_operationService.WhenCompleteAsync(new OperationsRequest(m_operationToken));
            try
            {
                // WhenAll finishes only when both the install and the delay finish, so the
                // processing state lasts at least the minimum time; a faulted install still
                // surfaces through the await.
                var minimumWait = Task.Delay(UiConstants.MiniumExecutionTimeShort);
                await Task.WhenAll(wait, minimumWait);
                // A null result means the app is not among the device's installed store apps,
                // which is reported as an unsupported app type.
                var item = await GetIqStoreAppAsync();
                if (item == null)
                {
                    throw new Exception($"Device does not supports apps of type: {IqItem.IqItem.Type}");
                }

                IqItem = IqItem.ToInstalled(item);
                SuccessStatus = Resources.Installed;
                IsInstalled = true;
                IsSuccessShowing = true;
            }
            catch (Exception e)
            {
                Logger.Error(e, "Failed to install IQ Item");
                IsFailedShowing = true;
                // The failure flag is set for the view, and the exception still goes to the
                // caller.
                throw;
            }
            finally
            {
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Removes the app file and, for store apps with settings, the settings file, waiting for
        /// every deletion and the minimum delay before marking the item uninstalled.
        /// </summary>
        public async Task DeleteItemAsync()
        {
            IsProcessing = true;
            IsFailedShowing = false;
            IsSuccessShowing = false;
            Progress = new StandardProgressAggregator(m_estimationCalculator, m_device, false);

            if (!await m_device.IsCommunicationReadyAsync(m_deviceService))
            {
                if (!m_navigationService.ShowModal<NotConnectedViewModel>(true, ModalType.Generic))
                {
                    Logger.Info("User Canceled Not Connected Dialog before deleting IQ Item " + Title);
                    IsProcessing = false;
                    return;
                }
            }

            // An item with a null or empty FileName is handled as a preloaded app and only
            // converted to its disabled state, without touching the device.
            if ((IqItem.FileName?.Length ?? 0) == 0)
            {
                Logger.Info("Disabling Preloaded IQ item " + Title);
                var app = (IqPreloadedApp) IqItem.IqApp;
                IqItem = IqItem.ToDisabled(app);
                IsInstalled = false;
                IsProcessing = false;
                SuccessStatus = Resources.Removed;
                IsSuccessShowing = true;
                return;
            }

            string file = IqItem.FileName;
            string path;
            // The item type is mapped to a device data type name. The first format listed for it
            // supplies the extension and folder, e.g. file "app.xyz" with extension "abc" and
            // folder "/Apps" becomes "app.abc" under "/Apps".
            string dataType = IqItem.Type.GetDataTypeName();
            if (m_device.Device.DataTypes.Contains(dataType))
            {
                DeviceDataType dataFormat = m_device.Device.DataTypes[dataType].First();
                file = Path.ChangeExtension(file, dataFormat.FileExtension);
                path = PathUtil.SafeCombine(dataFormat.FilePath, file);
            }
            else
            {
                // If the device lists no such data type, the item is shown as removed with no
                // device operation, and IqItem is left unconverted.
                IsInstalled = false;
                IsProcessing = false;
                SuccessStatus = Resources.Removed;
                IsSuccessShowing = true;
                return;
            }

            Logger.Info("Removing Store IQ item " + Title + " @ " + path);
            var request = new DeleteFileRequest
            {
                Device = m_device.Device,
                FilePath = path
            };
            var waitTasks = new List<Task>();
            m_operationToken = m_operationService.StartDeleteFileAsync(request).Token;
            waitTasks.Add(m_operationService.WhenCompleteAsync(new OperationsRequest(m_operationToken)));
            // The settings deletion runs alongside the app deletion; a blank settings path skips
            // it.
            if (IqItem.HasSettings && IqItem.IqApp is IqStoreApp storeApp)
            {
                var settingsRequest = new DeleteFileRequest
                {
                    Device = m_device.Device,
                    FilePath = storeApp.GetSettingsFilePath(m_device.Device)
                };

                if (!string.IsNullOrWhiteSpace(settingsRequest.FilePath))
                {
                    Logger.Info("Removing Store IQ item " + Title + " Settings @ " + settingsRequest.FilePath);
                    // This overwrites the token, so progress then follows the settings deletion
                    // rather than the app deletion.
                    m_operationToken = m_operationService.StartDeleteFileAsync(settingsRequest).Token;
                    waitTasks.Add(m_operationService.WhenCompleteAsync(new OperationsRequest(m_operationToken)));
                }
            }

            try
            {
                // The minimum delay joins the same wait list, so success is shown only after all
                // deletions and the delay complete.
                waitTasks.Add(Task.Delay(UiConstants.MiniumExecutionTimeShort)); 
                await Task.WhenAll(waitTasks);
                IqItem = IqItem.ToUninstalled();
                IsInstalled = false;
                SuccessStatus = Resources.Removed;
                IsSuccessShowing = true;
            }
            catch (Exception e)
            {
                Logger.Error(e, "Filed to delete IQ Item");
                IsFailedShowing = true;
                throw;
            }
            finally
            {
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Asks the app services to remove this AppId from the installed-apps list; no device
        /// operation runs, so Progress is cleared.
        /// </summary>
        public async Task RemoveFromListAsync()
        {
            IsProcessing = true;
            IsFailedShowing = false;
            IsSuccessShowing = false;
            Progress = null;

            try
            {
                var result = await _appServices.RemoveInstalledAppsAsync(new[] {IqItem.AppId});

                // Only the first result is read, since exactly one id was sent.
                var appId = result[0].AppId;
                switch (result[0].Status)
                {
                    // Status 200 and 404 both count as success, with 404 only logged. 400, 500 and
                    // any other code throw, which sets the failure flag and rethrows.
                    case 200:
                        Logger.Info($"App {appId} successfully removed");
                        break;
                    case 400:
                        throw new HttpRequestException($"Illegal argument for app {appId}");
                    case 404:
                        Logger.Info($"App {appId} not found");
                        break;
                    case 500:
                        throw new HttpRequestException($"Server error deleting app {appId}");
                    default:
                        throw new HttpRequestException($"Unexpected response for app {appId}");
                }
            }
            catch (Exception)
            {
                IsFailedShowing = true;
                throw;
            }
            finally
            {
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Picks the SetIsFavorite overload by the preloaded flag and replaces IqItem with its
        /// result.
        /// </summary>
        public void SetIsFavorite(bool isFavorite)
        {
            if (IqItem.IsPreLoaded)
            {
                var app = (IqPreloadedApp) IqItem.IqApp;
                IqItem = IqItem.SetIsFavorite(app, isFavorite);
            }
            else
            {
                var app = (IqStoreApp) IqItem.IqApp;
                IqItem = IqItem.SetIsFavorite(app, isFavorite);
            }
        }

        private async Task LoadAsync()
        {
            // ConfigureAwait(true) resumes on the captured context before raising the change
            // notice; the private Image setter raises none itself.
            Image = await m_imageManager.GetImage(IqItem.ImageUri).ConfigureAwait(true);
            RaisePropertyChanged(nameof(Image));
        }

        /// <summary>
        /// Starts a read of the device's installed items and returns the store app whose AppId
        /// matches, or null when none does.
        /// </summary>
        private async Task<IqStoreApp> GetIqStoreAppAsync()
        {
            var request = new GetInstalledIqItemsRequest {Device = m_device.Device};
            var token = m_operationService.StartGetInstalledIqItems(request).Token;
            return (await m_operationService.GetInstalledIqItemsResultAsync(new OperationRequest { Token = token })
                .ConfigureAwait(true)).StoreApps.FirstOrDefault(x => x.AppId == IqItem.AppId);
        }

        /// <summary>
        /// Ignores messages for other operations. Progress update failures are logged as warnings
        /// and swallowed, so a bad update does not fault the subscription callback.
        /// </summary>
        private async Task OnOperationStatusMessageAsync(OperationStatusMessage message)
        {
            IOperationStatus status = message.OperationStatus;
            if (status.Token != m_operationToken)
                return;
            try
            {
                await m_progress.UpdateProgressAsync(status).ConfigureAwait(true);
            }
            catch (Exception e)
            {
                Logger.Warn(e, "Failed to update progress.");
            }
        }
    }
}
