/*
 * Backs a view that lets the user copy a backup taken from another known device onto the current
 * device. When it is constructed, the view model subscribes to application settings changes and
 * starts loading candidate devices. Devices whose backups can be applied go into
 * TransferDeviceList, and the first one is selected. Each selection of a source device rebuilds
 * TransferBackupList from that device's backup folders, and so does a change of the BackupPath
 * setting. The transfer command starts an operation, shows a progress modal over it and reports
 * the outcome as a device notification, and Dispose drops the settings subscription.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Markup;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.Repositories;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.FileTransfer;
using GalaSoft.MvvmLight;
using NLog;
using Networking.Omt.Dto.UnitService;
using Resources = Dorleren.Omt.Express.Properties.Resources;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities {
    /// <summary>
    /// Interaction logic for TransferFavoritesView.xaml
    /// </summary>
    public partial class TransferFavoritesView : UserControl {
        public TransferFavoritesView() {
            InitializeComponent();
        }
    }

    public class TransferFavoritesViewModel : ViewModelBase, IDisposable {
        private readonly INavigationService m_navigationService;
        private readonly IClientDevice m_device;
        private readonly IDeviceRepository m_deviceRepository;
        private readonly IOperationService m_operationService;
        private readonly INotificationManager m_notificationManager;
        private readonly OperationProgressViewModel.Factory m_progressDialogFactory;
        private readonly IDeviceService m_deviceService;

        /// <summary>
        /// Only LoadTransferTabAsync sets this, once at least one candidate device is found; it is
        /// read through CanTransfer, which also requires IsBackupSupported.
        /// </summary>
        private bool m_canTransfer;
        private IClientDevice m_selectedTransferDevice;
        private DirectoryInfo m_selectedTransferBackup;

        /// <summary>
        /// False for devices whose capabilities lack data backup and for those where
        /// IsAndriodNuvifone returns true; when false, CanTransfer reads false whatever
        /// m_canTransfer holds.
        /// </summary>
        public Boolean IsBackupSupported => Device.Capabilities.SupportsDataBackup && !Device.IsAndriodNuvifone();

        public Boolean CanTransfer {
            get => IsBackupSupported && m_canTransfer;
            set => Set(() => CanTransfer, ref m_canTransfer, value);
        }

        public IClientDevice Device => m_device;

        public ObservableCollection<IClientDevice> TransferDeviceList { get; }

        public ObservableCollection<DirectoryInfo> TransferBackupList { get; }

        public IClientDevice SelectedTransferDevice {
            get => m_selectedTransferDevice;
            set {
                Set(() => SelectedTransferDevice, ref m_selectedTransferDevice, value);
                // Runs on every assignment, even when Set sees an unchanged value, so re-selecting
                // a device reloads its backups and resets the chosen backup.
                UpdateTransferBackups();
            }
        }

        public DirectoryInfo SelectedTransferBackup {
            get => m_selectedTransferBackup;
            set => Set(() => SelectedTransferBackup, ref m_selectedTransferBackup, value);
        }

        private readonly AsyncCommand m_transferCommand;
        public AsyncCommand TransferFavoritesCommand => m_transferCommand;

        public TransferFavoritesViewModel(INavigationService navigationService, IDeviceRepository deviceRepository,
                                          IClientDevice device, IOperationService operationService,
                                          INotificationManager notificationManager,
                                          OperationProgressViewModel.Factory progressDialogFactory,
                                          IDeviceService deviceService) {
            m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            m_deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
            m_device = device ?? throw new ArgumentNullException(nameof(device));
            m_operationService = operationService ?? throw new ArgumentNullException(nameof(operationService));
            m_notificationManager = notificationManager ?? throw new ArgumentNullException(nameof(notificationManager));
            m_progressDialogFactory = progressDialogFactory ?? throw new ArgumentNullException(nameof(progressDialogFactory));
            m_deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));

            m_transferCommand = new AsyncCommand(TransferFavorites);

            m_canTransfer = false;
            // The handler refreshes the backup list when BackupPath changes; the subscription
            // lives on the static settings object until Dispose removes it.
            Properties.Settings.Default.PropertyChanged += OnApplicationSettingsChanged;

            // Both collections must exist before the load starts, because it adds to
            // TransferDeviceList and, through SelectedTransferDevice, fills TransferBackupList.
            TransferDeviceList = new ObservableCollection<IClientDevice>();
            TransferBackupList = new ObservableCollection<DirectoryInfo>();
            // Not awaited, so the constructor returns while devices are still being fetched, and
            // the lists fill once the repository call completes.
            LoadTransferTabAsync();
        }

        public void Dispose() {
            Properties.Settings.Default.PropertyChanged -= OnApplicationSettingsChanged;
        }

        private async Task LoadTransferTabAsync() {
            IEnumerable<IClientDevice> allDevices;
            try {
                var devices = await m_deviceRepository.GetAllDevicesAsync();
                // A null result counts as no devices; a thrown exception is logged and leaves both
                // lists empty and CanTransfer false.
                allDevices = devices ?? new List<IClientDevice>();
            }
            catch (Exception e) {
                Logger.Warn(e, "Couldn't load transfer tab, failed to get devices.");
                return;
            }

            // Names of the current device's backup-capable data types, flattened from its grouped
            // DataTypes; an empty list switches matching to market segments.
            var dataTypeBackupTypes = Device.Device.DataTypes.SelectMany(i => i).Where(i => i.SupportsBackup).Select(i => i.Name).ToList();

            List<IClientDevice> favoriteTransferableDevices;
            // A device never matches itself by UnitId. For example, a Marine device matches
            // another Marine device by equality, and it matches an Aviation device because both
            // segments pass IsMarketSegmentTransferable.
            if (dataTypeBackupTypes.Count == 0) {
                //DT does not have any data types,
                //so take device segment into account for determining which ones can get the backup
                //i.e automotive can get the automotive's backup, fitness can get the fitness's backup
                favoriteTransferableDevices = allDevices.Where(
                    i => i.UnitId != Device.UnitId &&
                         (i.Capabilities.MarketSegment == Device.Capabilities.MarketSegment ||
                         (IsMarketSegmentTransferable(i.Capabilities.MarketSegment) && IsMarketSegmentTransferable(Device.Capabilities.MarketSegment)))).ToList();
            } else {
                //Take the data type into account to determine which ones can get the backup.
                favoriteTransferableDevices = allDevices.Where(i =>
                    i.UnitId != Device.UnitId && dataTypeBackupTypes
                        .Intersect(i.Device.DataTypes.SelectMany(o => o).Where(o => o.SupportsBackup).Select(o => o.Name)).Any()).ToList();
            }

            // With no candidates, CanTransfer stays false and no device or backup is selected.
            if (favoriteTransferableDevices.Count == 0) {
                return;
            }

            foreach (var device in favoriteTransferableDevices) {
                TransferDeviceList.Add(device);
            }

            // Assigning through the property fills TransferBackupList for the first device before
            // transfer is enabled.
            SelectedTransferDevice = TransferDeviceList.FirstOrDefault();
            CanTransfer = true;
        }

        private async Task TransferFavorites(CancellationToken cancellationToken) {
            // The command does nothing unless both a source device and a backup are selected.
            if (SelectedTransferDevice != null && SelectedTransferBackup != null) {
                var isCommunicationReady = await m_device.IsCommunicationReadyAsync(m_deviceService);
                // If the device is not ready, the not-connected modal decides: a false result
                // aborts, and a true result continues with the transfer.
                if (!isCommunicationReady && !m_navigationService.ShowModal<NotConnectedViewModel>(true, ModalType.Generic)) {
                    return;
                }
                var transferRequest = new TransferRequest {
                    Device = m_device.Device,
                    BackupPath = SelectedTransferBackup.FullName
                };
                // This token identifies the started operation for both the completion wait and any
                // later cancel request.
                var token = m_operationService.StartAutomotiveTransfer(transferRequest).Token;

                var task = m_operationService.WhenCompleteAsync(new OperationsRequest(token));
                // The progress dialog watches the completion task; a true result from ShowModal is
                // taken as success.
                var progressModal = m_progressDialogFactory(new[] {task}, Resources.Transferring, Resources.Transfer);
                NotificationBanner notificationBanner;
                if (m_navigationService.ShowModal(progressModal, false, ModalType.Generic)) {
                    notificationBanner = NotificationBanner.CreateDeviceNotification(NotificationType.WorkStatus,
                                                                                     NotificationDisplayType.Success, Resources.TransferComplete, m_device.UnitId);
                }
                else {
                    notificationBanner = NotificationBanner.CreateDeviceNotification(NotificationType.WorkStatus,
                                                                                     NotificationDisplayType.Error, Resources.ErrorTransferringFavorites, m_device.UnitId);
                    // The operation is cancelled only when it is still running, so an operation
                    // that has already finished gets no cancel request.
                    if (!task.IsCompleted) {
                        m_operationService.CancelOperation(new OperationsRequest(token));
                    }
                }
                // A banner is added for both outcomes.
                m_notificationManager.AddNotification(notificationBanner);
            }
        }

        private void UpdateTransferBackups() {
            // Cleared first, so a null selection or a device without backups ends with an empty
            // list and no selected backup.
            SelectedTransferBackup = null;
            TransferBackupList.Clear();
            if (SelectedTransferDevice != null) {
                var allBackups = new List<DirectoryInfo>();
                foreach (var path in BackupUtil.GetAllBackupPaths(SelectedTransferDevice)) {
                    if (Directory.Exists(path)) {
                        var directory = new DirectoryInfo(path);
                        // Only paths that exist are read, and subfolders named exactly "firmware"
                        // are left out, with a case-sensitive comparison.
                        allBackups.AddRange(directory.GetDirectories().Where(x => !x.Name.Equals("firmware")));
                    }
                }
                // Backups from all paths are pooled, sorted by folder name descending and capped
                // at three; folders a, d, b, c yield d, c, b.
                foreach (var entry in allBackups.OrderByDescending(x => x.Name).Take(3)) {
                    TransferBackupList.Add(entry);
                }
                // Picks the highest-named backup, or null when the list is empty, which leaves the
                // transfer command inert.
                SelectedTransferBackup = TransferBackupList.FirstOrDefault();
            }
        }

        private void OnApplicationSettingsChanged(object sender, PropertyChangedEventArgs e) {
            // Changes to any other setting are ignored.
            if (e.PropertyName == nameof(Properties.Settings.BackupPath)) {
                UpdateTransferBackups();
            }
        }

        private Boolean IsMarketSegmentTransferable(MarketSegment marketSegment) {
            // These segments allow transfer across segments when the current device has no
            // backup-capable data types.
            if (marketSegment == MarketSegment.Aviation || marketSegment == MarketSegment.Marine ||
                marketSegment == MarketSegment.VehicleLinks2) {
                return true;
            }
            return false;
        }

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
    }
}
