/*
 * Lets the user pick a connected device, build a log report for it with a CreateLogReportOperation
 * and upload the resulting zip with a product key through IApplicationService. SendLogsView is
 * only the XAML code-behind, and SendLogsViewModel holds all the state. The device list is filled
 * once by LoadAsync, which the constructor starts. Connect and disconnect messages then keep it
 * current, and every change to Devices takes _devicesLock, the lock registered with WPF for that
 * collection. When a report is too large or the upload fails, the zip is moved to the desktop and
 * a modal tells the user its name.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

using Operations;
using Operations.Diagnostics;

using DeviceManagement;
using DeviceManagement.Messages;

using Dorleren.Omt.Express.UI;

using Networking;
using Networking.Omt;

using NLog;

using Dorleren.Omt.Express.UI.Navigation;

using DeviceXmlUtil;

namespace Dorleren.Omt.Express.UI.Help
{

    /// <summary>
    /// Interaction logic for SendLogsView.xaml
    /// </summary>
    public partial class SendLogsView : UserControl
    {
        public SendLogsView()
        {
            InitializeComponent();
        }
    }

    public class SendLogsViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Point to CLOUD URL.
        /// </summary>
        const string TermsOfUseUrl = "https://www.vendor.example/legal/terms-of-use";
        static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 29 × 1024 × 1024 = 30408704 bytes. A larger report is moved to the desktop instead of
        /// being uploaded, and the limit also keeps the int cast of the file length in SendLogs in
        /// range.
        /// </summary>
        static readonly long s_maxUploadSize = 30408704;  // The maximum content length for an uploaded file is 29 MB.
        
        readonly IDeviceService _deviceService;
        readonly global::Services.ISubscriptionService _subscriptionService;
        readonly Dorleren.Omt.Express.UI.Util.ILinkProcess _linkProcess;
        readonly Dorleren.Omt.Express.UI.Navigation.INavigationService _navigationService;
        readonly IApplicationService _applicationService;
        readonly CreateLogReportOperation.Factory _logReportOpFactory;
        /// <summary>
        /// Starts empty so the blank-key check in SendLogs fails until the user enters a key.
        /// </summary>
        string m_productKey = string.Empty;
        bool m_isSendLogsSuccessShowing;
        bool m_isSendLogsFailedShowing;
        string m_statusMessage;
        IDevice _selectedDevice;
        private bool agreedToTerms;

        /// <summary>
        /// Pairs a device with the XML description read from it; OnDeviceDisconnected finds entries
        /// by Key alone.
        /// </summary>
        public record SendLogsDevice(IDevice Key, XmlDevice Value);
        public ObservableCollection<SendLogsDevice> Devices { get; } = new ObservableCollection<SendLogsDevice>();
        readonly object _devicesLock = new object();

        public SendLogsViewModel(
            global::Services.ISubscriptionService subscriptionService,
            IDeviceService deviceService,
            Util.ILinkProcess linkProcess,
            INavigationService navigationService,
            IApplicationService applicationService,
            CreateLogReportOperation.Factory logReportOpFactory)
        {
            _subscriptionService = subscriptionService;
            _deviceService = deviceService;
            _linkProcess = linkProcess;
            _navigationService = navigationService;
            _applicationService = applicationService;
            _logReportOpFactory = logReportOpFactory;
            SendCommand = new UI.Adapters.AsyncCommand(SendLogs);
            ShowTermsOfUseCommand = new RelayCommand(ShowTermsOfUse);

            _subscriptionService.Subscribe<DeviceConnectedMessage>(OnDeviceConnectedAsync);
            _subscriptionService.Subscribe<DeviceDisconnectedMessage>(OnDeviceDisconnected);

            // Allow the collection to be modified from non-dispatcher threads.
            //
            BindingOperations.EnableCollectionSynchronization(Devices, _devicesLock);
            // The load is started without being awaited, so Devices fills in after construction
            // and can interleave with connect and disconnect messages.
            _ = LoadAsync();
        }

        public string ProductKey
        {
            get => m_productKey;
            set
            {
                // Stores the key normalized, so " ab12 " becomes "AB12". The change is announced
                // on every set, even when the value is unchanged.
                m_productKey = value.Trim().ToUpper();
                RaisePropertyChanged(() => ProductKey);
            }
        }
        public bool IsSendLogsSuccessShowing
        {
            get => m_isSendLogsSuccessShowing;
            set { Set(() => IsSendLogsSuccessShowing, ref m_isSendLogsSuccessShowing, value); }
        }
        public bool IsSendLogsFailedShowing
        {
            get => m_isSendLogsFailedShowing;
            set { Set(() => IsSendLogsFailedShowing, ref m_isSendLogsFailedShowing, value); }
        }

        public string StatusMessage
        {
            get => m_statusMessage;
            set { Set(() => StatusMessage, ref m_statusMessage, value); }
        }

        public UI.Adapters.IAsyncCommand SendCommand { get; private set; }
        public IDevice SelectedDevice
        {
            get => _selectedDevice;
            set
            {
                Set(ref _selectedDevice, value);
            }
        }

        /// <summary>
        /// Withdrawing agreement also clears the selected device. This property raises no change
        /// notification of its own; only SelectedDevice does.
        /// </summary>
        public bool AgreedToTerms { get => agreedToTerms; set
            {
                agreedToTerms = value;
                if (!value)
                    {
                    this.SelectedDevice = null;
                    }
            } }
        public ICommand ShowTermsOfUseCommand { get; }

        /// <summary>
        /// Removes the two handlers added in the constructor; until this runs, the view model keeps
        /// receiving device messages.
        /// </summary>
        public void Dispose()
        {
            _subscriptionService.Unsubscribe<DeviceConnectedMessage>(OnDeviceConnectedAsync);
            _subscriptionService.Unsubscribe<DeviceDisconnectedMessage>(OnDeviceDisconnected);
        }

        async Task LoadAsync()
        {
            // Devices are queried one after another; a null result or an exception skips only that
            // device, and the rest are still added.
            var devices = await _deviceService.GetDevicesAsync();

            // Maintain version checks, don't send devices with no capabilities.
            //
            foreach (var device in devices.Where(i => i.DeviceType is DeviceType.UMS or DeviceType.MTP or DeviceType.AntFS))
            {
                try
                {
                    var msg = await _deviceService.GetXmlDeviceAsync(device);
                    if (msg == null)
                    {
                        Logger.Warn($"Can't collect data from {device}");
                        continue;
                    }

                    lock (_devicesLock)
                    {
                        Devices.Add(new SendLogsDevice(device, msg));
                    }
                }
                catch (Exception e)
                {
                    Logger.Warn(e, $"Can't collect data from {device}");
                }
            }
        }

        // Execute the ErrorReport operation first.
        // If successful, upload that log file along with the ProductKey to the server.
        //
        async Task SendLogs(CancellationToken token)
        {
            // Clears the result of any earlier attempt so that only the outcome of this run is
            // shown.
            IsSendLogsSuccessShowing = false;
            IsSendLogsFailedShowing = false;
            StatusMessage = String.Empty;

            if (String.IsNullOrWhiteSpace(ProductKey))
            {
                StatusMessage = Properties.Resources.InvalidCode;
                IsSendLogsFailedShowing = true;
                return;
            }

            // Used in case of failure to save the file to the desktop.
            //
            var desktopFile = $"{ProductKey}_{DateTime.UtcNow.Ticks % 10000000}.zip";
            // The file name is the key plus Ticks % 10000000, the count of 100-nanosecond ticks
            // within the current second. For example, key AB12 at a tick count ending in 0012345
            // gives AB12_12345.zip.
            var desktopPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), desktopFile);
            FileInfo fileInfo;
            try
            {
                // SelectedDevice is passed as is and may be null, for example after a disconnect
                // or after agreement was withdrawn. op.Result is taken as the path of the report
                // file.
                var op = _logReportOpFactory.Invoke(SelectedDevice);
                await op.RunAsync();
                fileInfo = new FileInfo(op.Result);
                // In the oversize case neither status flag is set, and the return skips the
                // upload. The modal names only the file, not the full desktop path.
                if (fileInfo.Length > s_maxUploadSize)
                {
                    fileInfo.MoveTo(desktopPath);
                    _navigationService.ShowModal(
                        MessageViewModel.CreateSingleOptionMessage(
                            Properties.Resources.ReportFailedToSendTitle,
                            String.Format(Properties.Resources.ReportFailedToSendBody, desktopFile),
                            Properties.Resources.OkButton),
                        true,
                        ModalType.HelpWindowDialog
                    );
                    return;
                }
            }
            catch (Exception ex)
            {
                // A failure while building the report, reading its length or moving it all end
                // here with the generic failure message.
                Logger.Warn(ex, $"{nameof(CreateLogReportOperation)} failed.");
                StatusMessage = Properties.Resources.Failed;
                IsSendLogsFailedShowing = true;
                return;
            }

            try
            {
                // These using declarations end with the try block, so the file is already closed
                // when the catch below moves it.
                using var fileStream = fileInfo.OpenRead();
                // The cast to int cannot overflow, because the length was checked against
                // s_maxUploadSize above.
                using var memStream = new MemoryStream((int)fileInfo.Length);
                await fileStream.CopyToAsync(memStream);
                await _applicationService.SendErrorReport(ProductKey, memStream.ToArray(), "");

                IsSendLogsSuccessShowing = true;
            }
            catch (RestRequestException ex) when (ex.StatusCode == System.Net.HttpStatusCode.NotFound)
            {
                Logger.Warn(ex, $"{nameof(IApplicationService.SendErrorReport)} failed.");
                StatusMessage = Properties.Resources.InvalidCode;
                IsSendLogsFailedShowing = true;
            }
            catch (Exception e)
            {
                // Failed to reach the server.
                //
                Logger.Warn(e, $"{nameof(IApplicationService.SendErrorReport)} failed.");
                StatusMessage = Properties.Resources.Failed;
                IsSendLogsFailedShowing = true;

                // Present the user with a local filename.
                //
                fileInfo.MoveTo(desktopPath);
                // Unlike the oversize case, this message is formatted with the full desktop path.
                _navigationService.ShowModal(
                    MessageViewModel.CreateSingleOptionMessage(
                        Properties.Resources.ReportFailedToSendTitle,
                        String.Format(Properties.Resources.ReportFailedToSendBody, desktopPath),
                        Properties.Resources.OkButton),
                    true,
                    ModalType.HelpWindowDialog
                );
            }
        }

        void ShowTermsOfUse()
        {
            _linkProcess.TryStart(TermsOfUseUrl, null);
        }

        private async Task OnDeviceConnectedAsync(DeviceConnectedMessage msg)
        {
            try
            {
                // Unlike LoadAsync, no device-type filter is applied here, so any connected device
                // whose XML data can be read is listed.
                var deviceData = await _deviceService.GetXmlDeviceAsync(msg.Device);
                if (deviceData == null)
                {
                    Logger.Warn($"Device connection detected but can't collect data from {msg.Device}");
                    return;
                }
                lock (_devicesLock)
                {
                    Devices.Add(new SendLogsDevice(msg.Device, deviceData));
                }

                // synchronously update the UI so as to prevent users trying to export a file without listing the device.
                this.RaisePropertyChanged(nameof(Devices));
            }
            catch (Exception e)
            {
                Logger.Warn(e, $"Device connection detected but can't collect data from {msg.Device}");
            }
        }

        private void OnDeviceDisconnected(DeviceDisconnectedMessage msg)
        {
            // The selection is cleared before the entry is removed, so the view never keeps a
            // device that is no longer listed. Devices are compared by reference.
            if (SelectedDevice == msg.Device)
            {
                SelectedDevice = null;
            }

            lock (_devicesLock)
            {
                // Only the first entry for the device is removed. An unknown device returns early
                // without raising a notification.
                var deviceToRemove = Devices.FirstOrDefault(i => i.Key == msg.Device);
                if (deviceToRemove == null)
                {
                    return;
                }
                Devices.Remove(deviceToRemove);
                       
                this.RaisePropertyChanged(nameof(Devices));
            }
        }
    }
}
