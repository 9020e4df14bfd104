/*
 * Dialog view model for picking, adding or editing a device's wifi networks and writing the list
 * back to the device. The constructor fills AccessPoints from the shared WifiData, or goes
 * straight to the details of a network being edited. Save turns the details view model's input
 * into a StoredAccessPoint, adds it to the shared WifiData and hands the whole list to
 * SaveNetworksToDeviceAsync. That method gathers OAuth credentials when needed, checks the
 * connection, writes through TEA and can read back the device's verification status. Close either
 * leaves the dialog or returns to the list, first undoing a network that failed verification.
 */
using fitness;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Sso;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation;
using GalaSoft.MvvmLight.Command;
using Networking;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Dorleren.Omt.Express.UI.Wifi
{
    public class WifiNetworksViewModel : DialogViewModelBase<WifiNetworksResponse>
    {
        /// <summary>
        /// Outcome of one save. SaveSuccessful is true only when the write succeeded and, if
        /// validation ran, the device reported ConnectionSuccess. WifiData is the device's
        /// validation result and stays null when validation was skipped or failed.
        /// </summary>
        private class SaveNetworksResponse
        {
            public bool SaveSuccessful { get; set; }
            public WifiData WifiData { get; set; }
        }

        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        private const string ExclamationIconPath = "/Resources/Graphics/Express_Hub_Icon_Warning.png";
        private readonly IClientDevice m_device;
        private readonly IOperationService m_operationService;
        private readonly INavigationService m_navigationService;
        /// <summary>
        /// Builds the details view model for a chosen item; AddManually passes an item with neither
        /// a scanned nor a stored access point.
        /// </summary>
        private readonly Func<AccessPointItem, WifiNetworkDetailsViewModel> m_wifiNetworkDetailsFactory;
        private WifiNetworkDetailsViewModel m_wifiNetworkDetailsVm;
        private readonly Func<SsoConfig, ConnectSsoWidgetViewModel> m_ssoWidgetFactory;
        private readonly IDeviceService m_deviceService;
        private readonly DorlerenEnvironment m_dorlerenEnvironment;
        private readonly Networking.Connect.IDeviceService _connectDeviceService;

        /// <summary>
        /// Shared with the caller and changed in place: saves add and remove StoredAccessPoints
        /// here, and after a save that skipped validation it is returned as Result.NewWifiData.
        /// </summary>
        private readonly WifiData m_wifiData;
        /// <summary>
        /// Not readonly because SaveNetworksToDeviceAsync fills it from the SSO login when the
        /// caller gave none, so later saves reuse it without asking again.
        /// </summary>
        private WifiOAuth m_wifiOAuth;
        
        /// <summary>
        /// For example, 4 stored networks with a maximum of 5 allow adding; at 5 they do not.
        /// </summary>
        public bool CanAdd => m_wifiData.StoredAccessPoints.Count < m_wifiData.MaxStoredAccessPoints;
        public bool IsEmpty => AccessPoints == null || AccessPoints.Count == 0;

        public string AddManuallyButtonText => "+ " + Properties.Resources.WifiAddManually;

        private bool m_isDetailMode;
        public bool IsDetailMode
        {
            get => m_isDetailMode;
            private set
            {
                m_isDetailMode = value;
                RaisePropertyChanged(() => IsDetailMode);
            }
        }

        /// <summary>
        /// Set only by the constructor. When present, the dialog edits that one network,
        /// SelectNetwork never auto-saves, and Close ends the dialog instead of returning to the
        /// list.
        /// </summary>
        private readonly AccessPointItem m_editAccessPoint;

        private TaskAdapter m_saveTask;
        private string m_saveText;
        private string m_iconSource;
        /// <summary>
        /// A network written to the device whose verification failed. The next save removes it
        /// before adding the retry, and Close removes it and rewrites the device.
        /// </summary>
        private StoredAccessPoint m_failedVerificationPoint;

        public ObservableCollection<AccessPointItem> AccessPoints { get; private set; }

        public GalaSoft.MvvmLight.Command.RelayCommand<AccessPointItem> SelectedItemCommand { get; private set; }
        public RelayCommand AddManuallyCommand { get; private set; }
        public IAsyncCommand CloseCommand { get; private set; }
        public IAsyncCommand SaveCommand { get; private set; }

        public TaskAdapter SaveTask
        {
            get => m_saveTask;
            set => Set(() => SaveTask, ref m_saveTask, value);
        }

        public string SaveText
        {
            get => m_saveText;
            set => Set(() => SaveText, ref m_saveText, value);
        }

        public string IconSource
        {
            get => m_iconSource;
            set => Set(() => IconSource, ref m_iconSource, value);
        }

        public WifiNetworkDetailsViewModel WifiNetworkDetailsVm
        {
            get => m_wifiNetworkDetailsVm;
            private set => Set(() => WifiNetworkDetailsVm, ref m_wifiNetworkDetailsVm, value);
        }

        public WifiNetworksViewModel(IClientDevice device, IOperationService operationService, INavigationService navigationService,
            Func<AccessPointItem, WifiNetworkDetailsViewModel> wifiNetworkDetailsFactory, IDeviceService deviceService,
            WifiData wifiData, Func<SsoConfig, ConnectSsoWidgetViewModel> ssoWidgetFactory, DorlerenEnvironment dorlerenEnvironment, Networking.Connect.IDeviceService connectDeviceService, WifiOAuth wifiOAuth = null, AccessPointItem selectedAccessPoint = null)
        {
            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }

            if (operationService == null)
            {
                throw new ArgumentNullException(nameof(operationService));
            }

            if (navigationService == null)
            {
                throw new ArgumentNullException(nameof(navigationService));
            }

            if (wifiNetworkDetailsFactory == null)
            {
                throw new ArgumentNullException(nameof(wifiNetworkDetailsFactory));
            }
            
            if (deviceService == null)
            {
                throw new ArgumentNullException(nameof(deviceService));
            }
            
            if (ssoWidgetFactory == null)
            {
                throw new ArgumentNullException(nameof(ssoWidgetFactory));
            }

            // A network to edit must come from a scan or from the stored list, not from a manual
            // entry.
            if (selectedAccessPoint != null && selectedAccessPoint.IsManual)
            {
                throw new ArgumentException(nameof(selectedAccessPoint));
            }
            
            m_device = device;
            m_operationService = operationService;
            m_navigationService = navigationService;
            m_wifiNetworkDetailsFactory = wifiNetworkDetailsFactory;
            m_ssoWidgetFactory = ssoWidgetFactory;
            m_deviceService = deviceService;
            m_wifiData = wifiData;
            m_wifiOAuth = wifiOAuth;
            m_dorlerenEnvironment = dorlerenEnvironment;
            _connectDeviceService = connectDeviceService;

            SelectedItemCommand = new GalaSoft.MvvmLight.Command.RelayCommand<AccessPointItem>(SelectNetwork);
            AddManuallyCommand = new RelayCommand(AddManually);
            CloseCommand = new AsyncCommand(CloseAsync, null);
            SaveCommand = new AsyncCommand(SaveNetworkAsync, null);

            AccessPoints = new ObservableCollection<AccessPointItem>();

            Result = new WifiNetworksResponse();

            // Assigned before the command runs because SelectNetwork reads it to decide whether to
            // auto-save. When it is set, the list is never loaded.
            m_editAccessPoint = selectedAccessPoint;
            if (m_editAccessPoint != null)
            {
                SelectedItemCommand.Execute(selectedAccessPoint);
                return;
            }

            LoadAccessPoints();
        }

        /// <summary>
        /// Outside detail mode it closes with an empty response. In detail mode it steps back, and
        /// if the last save left a failed verification it first rewrites the device without
        /// validating so the failed entry is removed.
        /// </summary>
        private async Task CloseAsync(CancellationToken cancellationToken)
        {
            if (!IsDetailMode)
            {
                Result = new WifiNetworksResponse();
                CloseDialog();
                return;
            }
            
            //cancelling from a failed save?
            if (m_editAccessPoint != null)
            {
                // Swaps the failed entry back for the network as it was before editing, then
                // rewrites the device. On failure the error is logged and the Result from the last
                // save is kept; the dialog closes either way.
                if (m_failedVerificationPoint != null)
                {
                    m_wifiData.StoredAccessPoints.Remove(m_failedVerificationPoint);
                    m_failedVerificationPoint = null;
                    m_wifiData.StoredAccessPoints.Add(m_editAccessPoint.StoredAccessPoint);
                    SaveTask = new TaskAdapter(SaveNetworksToDeviceAsync(false), UiConstants.MiniumExecutionTimeShort);
                    await SaveTask.Completion;
                    if (SaveTask.IsFaulted)
                    {
                        Logger.Error(SaveTask.InnerException, "Failed to restore edited network after failed verification.");
                    }
                    else
                    {
                        Result = new WifiNetworksResponse();
                    }
                }
                else
                {
                    Result = new WifiNetworksResponse();
                }

                CloseDialog();
                return;
            }            

            // A new network that failed verification is dropped from the list and from the device,
            // then the view returns to the list.
            if (m_failedVerificationPoint != null)
            {
                m_wifiData.StoredAccessPoints.Remove(m_failedVerificationPoint);
                m_failedVerificationPoint = null;
                SaveTask = new TaskAdapter(SaveNetworksToDeviceAsync(false), UiConstants.MiniumExecutionTimeShort);
                await SaveTask.Completion;
                if (SaveTask.IsFaulted)
                {
                    Logger.Error(SaveTask.InnerException, "Failed to remove the network from the device after failed verification.");
                }
                else
                {
                    Result = new WifiNetworksResponse();
                }
            }

            // Resetting these returns the view to the network list with no status message.
            IsDetailMode = false;
            SetNetworkDetailsVm(null);
            IconSource = null;
            SaveText = string.Empty;
        }

        /// <summary>
        /// Does nothing until the details view model passes validation. The selected item's stored
        /// entry is removed before the new one is added, so editing replaces the old entry instead
        /// of duplicating it.
        /// </summary>
        private async Task SaveNetworkAsync(CancellationToken token)
        {
            if (WifiNetworkDetailsVm == null)
            {
                return;
            }

            WifiNetworkDetailsVm.Validate();
            if (WifiNetworkDetailsVm.HasErrors)
            {
                return;
            }

            // Verification failed with previous password, remove from device then save new password and re-verify
            if (m_failedVerificationPoint != null)
            {
                m_wifiData.StoredAccessPoints.Remove(m_failedVerificationPoint);
                m_failedVerificationPoint = null;
            }

            byte[] passwordBytes;
            var password = WifiNetworkDetailsVm.Password;
            // A WEP password with a leading '$' has it stripped, so "$0A1B" becomes "0A1B". When
            // IsPasswordHex is set, the digits are packed into bytes (here 0x0A, 0x1B). Every
            // other case sends the UTF-8 bytes.
            if (WifiNetworkDetailsVm.SelectedSecurityType == SecurityType.WEP && !string.IsNullOrWhiteSpace(password))
            {
                if (WifiNetworkDetailsVm.Password[0] == '$') //wep specific for auto detecting hex value password
                {
                    password = password.Substring(1, password.Length - 1);
                }

                passwordBytes = WifiNetworkDetailsVm.IsPasswordHex 
                    ? HexStringToBytes(password) 
                    : Encoding.UTF8.GetBytes(password);
            }
            else
            {
                passwordBytes = Encoding.UTF8.GetBytes(password);
            }

            StoredAccessPoint accessPoint;
            // A scanned network keeps the scan's SSID, MAC and security type. A stored-only one
            // keeps its SSID and MAC but takes the chosen security type. A manual entry uses the
            // typed name and chosen type and has no MAC.
            if (WifiNetworkDetailsVm.SelectedAccessPoint.ScannedAccessPoint != null)
            {
                accessPoint = new StoredAccessPoint
                {
                    favorite = false,
                    password = passwordBytes,
                    password_is_hex = WifiNetworkDetailsVm.IsPasswordHex,
                    password_len = passwordBytes.Length,
                    security_type = WifiNetworkDetailsVm.SelectedAccessPoint.ScannedAccessPoint.security_type,
                    ssid = WifiNetworkDetailsVm.SelectedAccessPoint.ScannedAccessPoint.ssid,
                    mac_address = WifiNetworkDetailsVm.SelectedAccessPoint.ScannedAccessPoint.mac_address
                };
                if (WifiNetworkDetailsVm.SelectedAccessPoint.StoredAccessPoint != null)
                {
                    m_wifiData.StoredAccessPoints.Remove(WifiNetworkDetailsVm.SelectedAccessPoint.StoredAccessPoint);
                }
            }
            else if (WifiNetworkDetailsVm.SelectedAccessPoint.StoredAccessPoint != null)
            {
                //it already existed it will be re-added
                accessPoint = new StoredAccessPoint
                {
                    favorite = false,
                    password = passwordBytes,
                    password_is_hex = WifiNetworkDetailsVm.IsPasswordHex,
                    password_len = passwordBytes.Length,
                    security_type = WifiNetworkDetailsVm.SelectedSecurityType,
                    ssid = WifiNetworkDetailsVm.SelectedAccessPoint.StoredAccessPoint.ssid,
                    mac_address = WifiNetworkDetailsVm.SelectedAccessPoint.StoredAccessPoint.mac_address
                };
                m_wifiData.StoredAccessPoints.Remove(WifiNetworkDetailsVm.SelectedAccessPoint.StoredAccessPoint);
            }
            else
            {
                accessPoint = new StoredAccessPoint
                {
                    favorite = false,
                    password = passwordBytes,
                    password_is_hex = WifiNetworkDetailsVm.IsPasswordHex,
                    password_len = passwordBytes.Length,
                    security_type = WifiNetworkDetailsVm.SelectedSecurityType,
                    ssid = WifiNetworkDetailsVm.NetworkName
                };
            }

            m_wifiData.StoredAccessPoints.Add(accessPoint);
            // Verification runs only when the device supports it, the security type is known and
            // the SSID appeared in the scan; a manually typed network missing from the scan is
            // written without verification.
            bool networkAvailable = m_wifiData.ScannedAccessPoints.Any(x => x.ssid == accessPoint.ssid);
            bool shouldValidate = m_device.Device.CanVerifyWifi && accessPoint.security_type != SecurityType.Unknown && networkAvailable;
            // SaveTask is a bindable property, so assigning the adapter before awaiting it lets
            // the view observe the save while it runs.
            var saveTask = new TaskAdapter<SaveNetworksResponse>(SaveNetworksToDeviceAsync(shouldValidate), UiConstants.MiniumExecutionTimeLong);
            SaveTask = saveTask;
            await saveTask.Completion;

            Result = new WifiNetworksResponse();

            // A failed save takes the new entry back out of the shared list and closes the dialog
            // with the exception in Result.
            if (saveTask.IsFaulted)
            {
                Logger.Error(saveTask.InnerException, string.Empty);
                m_wifiData.StoredAccessPoints.Remove(accessPoint); // Failed to save network. Remove from list
                Result.Exception = saveTask.InnerException;
                CloseDialog();
                return;
            }
            
            var response = saveTask.Result;
            Result.NewWifiData = response.WifiData ?? m_wifiData; // If WifiData is null, save skipped validation and m_wifiData already contains the new network.

            // When the returned data has no scan list, the scan from the shared data is copied in,
            // so the result still lists nearby networks.
            if (Result.NewWifiData.ScannedAccessPoints.Count == 0)
            {
                Result.NewWifiData.ScannedAccessPoints.AddRange(m_wifiData.ScannedAccessPoints);
            }
            
            Result.SavedAccessPoint = new AccessPointItem(null, accessPoint);

            // On success the dialog closes. When verification ran and failed, the dialog stays
            // open and the entry is kept in m_failedVerificationPoint for the next save or Close.
            if (response.SaveSuccessful)
            {
                // After a successful save with at least one stored network, Connect is flagged
                // without awaiting the result.
                if (Result.NewWifiData.StoredAccessPoints.Count > 0) // we know if an AP is saved, Connect is able to receive a connect setting.
                {
                    UpdateConnectWifiStatusAsync();
                }

                CloseDialog();
            }
            else if (shouldValidate) // we failed to validate
            {
                // set the network to be removed if the user hits backspace to return to the network selection screen
                m_failedVerificationPoint = accessPoint;
            }
        }

        /// <summary>
        /// Writes the whole shared list to the device. Errors before the write (no OAuth after
        /// login, or the device is not connected) always fault the returned task. Errors during the
        /// write fault it only when not validating; otherwise they become a status message and an
        /// unsuccessful response.
        /// </summary>
        private async Task<SaveNetworksResponse> SaveNetworksToDeviceAsync(bool shouldValidate)
        {
            IconSource = null;
            SaveText = Properties.Resources.Connecting;

            Logger.Info($"Saving {m_wifiData.StoredAccessPoints.Count} access points to device {m_device.UnitId}.");

            // Credentials are sent when the data needs them or when OAuth is already on hand.
            // Without stored OAuth, the SSO login modal is shown, and an incomplete login throws.
            if (m_wifiData.NeedsCredentials || m_wifiOAuth != null)
            {
                if (m_wifiOAuth == null)
                {
                    var ssoConfigData = new SsoConfig(SsoConfig.SsoState.CanCreateAccount, SsoConfig.SsoClient.ExpressConnect, SsoConfig.SsoInstructions.None, 1, true);
                    var ssoWidget = m_ssoWidgetFactory(ssoConfigData);
                    var loginResult = m_navigationService.ShowModal(ssoWidget);
                    if (loginResult != null && loginResult.IsComplete)
                    {
                        m_wifiOAuth = loginResult.WifiOAuth;
                    }
                    
                    if (m_wifiOAuth == null)
                    {
                        throw new ArgumentException("Unable to get oauth data for device "+ m_device.UnitId);
                    }
                }

                m_wifiData.Credentials = new OAuthCredentials
                {
                    consumer_key = m_wifiOAuth.Consumer,
                    consumer_secret = m_wifiOAuth.Secret,
                    oauth_token = m_wifiOAuth.OAuthToken,
                    oauth_secret = m_wifiOAuth.OAuthTokenSecret
                };
            }

            // The location type is recomputed from the environment on every save.
            m_wifiData.GcsLocationType = WifiData.GetGcsLocationType(m_dorlerenEnvironment);

            // When the device is not ready, the Not Connected modal is shown; only a false result
            // from it aborts the save, and otherwise the write goes ahead.
            if (!await m_device.IsCommunicationReadyAsync(m_deviceService) && !m_navigationService.ShowModal<NotConnectedViewModel>(true))
            {
                // The device is not connected. User has clicked cancel to the Not Connected modal
                throw new IOException("The device is not connected, cannot save a wifi network.");
            }

            WifiData validationResult = null;
            StoredAccessPoint validatedAccessPoint = null;
            var response = new SaveNetworksResponse();
            try
            {
                validationResult = await TEA.SaveWifiFileAsync(m_device, m_operationService, m_wifiData, shouldValidate);
                if (!shouldValidate)
                {
                    Logger.Info("Saved configuration data");
                    response.SaveSuccessful = true;
                    return response;
                }

                if (validationResult == null || validationResult.StoredAccessPoints == null)
                {
                    throw new IOException("Failed to get validation result for the device.");
                }

                // New networks typically show in the validation results list in arbitrary order, but the newest one should be at the end
                validatedAccessPoint = WifiNetworkDetailsVm.SelectedAccessPoint.IsManual
                    ? validationResult.StoredAccessPoints.LastOrDefault(x => x.ssid == WifiNetworkDetailsVm.NetworkName)
                    : validationResult.StoredAccessPoints.LastOrDefault(x => x.ssid == WifiNetworkDetailsVm.SelectedAccessPoint.SSID);

                // Manual entries are matched by the typed name and others by the chosen item's
                // SSID. No match throws here and lands in the catch below, which, since validation
                // is on, leads to the missing-result message.
                if (validatedAccessPoint == null)
                {
                    throw new IOException("Failed to write the new network to the device.");
                }

                // The device will report if it is unable to find the network, eg. If the network is down
                switch (validatedAccessPoint.status_type)
                {
                    case StatusType.ConnectionSuccess:
                        Logger.Info("Wifi network validated.");
                        response.SaveSuccessful = true;
                        response.WifiData = validationResult;
                        break;

                    // Invalid credentials and any status other than ConnectionSuccess leave
                    // SaveSuccessful false, which makes the caller keep the entry as a failed
                    // verification.
                    case StatusType.InvalidCredentials:
                        WifiNetworkDetailsVm.DisplayInvalidPasswordError();
                        SaveText = string.Empty;
                        break;

                    case StatusType.NotFound:
                    default:
                        IconSource = ExclamationIconPath;
                        SaveText = Properties.Resources.ConnectionTimeout;
                        break;
                }
            }
            catch (Exception)
            {
                // Error occurred during save.
                if (!shouldValidate)
                {
                    // Without validation, the exception is rethrown after clearing the status so
                    // the caller's TaskAdapter faults. With validation it is swallowed and handled
                    // below as a missing result.
                    IconSource = null;
                    SaveText = string.Empty;
                    throw;
                }
            }
            
            // Reached when validation ran but no result or no matching entry came back; the
            // message depends on whether the ANT stick reports Available.
            if (validationResult == null || validatedAccessPoint == null)
            {
                IconSource = ExclamationIconPath;

                if (await m_deviceService.GetAntStickStatusAsync() == DeviceManagement.Ant.AntStickStatus.Available)
                {
                    SaveText = Properties.Resources.DeviceMissingReset;
                }
                else
                {
                    SaveText = Properties.Resources.AntStickTryAgain;
                }
            }
            else
            {
                Logger.Info("Saved and validated configuration data");
            }

            return response;
        }

        /// <summary>
        /// A scanned network with Unknown security, outside edit mode, is saved at once without
        /// showing details: the details view model is set without raising PropertyChanged and Save
        /// runs directly. Any other item opens the details view.
        /// </summary>
        private void SelectNetwork(AccessPointItem item)
        {
            if (item != null)
            {
                if (!item.IsManual && item.SecurityType == SecurityType.Unknown && m_editAccessPoint == null)
                {
                    SetNetworkDetailsVm(m_wifiNetworkDetailsFactory(item), false);
                    SaveCommand.Execute(CancellationToken.None);
                }
                else
                {
                    SetNetworkDetailsVm(m_wifiNetworkDetailsFactory(item));
                    IsDetailMode = true;
                }
            }
        }

        /// <summary>
        /// Opens the details view for an item with no scanned or stored access point, where the
        /// network name is typed in.
        /// </summary>
        private void AddManually()
        {
            SetNetworkDetailsVm(m_wifiNetworkDetailsFactory(new AccessPointItem(null, null)));
            IsDetailMode = true;
        }

        /// <summary>
        /// Scanned networks with a non-blank SSID come first, each paired with the first stored
        /// entry of that SSID. Stored networks whose SSID matches no scan follow without scan data.
        /// The list is then sorted by AccessPointItem's own ordering. For example, a scan of A and
        /// B with stored B and C gives A, B (with stored B) and C (stored only).
        /// </summary>
        private void LoadAccessPoints()
        {
            AccessPoints.Clear();
            var accessPoints = new List<AccessPointItem>();

            // Append all available networks
            foreach (var ap in m_wifiData.ScannedAccessPoints.Where(ap => !string.IsNullOrWhiteSpace(ap.ssid)))
            {
                accessPoints.Add(new AccessPointItem(ap,
                    m_wifiData.StoredAccessPoints.FirstOrDefault(x => x.ssid == ap.ssid)));
            }

            // Append all stored networks that are not available.
            foreach (var ap in m_wifiData.StoredAccessPoints.Where(
                ap => m_wifiData.ScannedAccessPoints.All(x => x.ssid != ap.ssid)))
            {
                accessPoints.Add(new AccessPointItem(null, ap));
            }

            accessPoints.Sort();
            accessPoints.ForEach(AccessPoints.Add);
        }
        
        //with this call connect is made aware that there is a wifi network setup
        private async void UpdateConnectWifiStatusAsync()
        {
            try
            {
                await _connectDeviceService.SetWifiSetupFlagAsync();
            }
            catch (Exception e)
            {
                Logger.Error(e, string.Empty);
            }
        }

        /// <summary>
        /// Moves the EnterKeyPressed handler from the old details view model to the new one so only
        /// the current one triggers Save. With raisePropertyChanged false, only the backing field
        /// changes and bindings are not notified.
        /// </summary>
        private void SetNetworkDetailsVm(WifiNetworkDetailsViewModel vm, bool raisePropertyChanged = true)
        {
            if (WifiNetworkDetailsVm != null)
            {
                WifiNetworkDetailsVm.EnterKeyPressed -= OnInputEnterPressed;
            }

            if (vm != null)
            {
                vm.EnterKeyPressed += OnInputEnterPressed;
            }
            
            if (raisePropertyChanged)
            {
                WifiNetworkDetailsVm = vm;
            }
            else
            {
                m_wifiNetworkDetailsVm = vm;
            }
        }

        /// <summary>
        /// The returned task is not awaited.
        /// </summary>
        private void OnInputEnterPressed(object sender, EventArgs e)
        {
            SaveCommand.ExecuteAsync();
        }

        /// <summary>
        /// Reads two hex digits at each even index, so "0A1B" gives 10 and 27. It expects an even
        /// number of hex digits.
        /// </summary>
        private byte[] HexStringToBytes(string password)
        {
            byte[] bytes = Enumerable.Range(0, password.Length)
                .Where(x => x % 2 == 0)
                .Select(x => Convert.ToByte(password.Substring(x, 2), 16))
                .ToArray();

            return bytes;
        }
    }
}
