/*
 * Backs the device utilities tab: it exposes storage usage, Wi-Fi, cellular, update, backup and
 * cache sections, plus commands for removing, resetting and pairing the device. The constructor
 * checks its dependencies and creates the Wi-Fi and optional-update child view models only when
 * the device supports them. It then starts two unawaited loads: one reads drive space and one
 * reads the migration feature flag and backup summary. Each command opens modals through the
 * navigation service. When the device repository reports an updated copy of this device, the
 * stored device is replaced and its storage figures are read again. Dispose undoes the repository
 * and Wi-Fi subscriptions and disposes the Wi-Fi view model.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using DeviceManagement;
using DeviceXmlUtil;
using Dorleren.Omt.Device.IO.DotNet;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Repositories;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Express.UI.Wifi;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.FileTransfer;
using Dorleren.Omt.Service.Shared;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using RestSharp;
using NLog;
using Networking;
using Networking.Connect;
using Networking.Connect.Dto.UserProfileService;
using Networking.OAuth;
using Networking.Omt;
using Networking.Omt.Dto.AppConfig;
using Networking.Omt.Dto.UnitService;
using Dorleren.Omt.Express.Properties;
using UnitUploadData = Networking.Omt.Dto.UnitService.UploadData;
using IDeviceService = DeviceManagement.IDeviceService;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities
{
    public class UtilitiesTabViewModel : ViewModelBase, IManagementTab, IDisposable
    {
        /// <summary>
        /// Matched exactly against the Name of each app config entry in LoadAsync.
        /// </summary>
        private const string DeviceMigrationFeatureFlagName = "DeviceMigration";
        public event Action<IManagementTab> SelectionRequested;
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private static readonly string UtilTabIconPath =
            "pack://application:,,,/Resources/Graphics/Express_Tab_Icon_Gear_Black.png";

        private static readonly string UtilTabHighlightIconPath =
            "pack://application:,,,/Resources/Graphics/Express_Tab_Icon_Gear_Highlight.png";

        private static readonly string UtilTabSelectedIconPath =
            "pack://application:,,,/Resources/Graphics/Express_Tab_Icon_Gear_Normal.png";

        private readonly IDeviceRepository m_deviceRepository;
        private readonly INavigationService m_navigationService;
        private readonly IOperationService m_operationService;
        private readonly ILinkProcess m_linkProcess;
        private readonly ISsoRequests _ssoRequests;
        private readonly IDeviceBackupService _deviceBackupService;
        private readonly IAppConfig _appConfig;
        private readonly ConnectAccount _connectAccount;
        private readonly IDeviceService _deviceService;
        /// <summary>
        /// Not readonly, because OnDeviceRepoDevicesChanged replaces it with the repository's newer
        /// copy of the same unit.
        /// </summary>
        private IClientDevice m_device;

        private long m_internalSpaceCapacity;
        private long m_internalSpaceFree;
        private long m_internalStoragePercentFull;
        private long m_sdCardSpaceCapacity;
        private long m_sdCardSpaceFree;
        private long m_sdCardStoragePercentFull;
        private bool _hasBackups;
        private bool _deviceMigrationVisibility;

        public string Title => Properties.Resources.TabUtilities;

        public string IconPath => UtilTabIconPath;

        public string IconHighlightPath => UtilTabHighlightIconPath;

        public string IconSelectedPath => UtilTabSelectedIconPath;

        public ManageTabs TabType => ManageTabs.Utilities;

        /// <summary>
        /// True only when a Connect account was supplied and the device reports Connect support; it
        /// is raised again after the device is replaced.
        /// </summary>
        public bool IsLinkedToConnect => _connectAccount != null && m_device.Device.Capabilities.SupportsConnect;

        public string SettingsBody
        {
            get
            {
                return !m_device.Capabilities.IsWifiScale
                    ? Properties.Resources.ConnectSettings
                    : Properties.Resources.ConnectScaleSettings;
            }
        }

        public long InternalSpaceCapacity
        {
            get => m_internalSpaceCapacity;
            // The progress bar visibility depends on the capacity, so it is re-raised whenever the
            // capacity changes.
            set
            {
                Set(ref m_internalSpaceCapacity, value);
                RaisePropertyChanged(() => ShouldShowInternalStorageProgressBar);
            }
        }

        public long InternalSpaceFree
        {
            get => m_internalSpaceFree;
            set { Set(ref m_internalSpaceFree, value); }
        }

        public long InternalStoragePercentFull
        {
            get => m_internalStoragePercentFull;
            set { Set(ref m_internalStoragePercentFull, value); }
        }

        /// <summary>
        /// A zero capacity hides the bar, which is how CalculateFreeSpaceAsync hides it for
        /// disconnected or ANT devices.
        /// </summary>
        public bool ShouldShowInternalStorageProgressBar => IsSDCardSupported() && InternalSpaceCapacity > 0;

        public bool ShouldShowInternalStorageFullWarning => !ShouldShowSDCardStorageProgressBar;

        public long SDCardSpaceCapacity
        {
            get => m_sdCardSpaceCapacity;
            set
            {
                Set(ref m_sdCardSpaceCapacity, value);
                RaisePropertyChanged(() => ShouldShowSDCardStorageProgressBar);
            }
        }

        public long SDCardSpaceFree
        {
            get => m_sdCardSpaceFree;
            set { Set(ref m_sdCardSpaceFree, value); }
        }

        public bool ShouldShowSDCardStorageProgressBar => IsSDCardSupported() && SDCardSpaceCapacity > 0;

        public long SDCardStoragePercentFull
        {
            get => m_sdCardStoragePercentFull;
            set { Set(ref m_sdCardStoragePercentFull, value); }
        }

        public bool IsWifiSupported => m_device.IsWifiDevice();

        public string WifiTitle
        {
            get
            {
                // Stays null when ManageWifiVm was never created (no Wi-Fi support) or has no data
                // yet.
                var wifiMaxStoredNetworks = ManageWifiVm?.WifiData?.MaxStoredAccessPoints;
                // A Wi-Fi scale without loaded data and a device that stores one network both get
                // the single-network title; for example, MaxStoredAccessPoints of 5 falls through
                // to the general Wi-Fi title.
                if (ManageWifiVm?.WifiData == null && m_device.Capabilities.IsWifiScale)
                {
                    return Properties.Resources.WifiNetworkWizardTitle;
                }
                else if (wifiMaxStoredNetworks == 1)
                {
                    return Properties.Resources.WifiNetworkWizardTitle;
                }
                else
                {
                    return Properties.Resources.WifiWizardTitle;
                }
            }
        }

        /// <summary>
        /// Read once from ClearUploadCacheVm in the constructor and not updated afterwards.
        /// </summary>
        public bool ClearHistoryPanelVisibility { get; }

        public CellularDataViewModel CellularDataViewModel { get; }
        public SettingsMenu.ConfigureSettingsViewModel ConfigureSettingsViewModel { get; }
        public TransferFavoritesViewModel TransferViewModel { get; }
        public BackupViewModel BackupViewModel { get; }
        public ManageWifiViewModel ManageWifiVm { get; }
        public OptionalUpdatesViewModel OptionalUpdatesVm { get; }
        public AutoAppUpdateViewModel AutoAppUpdateVm { get; }
        public ManualsTabViewModel ManualsTabVm { get; }
        public ClearUploadCacheViewModel ClearUploadCacheVm { get; }
        public RelayCommand DeleteCommand { get; private set; }
        public RelayCommand ClearCacheCommand { get; private set; }
        public IAsyncCommand OpenConnectSettingsCommand { get; }
        public string DeviceName => m_device.FriendlyName;

        public bool HasBackups
        {
            get => _hasBackups;
            private set => Set(ref _hasBackups, value);
        }

        public ICommand ChooseBackupCommand { get; }

        public bool DeviceMigrationVisibility
        {
            get => _deviceMigrationVisibility;
            private set => Set(ref _deviceMigrationVisibility, value);
        }

        public bool IsFactoryResetSupported => m_device.XmlDevice.Extensions.ExpressCapabilities.TryGetValue(ExpressCapability.FactoryReset, out bool supported) && supported;
        public bool IsPairingModeSupported => m_device.XmlDevice.Extensions.ExpressCapabilities.TryGetValue(ExpressCapability.PairingMode, out bool supported) && supported;

        public ICommand FactoryResetCommand { get; }
        public ICommand PairingModeCommand { get; }

        public UtilitiesTabViewModel(INavigationService navigationService, IDeviceRepository deviceRepository,
            IClientDevice device, Lazy<ManageWifiViewModel> manageWifiVm, IDeviceBackupService deviceBackupService,
            IAppConfig appConfig, Func<CellularDataViewModel> cellularDataVMFactory,
            SettingsMenu.ConfigureSettingsViewModel configureSettingsViewModel,
            ILinkProcess linkProcess, TransferFavoritesViewModel transferViewModel,
            BackupViewModel backupViewModel, Lazy<OptionalUpdatesViewModel> optionalUpdatesViewModel,
            AutoAppUpdateViewModel appUpdateVm, IDeviceService deviceService, ManualsTabViewModel manualsTabVm,
            IOperationService operationService, ClearUploadCacheViewModel clearUploadCacheVm, ISsoRequests ssoRequests,
            Optional<ConnectAccount> connectAccount)
        {
            // These three are checked up front because they are only dereferenced conditionally
            // later, so a null would otherwise go unnoticed on unsupported devices.
            if (manageWifiVm == null) throw new ArgumentNullException(nameof(manageWifiVm));
            if (optionalUpdatesViewModel == null) throw new ArgumentNullException(nameof(optionalUpdatesViewModel));
            if (cellularDataVMFactory == null) throw new ArgumentNullException(nameof(cellularDataVMFactory));

            m_deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
            m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            // m_device must be assigned before IsWifiSupported is read below, because that
            // property reads it.
            m_device = device ?? throw new ArgumentNullException(nameof(device));
            m_linkProcess = linkProcess ?? throw new ArgumentNullException(nameof(linkProcess));
            m_operationService = operationService ?? throw new ArgumentNullException(nameof(operationService));
            _ssoRequests = ssoRequests;
            _deviceBackupService = deviceBackupService;
            _appConfig = appConfig;
            // A null account is treated throughout as not signed in to Connect, which disables
            // backup checks and the Connect settings link.
            _connectAccount = connectAccount.Value;
            _deviceService = deviceService;
            // Left null for devices without cellular data, so bindings must tolerate a missing
            // section.
            CellularDataViewModel = device.SupportsCellularData ? cellularDataVMFactory() : null;
            ConfigureSettingsViewModel = configureSettingsViewModel ??
                                         throw new ArgumentNullException(nameof(configureSettingsViewModel));
            TransferViewModel = transferViewModel ?? throw new ArgumentNullException(nameof(transferViewModel));
            BackupViewModel = backupViewModel ?? throw new ArgumentNullException(nameof(backupViewModel));
            AutoAppUpdateVm = appUpdateVm ?? throw new ArgumentNullException(nameof(appUpdateVm));
            ManualsTabVm = manualsTabVm ?? throw new ArgumentNullException(nameof(manualsTabVm));
            ClearUploadCacheVm = clearUploadCacheVm ?? throw new ArgumentNullException((nameof(clearUploadCacheVm)));
            ClearHistoryPanelVisibility = ClearUploadCacheVm.HasSyncDirectory;
            if (IsWifiSupported)
            {
                // The Lazy value is only forced here, so devices without Wi-Fi never construct
                // ManageWifiViewModel and ManageWifiVm stays null.
                ManageWifiVm = manageWifiVm.Value; // Only load ManageWifiViewModel when we need it.
                // Lets WifiTitle update when the Wi-Fi data loads; Dispose removes this handler.
                ManageWifiVm.PropertyChanged += OnWifiPropertyChanged;
            }

            // OptionalUpdatesVm stays null unless the device supports optional updates.
            if (device.Capabilities.SupportsOptionalUpdates)
            {
                OptionalUpdatesVm = optionalUpdatesViewModel.Value;
            }

            DeleteCommand = new RelayCommand(DeleteDevice);
            OpenConnectSettingsCommand = new AsyncCommand(OpenConnectSettingsAsync);
            ClearCacheCommand = new RelayCommand(ClearCache);
            ChooseBackupCommand = new RelayCommand(ChooseBackup);
            FactoryResetCommand = new AsyncCommand(FactoryResetAsync);
            PairingModeCommand = new AsyncCommand(EnablePairingModeAsync);

            // Keeps m_device current when the repository publishes changes; Dispose unsubscribes
            // so the repository stops calling into this instance.
            m_deviceRepository.DevicesChanged += OnDeviceRepoDevicesChanged;

            // Both loads start without being awaited, so the constructor returns before storage
            // figures, the migration flag or the backup state are known.
            CalculateFreeSpaceAsync();
            LoadAsync();
        }

        /// <summary>
        /// Undoes the constructor's subscriptions and disposes the Wi-Fi view model, which was
        /// created only for this tab.
        /// </summary>
        public void Dispose()
        {
            m_deviceRepository.DevicesChanged -= OnDeviceRepoDevicesChanged;
            // Without Wi-Fi support there is no child view model to unhook or dispose.
            if (ManageWifiVm == null)
            {
                return;
            }

            ManageWifiVm.PropertyChanged -= OnWifiPropertyChanged;
            ManageWifiVm.Dispose();
        }

        public bool OnNavigateAway(NavigationArgs args)
        {
            // Only the settings view model is consulted, and its answer is returned unchanged.
            return ConfigureSettingsViewModel.OnNavigateAway(args);
        }

        public void OnSelected()
        {
        }

        /// <summary>
        /// Reads the device migration feature flag and, when it is on, asks whether Connect backups
        /// exist for the current account.
        /// </summary>
        private async Task LoadAsync()
        {
            var appConfig = await _appConfig.GetAppConfigAsync();
            var deviceMigrationAppRule = appConfig.FirstOrDefault(x => x.Name == DeviceMigrationFeatureFlagName);
            // The comparison is case-sensitive, so only the exact string "true" shows migration; a
            // missing entry gives null and hides it.
            DeviceMigrationVisibility = deviceMigrationAppRule?.Value == "true";

            // Backups are only looked up when migration is visible, so HasBackups stays false
            // otherwise.
            if (!DeviceMigrationVisibility)
            {
                return;
            }

            try
            {
                if (_connectAccount != null)
                {
                    HasBackups = await _deviceBackupService.GetBackupSummaryAsync();
                }
            }
            catch (Exception e)
            {
                Logger.Warn(e, "Failed to check for backup summary");
            }
        }

        private void OnWifiPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // WifiTitle reads WifiData, so only changes to that property need to re-raise the
            // title.
            if (e.PropertyName == nameof(ManageWifiViewModel.WifiData))
            {
                RaisePropertyChanged(() => WifiTitle);
            }
        }

        /// <summary>
        /// Fills the storage properties from the device's drive info; it runs at construction and
        /// again when the repository supplies an updated device.
        /// </summary>
        private async void CalculateFreeSpaceAsync()
        {
            // Disconnected and ANT devices get no drive query; zero capacities turn both progress
            // bars off.
            if (!m_device.IsConnected() || m_device.IsAnt())
            {
                InternalSpaceFree = 0;
                InternalSpaceCapacity = 0; // Hide the progress bars.
                SDCardSpaceFree = 0;
                SDCardSpaceCapacity = 0; // Hide the progress bars.
                return;
            }

            var driveInfoRequest = new DriveInfoRequest {Device = m_device.Device};

            try
            {
                // The drive info operation runs in two steps: the start call returns a token, and
                // the result is fetched with that token.
                var startOfResponse = m_operationService.StartGetDriveInfo(driveInfoRequest);

                var operationRequest = new OperationRequest {Token = startOfResponse.Token};

                var driverInfoResponse = await m_operationService.GetDriveInfoResultAsync(operationRequest);

                // Capacity is set before free space so the percentage below is computed from both
                // new values.
                InternalSpaceCapacity = driverInfoResponse.InternalCapacity;
                InternalSpaceFree = driverInfoResponse.InternalFreeSpace;
                InternalStoragePercentFull = CalculateStoragePercent(InternalSpaceCapacity, InternalSpaceFree);

                SDCardSpaceCapacity = driverInfoResponse.SdCapacity;
                SDCardSpaceFree = driverInfoResponse.SdFreeSpace;
                SDCardStoragePercentFull = CalculateStoragePercent(SDCardSpaceCapacity, SDCardSpaceFree);
            }
            catch (Exception ex)
            {
                // On failure the figures keep their previous values and the error is only logged.
                Logger.Warn(ex, "Failed to get drive info for space bar.");
            }
        }

        /// <summary>
        /// Returns the used share of storage as a whole percentage, e.g. capacity 1000 and free 250
        /// give 100 * 750 / 1000 = 75.
        /// </summary>
        private long CalculateStoragePercent(long StorageSpaceCapacity, long StorageSpaceFree)
        {
            // Free space above capacity would give a negative used amount, so it is reported as
            // full instead.
            if (StorageSpaceCapacity < StorageSpaceFree)
            {
                // Consider a 100% full if the sensor reported a negative value, from a bad cached value.
                return 100;
            }

            // A zero or negative capacity returns 0, which also avoids dividing by zero.
            if (StorageSpaceCapacity > 0)
            {
                //     (Total - Free) / Total
                return (int) Math.Round(
                    (double) (100 * (StorageSpaceCapacity - StorageSpaceFree) / StorageSpaceCapacity));
            }

            return 0;
        }

        private void DeleteDevice()
        {
            // Only a true result from the removal modal navigates back to the root view.
            if (m_navigationService.ShowModal<RemoveDeviceViewModel>())
            {
                m_navigationService.GoBackToRoot();
            }
        }

        private void ClearCache()
        {
            // A true result from the cache modal returns the user to the dashboard; otherwise the
            // tab stays open.
            if (m_navigationService.ShowModal<ClearUploadCacheViewModel>())
            {
                m_navigationService.GoBackToDashboard();
            }
        }

        /// <summary>
        /// Opens this unit's Connect device page in the browser through an auto-login URL; without
        /// a Connect account it does nothing.
        /// </summary>
        private async Task OpenConnectSettingsAsync(CancellationToken cancelToken)
        {
            if (_connectAccount == null)
            {
                return;
            }

            // The path is resolved against the Connect base URL by RestClient.BuildUri and then
            // exchanged for a URL that signs the user in.
            var uploadBackupRelativePath = $"app/device/{m_device.UnitId}";
            var request = new RestRequest(uploadBackupRelativePath, Method.Get);
            var url = new RestClient(Overrides.ConnectBaseUrl).BuildUri(request);

            url = await _ssoRequests.GetAutoLoginForGcWebUrlAsync(url.AbsoluteUri);
            m_linkProcess.TryStart(url.AbsoluteUri);
        }

        private void OnDeviceRepoDevicesChanged(object sender, DevicesChangedEventArgs e)
        {
            // Only changes to this device's UnitId matter; other devices in the event are ignored.
            var updatedDevice = e.Find(m_device.UnitId);
            if (updatedDevice != null)
            {
                m_device = updatedDevice;
                // The new device copy may have a different connection state or storage, so space
                // is recalculated and Connect linkage re-raised.
                CalculateFreeSpaceAsync();
                RaisePropertyChanged(() => IsLinkedToConnect);
            }
        }

        private bool IsSDCardSupported()
        {
            // SD figures only count when the device claims SD support and reports an actual
            // expansion type; None and NotSupported both disable the SD and internal bars.
            return m_device != null && m_device.Capabilities.SupportsSdCard &&
                   m_device.Device.ExpansionType != ExpansionType.None &&
                   m_device.Device.ExpansionType != ExpansionType.NotSupported;
        }

        private void ChooseBackup()
        {
            // The modal's result is not used here; the backup view model handles the choice.
            m_navigationService.ShowModal<DeviceBackupViewModel>();
        }

        /// <summary>
        /// Asks for confirmation, runs the factory reset under a wait modal, then reports success
        /// or failure from the reset task's boolean result.
        /// </summary>
        private async Task FactoryResetAsync(CancellationToken token)
        {
            var resultMessage = MessageViewModel.CreateMultiOptionMessage(
                Properties.Resources.FactoryReset, Properties.Resources.FactoryResetPedalConfirm,
                Properties.Resources.Reset, Properties.Resources.Cancel);
            var wantsToDisplayFactoryReset = m_navigationService.ShowModal(resultMessage, true);
            
            if (!wantsToDisplayFactoryReset)
            {
                return;
            }

            // The device is looked up again by UnitId; if none is found the command ends without
            // any further message.
            var device = DeviceManagementInterop.GetDevice(m_device.UnitId);
            if (device != null)
            {
                var waitVm = new SpinWaitViewModel{TitleText = Properties.Resources.FactoryResettingDevice, BodyText = Properties.Resources.WaitAMoment};
                var enterPairingModeTask = _deviceService.FactoryResetAsync(device);

                // The continuation is attached before the wait modal is shown, so the modal is
                // closed when the reset task ends, whatever its outcome.
                _ = enterPairingModeTask.ContinueWith(_ => { waitVm.Close(); },
                    CancellationToken.None);

                m_navigationService.ShowModal(waitVm, false);

                // A true result gives the in-progress message; false gives the retry message.
                if (await enterPairingModeTask)
                {
                    resultMessage = MessageViewModel.CreateSingleOptionMessage(Properties.Resources.Success, Properties.Resources.FactoryResetPedalInProgress,
                        Properties.Resources.OkButton);
                }
                else
                {
                    resultMessage = MessageViewModel.CreateSingleOptionMessage(Properties.Resources.Failed,
                        Properties.Resources.FactoryResetFailedRetry, Properties.Resources.OkButton);
                }

                m_navigationService.ShowModal(resultMessage, true);
            }
        }

        /// <summary>
        /// Asks for confirmation, then shows a wait modal while pairing mode is requested.
        /// </summary>
        private async Task EnablePairingModeAsync(CancellationToken token)
        {
            var resultMessage = MessageViewModel.CreateMultiOptionMessage(
                Properties.Resources.EnablePairingMode, Properties.Resources.PairingModePedalConfirm,
                Properties.Resources.Yes, Properties.Resources.Cancel);
            var wantsToEnablePairingMode = m_navigationService.ShowModal(resultMessage, true);

            if (!wantsToEnablePairingMode)
            {
                return;
            }

            var device = DeviceManagementInterop.GetDevice(m_device.UnitId);
            if (device != null)
            {
                var waitVm = new SpinWaitViewModel
                {
                    TitleText = Properties.Resources.EnablingPairingMode,
                    BodyText = Properties.Resources.WaitAMoment,
                };
                // The continuation closes the wait modal once the pairing request completes,
                // whether it faults or not.
                _ = _deviceService.EnterPairingMode(device).ContinueWith(_ => { waitVm.Close(); },
                    CancellationToken.None);

                m_navigationService.ShowModal(waitVm, false);
                
                // This message is built once the wait modal call returns, without reading the
                // pairing task's result.
                resultMessage = MessageViewModel.CreateSingleOptionMessage(
                    Properties.Resources.EnablePairingMode, Properties.Resources.PairingModePedalSuccess,
                    Properties.Resources.OkButton);
                m_navigationService.ShowModal(resultMessage, true);
            }
        }
    }
}
