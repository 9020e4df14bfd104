/*
 * Turns a sign-in service ticket into a Connect session for the attached device and carries the
 * device through Connect setup. ExchangeTicketAsync drives the flow: it trades the ticket for
 * auth, stores that auth under the unit id, checks consents and the device's stored account guid,
 * then registers the device. Registration writes wifi or OAuth credentials to the device and may
 * send the PC time zone. After a complete registration on a Connect-capable device, it compares
 * server device weights and may prompt the user to make this device the primary wearable or
 * primary training device. Paths that end without a complete result remove the stored auth, and
 * m_isCreatingAccount and the retry counter live on the instance between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DeviceManagement.Mtp;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Consent;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Express.UI.Wifi;
using Dorleren.Omt.Service;
using Dorleren.Omt.Service.Consent;
using Dorleren.Omt.Service.Faults;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.DataTypes;
using NLog;
using Networking;
using Networking.Auth;
using Networking.Connect;
using Networking.Connect.Dto.DeviceService;
using Networking.Connect.Dto.UserProfileService;
using Networking.OAuth;
using WBL.Proto.Oauth;
using CredentialsType = WBL.Proto.Oauth.CredentialsType;
using Data = WBL.Proto.Oauth.Data;
using GuidExchangeOption = DeviceManagement.GuidExchangeOption;
using GuidMatchStatus = DeviceManagement.GuidMatchStatus;
using DeviceServiceInterface = Dorleren.Omt.Service.Device.IDeviceService;
using IDeviceServ = Networking.Connect.IDeviceService;

namespace Dorleren.Omt.Express.UI.Sso
{
    public class ConnectTicketExchanger
    {
        /// <summary>
        /// Public so other code can refer to the filter tag that SetDeviceToPrimaryAsync puts on
        /// its failure banner.
        /// </summary>
        public const string PrimaryTrackerNotificationFilter = "PrimaryTrackerNotification";
        /// <summary>
        /// Help page opened from the Learn More option of both primary-device prompts.
        /// </summary>
        private const string PrimaryTrainingDeviceFaqUrl = "https://support.example/express/primary-training-device";
        /// <summary>
        /// Help page opened from the Learn More option of the unidentified active-subscription
        /// error.
        /// </summary>
        private const string SubscriptionErrorFaqUrl = "https://support.example/faq/unabletoadddevice/";
        private readonly UnitId _unitId;
        private readonly IClientDevice m_device;
        private readonly DeviceServiceInterface m_deviceService;
        /// <summary>
        /// Has the same interface type as m_connectDeviceService but is passed separately; this one
        /// serves only the primary device lookup, while the other handles registration,
        /// reactivation and primary tracker updates.
        /// </summary>
        private readonly IDeviceServ m_networkingDeviceService;
        private readonly INavigationService m_navigationService;
        private readonly INotificationManager m_notificationManager;
        private readonly IOperationService m_operationService;
        private readonly IUserProfileService m_userProfileService;
        /// <summary>
        /// Builds the operation that writes a protobuf data type file to the device;
        /// FinalizeSsoWidgetAsync uses it for the ConnectConfig file.
        /// </summary>
        private readonly Func<WriteDataTypeFileRequest, WriteDataTypeFileOperation> m_writeSetupDeviceOpFunc;
        private readonly DorlerenEnvironment m_dorlerenEnvironment;
        private readonly Networking.Connect.IDeviceService m_connectDeviceService;
        private readonly Networking.OAuth.ITicketExchanger m_ticketExchanger;
        private readonly ILinkProcess m_linkProcess;
        private readonly DeviceManagement.IDeviceService m_dmDeviceService;
        private readonly Networking.Connect.IUserService _userService;
        private readonly IAuthManager _authManager;
        private readonly IConsentManager _consentManager;

        /// <summary>
        /// Set at the start of each ExchangeTicketAsync call and read later by
        /// FinalizeSsoWidgetAsync to decide whether to send the time zone.
        /// </summary>
        private bool m_isCreatingAccount;
        /// <summary>
        /// Maps Windows time zone ids, as reported by TimeZoneInfo.Local.Id, to the zone names sent
        /// to Connect. Lookup is exact and case-sensitive, so a local zone missing from this table
        /// is never sent; for example "Pacific Standard Time" is sent as "America/Los_Angeles".
        /// </summary>
        private static readonly Dictionary<string, string> s_timeZones = new Dictionary<string, string> { { "W. Central Africa Standard Time", "Africa/Algiers" }, { "E. Africa Standard Time", "Africa/Djibouti" }, { "South Africa Standard Time", "Africa/Johannesburg" }, { "Namibia Standard Time", "Africa/Windhoek" }, { "Alaskan Standard Time", "America/Anchorage" }, { "Argentina Standard Time", "America/Argentina/Buenos_Aires" }, { "SA Pacific Standard Time", "America/Bogota" }, { "Central Standard Time", "America/Chicago" }, { "Central America Standard Time", "America/Costa_Rica" }, { "Mountain Standard Time", "America/Denver" }, { "Pacific Standard Time", "America/Los_Angeles" }, { "Eastern Standard Time", "America/New_York" }, { "US Mountain Standard Time", "America/Phoenix" }, { "SA Western Standard Time", "America/Puerto_Rico" }, { "Pacific SA Standard Time", "America/Santiago" }, { "E. South America Standard Time", "America/Sao_Paulo" }, { "Newfoundland Standard Time", "America/St_Johns" }, { "West Asia Standard Time", "Asia/Aqtobe" }, { "SE Asia Standard Time", "Asia/Bangkok" }, { "Arabian Standard Time", "Asia/Dubai" }, { "China Standard Time", "Asia/Hong_Kong" }, { "North Asia East Standard Time", "Asia/Irkutsk" }, { "Afghanistan Standard Time", "Asia/Kabul" }, { "Nepal Standard Time", "Asia/Kathmandu" }, { "North Asia Standard Time", "Asia/Krasnoyarsk" }, { "Magadan Standard Time", "Asia/Magadan" }, { "N. Central Asia Standard Time", "Asia/Omsk" }, { "Myanmar Standard Time", "Asia/Rangoon" }, { "Iran Standard Time", "Asia/Tehran" }, { "Tokyo Standard Time", "Asia/Tokyo" }, { "Vladivostok Standard Time", "Asia/Vladivostok" }, { "Yakutsk Standard Time", "Asia/Yakutsk" }, { "Ekaterinburg Standard Time", "Asia/Yekaterinburg" }, { "Caucasus Standard Time", "Asia/Yerevan" }, { "Azores Standard Time", "Atlantic/Azores" }, { "Atlantic Standard Time", "Atlantic/Bermuda" }, { "Cape Verde Standard Time", "Atlantic/Cape_Verde" }, { "UTC-02", "Atlantic/South_Georgia" }, { "Cen. Australia Standard Time", "Australia/Adelaide" }, { "AUS Central Standard Time", "Australia/Darwin" }, { "AUS Eastern Standard Time", "Australia/Sydney" }, { "Turkey Standard Time", "Europe/Istanbul" }, { "GMT Standard Time", "Europe/London" }, { "Russian Standard Time", "Europe/Moscow" }, { "Romance Standard Time", "Europe/Paris" }, { "W. Europe Standard Time", "Europe/Berlin" }, { "UTC", "gmt" }, { "New Zealand Standard Time", "Pacific/Auckland" }, { "Tonga Standard Time", "Pacific/Enderbury" }, { "Fiji Standard Time", "Pacific/Fiji" }, { "Hawaiian Standard Time", "Pacific/Honolulu" }, { "UTC-11", "Pacific/Pago_Pago" }, { "Central Pacific Standard Time", "Pacific/Ponape" }, { "West Pacific Standard Time", "Pacific/Port_Moresby" } };
        private static readonly Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Counts ActiveSubscriptionError failures in RegisterDeviceWithConnectAsync. It starts at
        /// 0 and is only incremented, so the limit of three is shared by every exchange made
        /// through this instance.
        /// </summary>
        private int _registrationRetryCount;

        /// <summary>
        /// Null checks cover the device, the services and the write factory; the environment, auth
        /// manager, Connect device service, user service and consent manager are stored as given,
        /// so a null among them shows up only at first use.
        /// </summary>
        public ConnectTicketExchanger(UnitId unitId, IClientDevice device, IUserProfileService userProfileService, DeviceServiceInterface deviceService, IDeviceServ networkingDeviceService, IOperationService operationService, 
                                      INavigationService navigationService, INotificationManager notificationManager, Networking.OAuth.ITicketExchanger ticketExchanger, ILinkProcess linkProcess, DeviceManagement.IDeviceService dmDeviceService,
                                      IAuthManager authManager, Networking.Connect.IDeviceService connectDeviceService, Func<WriteDataTypeFileRequest, WriteDataTypeFileOperation> writeSetupDeviceOpFunc, DorlerenEnvironment dorlerenEnvironment, Networking.Connect.IUserService userService, IConsentManager consentManager)
        {
            _unitId = unitId;
            m_device = device ?? throw new ArgumentNullException(nameof(device));
            m_deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            m_networkingDeviceService = networkingDeviceService ?? throw new ArgumentNullException(nameof(networkingDeviceService));
            m_operationService = operationService ?? throw new ArgumentNullException(nameof(operationService));
            m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            m_notificationManager = notificationManager ?? throw new ArgumentNullException(nameof(notificationManager));
            m_ticketExchanger = ticketExchanger ?? throw new ArgumentNullException(nameof(ticketExchanger));
            m_linkProcess = linkProcess ?? throw new ArgumentNullException(nameof(linkProcess));
            m_dmDeviceService = dmDeviceService ?? throw new ArgumentNullException(nameof(dmDeviceService));
            m_userProfileService = userProfileService ?? throw new ArgumentNullException(nameof(userProfileService));
            m_writeSetupDeviceOpFunc = writeSetupDeviceOpFunc ?? throw new ArgumentNullException(nameof(writeSetupDeviceOpFunc));
            m_dorlerenEnvironment = dorlerenEnvironment;
            _authManager = authManager;
            m_connectDeviceService = connectDeviceService;
            _userService = userService;
            _consentManager = consentManager;
            _registrationRetryCount = 0;
        }

        /// <summary>
        /// Returns null when the ticket is refused, when the account is being or has been migrated,
        /// or when the guid check stops setup. Otherwise it returns the registration result, whose
        /// flags tell a finished setup from one the user stopped. Other exceptions propagate after
        /// the stored auth is removed.
        /// </summary>
        public async Task<ConnectLoginResult> ExchangeTicketAsync(ServiceTicket ticket, bool isCreatingAccount)
        {
            m_isCreatingAccount = isCreatingAccount;

            ConnectAuth auth;
            try
            {
                auth = await m_ticketExchanger.GetConnectAuthAsync(ticket);
            }
            catch (RestRequestException ex) when (ex.StatusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                // The sign-in service refuses the ticket as the networking library answers a refusal.
                return null;
            }
            catch (UnauthorizedException ex)
            {
                // Only the two migration states show a modal; any other status returns null
                // silently.
                switch (ex.MigrationStatus)
                {
                    case MigrationStatus.MigrationInProgress:
                        m_navigationService.ShowModal(MessageViewModel.CreateSingleOptionMessage(Properties.Resources.TemporarilyUnavailable, Properties.Resources.MigrationInProgress, Properties.Resources.OkButton), true, ModalType.Generic);
                        break;
                    case MigrationStatus.MigrationComplete:
                        m_navigationService.ShowModal(MessageViewModel.CreateSingleOptionMessage(Properties.Resources.MigratedUserHeader, Properties.Resources.MigratedUserPc, Properties.Resources.OkButton), true, ModalType.Generic);
                        break;
                }

                return null;
            }


            try
            {
                // The auth is stored under the unit id before the account lookup runs, then
                // replaced by a second call that attaches the returned account.
                var unitId = _unitId;
                _authManager.AddNewAuth(unitId, auth, null);
                var connectAccount = await m_userProfileService.GetConnectAccountAsync();
                _authManager.AddNewAuth(unitId, auth, connectAccount);

                // Declining either consent removes the auth and ends setup with a result marked as
                // stopped, not with null.
                if (!await _consentManager.CheckConsentsAsync(m_device.Capabilities, ConsentType.ConnectPrivacy, ConsentType.GlobalPrivacyPolicy))
                {
                    _authManager.DeleteAuth(unitId);
                    return new ConnectLoginResult(false, null, hasStoppedSetup: true, null, null, null);
                }
                // CheckGuidMismatch returns false when setup must stop; the caller then gets null,
                // the same as for a refused ticket.
                if (!await CheckGuidMismatch(connectAccount.DorlerenGuid))
                {
                    _authManager.DeleteAuth(unitId);
                    return null;
                }

                // An incomplete result goes back to the caller unchanged, so its stopped-setup
                // flag still tells a user cancel from a failed registration; only the auth is
                // removed.
                ConnectLoginResult result = await RegisterDeviceWithConnectAsync(connectAccount);
                if (!result.IsComplete)
                {
                    _authManager.DeleteAuth(unitId);
                    return result;
                }

                // The primary device check runs only after a complete registration and only for
                // devices reporting Connect support. Its exceptions reach the catch below and
                // remove the auth even though registration succeeded.
                if (m_device.Capabilities.SupportsConnect)
                {
                    await CheckPrimaryWearableAndTrainingStatusAsync();
                }

                return result;
            }
            catch
            {
                // Any exception from the steps above removes the auth before being rethrown, so no
                // partly set up session stays stored.
                _authManager.DeleteAuth(_unitId);
                throw;
            }
        }

        /// <summary>
        /// Decides from server weights whether to make this device the primary wearable, the
        /// primary training device, or both. Each list holds weights per device id; a device not
        /// listed gets rank -1, and lists missing from the response count as empty. Prompts appear
        /// only when another device already holds the role.
        /// </summary>
        private async Task CheckPrimaryWearableAndTrainingStatusAsync()
        {
            PrimaryTrainingDeviceResponse primTrainingDevResponse = await m_networkingDeviceService.GetPrimaryTrainingAndRegisteredDevicesAsync((await m_userProfileService.GetConnectAccountAsync()).UserId);

            Networking.Connect.Dto.DeviceService.PrimaryTrainingDevice primaryTrainingDevice = primTrainingDevResponse.PrimaryTrainingDevice;
            List<RegisteredDevice> registeredDevices = primTrainingDevResponse.RegisteredDevices;
            RegisteredDevice primaryWearableDevice = registeredDevices.FirstOrDefault(x => x.PrimaryActivityTrackerIndicator);
            List<DeviceWeight> primaryTrainingDevices = primTrainingDevResponse?.PrimaryTrainingDevices?.DeviceWeights ?? new List<DeviceWeight>();
            List<DeviceWeight> wearableDevices = primTrainingDevResponse?.WearableDevices?.DeviceWeights ?? new List<DeviceWeight>();
            int currentPwDeviceRank = -1;
            int currentPtDeviceRank = -1;
            bool isCurrentDeviceWearable = wearableDevices.Any(x => x.DeviceId == m_device.UnitId);
            bool isCurrentDevicePrimaryTraining = primaryTrainingDevices.Any(x => x.DeviceId == m_device.UnitId);
            string currentlySetPwdName = primaryWearableDevice?.ProductDisplayName ?? string.Empty;
            // Name of the current primary training device, found among the registered devices by
            // id; empty when none matches.
            string currentlySetPtdName = registeredDevices.FirstOrDefault(x => x.UnitId == primaryTrainingDevice.DeviceId)?.ProductDisplayName ?? string.Empty;
            bool setAsPrimaryTraining = false;
            bool showPrimaryTrackerNotification = false;
            if (wearableDevices.Any())
            {
                currentPwDeviceRank = wearableDevices.FirstOrDefault(x => x.DeviceId == m_device.UnitId)?.Weight ?? -1;
            }
            if (primaryTrainingDevices.Any())
            {
                currentPtDeviceRank = primaryTrainingDevices.FirstOrDefault(x => x.DeviceId == m_device.UnitId)?.Weight ?? -1;
            }
            // When this device is in neither list, both ranks stay -1 and the method returns
            // without changing anything.
            if (currentPwDeviceRank != -1 || currentPtDeviceRank != -1)
            {
                // First branch: a primary wearable is set, this device is in the wearable list,
                // and at least one other wearable has a weight not below this device's. Example:
                // this device weight 1 and primary wearable weight 3 give two weights of at least
                // 1, so the prompt step below is reached.
                if (primaryWearableDevice?.UnitId != null && wearableDevices.Count(x => x.Weight >= currentPwDeviceRank) > 1 && isCurrentDeviceWearable)
                {
                    // The prompt appears only when this device's weight is lower than the current
                    // primary wearable's, as with 1 < 3. If the primary wearable has no weight
                    // entry, the comparison is false and nothing changes; the later branches are
                    // not tried.
                    if (currentPwDeviceRank < (wearableDevices.FirstOrDefault(x => x.DeviceId == primaryWearableDevice.UnitId)?.Weight))
                    {
                        // Accepting makes this device the primary tracker and, when it is
                        // training-capable, also the primary training device.
                        if (DisplayPrimaryWearableModal(currentlySetPwdName))
                        {
                            showPrimaryTrackerNotification = true;
                            if (wearableDevices.First(x => x.DeviceId == m_device.UnitId).PrimaryTrainingCapable)
                            {
                                setAsPrimaryTraining = true;
                            }
                        }
                        else
                        {
                            // After declining, the device can still become primary training device
                            // without a further prompt, when it is training-capable and the
                            // current primary training device's weight is below this device's
                            // training rank.
                            if (wearableDevices.First(x => x.DeviceId == m_device.UnitId).PrimaryTrainingCapable && primaryTrainingDevices.FirstOrDefault(x => x.DeviceId == primaryTrainingDevice.DeviceId)?.Weight < currentPtDeviceRank)
                            {
                                setAsPrimaryTraining = true;
                            }
                        }
                    }
                }
                else if (primaryTrainingDevice.DeviceId != null && primaryTrainingDevices.Count(x => x.Weight >= currentPtDeviceRank) > 1 && isCurrentDevicePrimaryTraining)
                {
                    // Reached only when the wearable branch test failed. It mirrors that branch
                    // for training devices and prompts when this device's training weight is lower
                    // than the current primary's, for example 2 against 5.
                    if (currentPtDeviceRank < (primaryTrainingDevices.FirstOrDefault(x => x.DeviceId == primaryTrainingDevice.DeviceId)?.Weight))
                    {
                        if (DisplayPrimaryTrainingModal(currentlySetPtdName))
                        {
                            setAsPrimaryTraining = true;
                        }
                    }
                }
                else
                {
                    // Neither competing branch applied, for instance because no primary is set or
                    // only this device has a weight at or above its own; the roles are then set
                    // without asking.
                    if (isCurrentDeviceWearable)
                    {
                        showPrimaryTrackerNotification = true;
                        if (wearableDevices.First(x => x.DeviceId == m_device.UnitId).PrimaryTrainingCapable)
                        {
                            setAsPrimaryTraining = true;
                        }
                    }
                    else if (isCurrentDevicePrimaryTraining)
                    {
                        setAsPrimaryTraining = true;
                    }
                }
            }
            else
            {
                return;
            }
            // The primary training device is set before the tracker call, and exceptions from it
            // are not caught here.
            if (setAsPrimaryTraining)
            {
                await m_userProfileService.SetPrimaryTrainingDeviceAsync(m_device.UnitId);
            }

            if (showPrimaryTrackerNotification)
            {
                // SetDeviceToPrimaryAsync reports its own failure as a banner instead of throwing.
                await SetDeviceToPrimaryAsync();
            }
        }

        /// <summary>
        /// Returns true to let setup continue and false to stop it. The device's pairing status for
        /// the account guid is read with StatusRead: rejected continues, accepted stops, and
        /// requested asks the user to add the device. An unknown device, a non-MTP manager or an
        /// empty guid skips the check and continues.
        /// </summary>
        private async Task<bool> CheckGuidMismatch(string dorlerenGuidString)
        {
            try
            {
                var device = m_dmDeviceService.GetDevice(m_device.UnitId);
                if (device != null && !string.IsNullOrEmpty(dorlerenGuidString))
                {
                    var manager = m_dmDeviceService.GetManager(device);
                    if (manager is DeviceManagement.IMtpDeviceManager mtpManager)
                    {
                        // A guid string in an invalid format throws FormatException here, and the
                        // catch below turns that into a stop.
                        var dorlerenGuid = new Guid(dorlerenGuidString);
                        var acceptedDevicePairing = false;
                        var guidMatchStatus = await mtpManager.GuidMatchCheck(dorlerenGuid, GuidExchangeOption.StatusRead);
                        if (guidMatchStatus == GuidMatchStatus.PairingRejected)
                        {
                            return true;
                        }

                        if (guidMatchStatus == GuidMatchStatus.PairingAccepted)
                        {
                            return false;
                        }
                        // Cancelling the add prompt stops setup; choosing Add goes on to the
                        // reject and reconnect steps below.
                        if (guidMatchStatus == GuidMatchStatus.PairingRequested)
                        {                            
                            var message = MessageViewModel.CreateMultiOptionMessageWithIcon(Properties.Resources.PreviouslyPairedDeviceTitle, string.Format(Properties.Resources.PreviouslyPairedDeviceBody, m_device.Model), Properties.Resources.Add, Properties.Resources.Cancel, string.Empty);
                            if (m_navigationService.ShowModal(message, true, ModalType.Generic) == false)
                            {
                                return false;
                            }
                           acceptedDevicePairing = true;
                        }

                        // Reached after Add for a requested status and for any status not handled
                        // above; PairingReject is sent for the account guid before setup
                        // continues.
                        await mtpManager.GuidMatchCheck(dorlerenGuid, GuidExchangeOption.PairingReject);
                        // When the user chose Add, the reconnect modal must also be confirmed,
                        // otherwise setup stops.
                        if (acceptedDevicePairing && !m_navigationService.ShowModal<ReconnectViewModel>(true, ModalType.Generic))
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                // Any failure, including device communication errors, is logged and stops setup
                // instead of propagating.
                Logger.Warn(e, "Guid Mismatch Check failed");
                return false;
            }
        }

        /// <summary>
        /// Shows the primary wearable prompt naming the current primary and this model, and returns
        /// true for Yes. Its Learn More option starts the help page through m_linkProcess.
        /// </summary>
        private bool DisplayPrimaryWearableModal(string currentlySetPwdName)
        {
            var message = MessageViewModel.CreateMultiOptionMessageWithIcon(Properties.Resources.PrimaryWearableTitle, string.Format(Properties.Resources.PrimaryWearableBody, currentlySetPwdName, m_device.Model), Properties.Resources.Yes, Properties.Resources.No, Properties.Resources.LearnMore,
                () =>
                {
                    m_linkProcess.TryStart(PrimaryTrainingDeviceFaqUrl);
                }, string.Empty, false);
            return m_navigationService.ShowModal(message, true, ModalType.Generic);
        }

        /// <summary>
        /// Same prompt shape as the wearable one, for the primary training device; both use the
        /// same help page.
        /// </summary>
        private bool DisplayPrimaryTrainingModal(string currentlySetPtdName)
        {
            var message = MessageViewModel.CreateMultiOptionMessageWithIcon(Properties.Resources.PrimaryTrainingDeviceTitle, string.Format(Properties.Resources.PrimaryTrainingDeviceBody, currentlySetPtdName, m_device.Model), Properties.Resources.Yes, Properties.Resources.No, Properties.Resources.LearnMore,
                () =>
                {
                    m_linkProcess.TryStart(PrimaryTrainingDeviceFaqUrl);
                }, string.Empty, false);
            return m_navigationService.ShowModal(message, true, ModalType.Generic);
        }

        /// <summary>
        /// Builds the protobuf written as the ConnectConfig file. Any environment other than Stage,
        /// Test or China maps to Production. The token secret goes into OauthSecret and the
        /// consumer secret into ConsumerSecret; nothing is awaited, so the task is already complete
        /// on return.
        /// </summary>
        public async Task<Data> GetOAuthProtobufAsync(WifiOAuth wifiOAuth)
        {
            var location = m_dorlerenEnvironment == DorlerenEnvironment.Stage ?
                LocationType.Stage
                               : m_dorlerenEnvironment == DorlerenEnvironment.Test ? LocationType.Test :
                m_dorlerenEnvironment == DorlerenEnvironment.China ? LocationType.China :
                LocationType.Production;
            return new Data
            {
                Location = location,
                Credentials = new CredentialsType
                {
                    OauthSecret = wifiOAuth.OAuthTokenSecret,
                    OauthToken = wifiOAuth.OAuthToken,
                    ConsumerSecret = wifiOAuth.Secret,
                    ConsumerKey = wifiOAuth.Consumer
                }
            };
        }

        /// <summary>
        /// Called only after a successful registration and returns a complete result carrying user
        /// settings, wifi data and the credential set. Failures while writing the protobuf are not
        /// caught here and surface in RegisterDeviceWithConnectAsync's general catch as a failed
        /// registration.
        /// </summary>
        private async Task<ConnectLoginResult> FinalizeSsoWidgetAsync(ConnectAccount connectAccount, RegisterDeviceResponse result)
        {
            Logger.Info("Device Registration Successful!");

            // Null when the settings request fails; the result is still marked complete.
            var connectUserData = await GetConnectUserDataAsync();

            // set registration email, phoneNumber and userName if present
            if (!string.IsNullOrWhiteSpace(connectAccount.Email))
            {
                m_device.Settings.RegistrationEmail = connectAccount.Email;
            }
            if (!string.IsNullOrWhiteSpace(connectAccount.PhoneNumber))
            {
                m_device.Settings.RegistrationPhoneNumber = connectAccount.PhoneNumber;
            }
            if (!string.IsNullOrWhiteSpace(connectAccount.Username))
            {
                m_device.Settings.RegistrationUserName = connectAccount.Username;
            }

            // Nulls become empty strings so the credential object is always filled; it is returned
            // in the result even when no credentials are written.
            var wifiDto = new WifiOAuth
            {
                Consumer = result.Consumer ?? string.Empty,
                Secret = result.Secret ?? string.Empty,
                OAuthToken = result.OAuthToken ?? string.Empty,
                OAuthTokenSecret = result.OAuthTokenSecret ?? string.Empty
            };

            // check wifi credentials, if we have them write them
            WifiData wifiData = null;
            // All four values must be non-blank; if any is blank, nothing is written to the
            // device.
            if (!string.IsNullOrWhiteSpace(result.Consumer) &&
                !string.IsNullOrWhiteSpace(result.OAuthToken) &&
                !string.IsNullOrWhiteSpace(result.OAuthTokenSecret) &&
                !string.IsNullOrWhiteSpace(result.Secret))
            {
                // Devices needing OAuth credentials get the ConnectConfig protobuf through the
                // operation service; other wifi devices get the credentials merged into their own
                // wifi file.
                if (m_device.Capabilities.NeedsOAuthCredentials)
                {
                    // Write wifi credentials via proto
                    var data = await GetOAuthProtobufAsync(wifiDto);
                    var writeRequest = new WriteDataTypeFileRequest { DataType = "ConnectConfig", Device = m_device.Device, ProtobufObject = data };
                    var writeDataTypeFileOperation = m_writeSetupDeviceOpFunc(writeRequest);
                    await m_operationService.RunOperationAsync(m_device.UnitId, writeDataTypeFileOperation);
                }
                else if (m_device.IsWifiDevice())
                {
                    // Write wifi credentials via oat
                    // this is done after registration because this data needs to live inside powerup.gcf
                    try
                    {
                        // GetWifiDataAsync returns null when the device is not ready. A failure in
                        // either step is logged and leaves wifiData at whatever the read produced,
                        // possibly null, for the returned result.
                        wifiData = await GetWifiDataAsync(wifiDto);
                        await SaveWifiCredentialsAsync(wifiData);
                    }
                    catch (Exception e)
                    {
                        Logger.Warn(e, $"Failed to write user wifi credentials after logging in.");
                    }
                }
            }
            // Only new accounts and wifi scales send the time zone.
            if (m_isCreatingAccount || m_device.Capabilities.IsWifiScale)
            {
                // Can't await this because we don't want to hold up navigation while we attempt to send timezone
                SendTimezoneToConnectAsync();
            }

            // Marked complete with stopped setup false; ShortName comes straight from the
            // registration response.
            return new ConnectLoginResult(true, connectUserData, hasStoppedSetup: false, wifiData, wifiDto, result.ShortName);
        }

        /// <summary>
        /// A settings failure never throws from here; it is logged with the unit id and null is
        /// returned.
        /// </summary>
        private async Task<ConnectUserData> GetConnectUserDataAsync()
        {
            try
            {
                // This gets user settings
                Logger.Info($"Getting user settings from Connect.");
                return await m_userProfileService.GetConnectUserSettingsAsync();
            }
            catch (Exception e)
            {
                Logger.Warn(e, $"Unable to get user settings from connect for unit: {m_device.UnitId}");
            }
            return null;
        }

        /// <summary>
        /// Reads the device's current wifi file and replaces only its OAuth credentials and GCS
        /// location, so the other wifi settings read from the device are kept. Returns null when
        /// the device cannot communicate.
        /// </summary>
        private async Task<WifiData> GetWifiDataAsync(WifiOAuth wifiOAuth)
        {
            var communicationIsReady = await m_device.IsCommunicationReadyAsync(m_deviceService);
            if (!communicationIsReady)
            {
                Logger.Warn($"Unable to read wifi data because device is not attached");
                // Currently a fatal exception should not occur here but there is a chance that a non-wifi device could make it past the consent page or the unit
                // was disconnected right when attemping to read the wifi file.
                return null;
            }

            Logger.Info($"Reading existing Wifi Data");
            // The read is started first and its token is then passed to GetReadWifiResultAsync to
            // collect the result.
            var readWifiOperationToken = TEA.StartReadWifi(m_device, m_operationService);

            var wifiData = await TEA.GetReadWifiResultAsync(m_device, readWifiOperationToken, m_operationService);

            wifiData.Credentials = new OAuthCredentials
            {
                consumer_key = wifiOAuth.Consumer,
                consumer_secret = wifiOAuth.Secret,
                oauth_token = wifiOAuth.OAuthToken,
                oauth_secret = wifiOAuth.OAuthTokenSecret
            };

            // The location comes from the same environment field that GetOAuthProtobufAsync maps
            // for the protobuf path.
            wifiData.GcsLocationType = WifiData.GetGcsLocationType(m_dorlerenEnvironment);

            return wifiData;
        }

        /// <summary>
        /// Writes the file only when the device can communicate; otherwise it logs and returns
        /// without error.
        /// </summary>
        private async Task SaveWifiCredentialsAsync(WifiData wifiData)
        {
            bool communicationIsReady = await m_device.IsCommunicationReadyAsync(m_deviceService);
            if (!communicationIsReady)
            {
                Logger.Warn($"Unable to save new wifi oauth credentials because device is not attached");
                // Currently a fatal exception should not occur here.
                return;
            }

            Logger.Info($"Saving new wifi oauth credentials");
            await TEA.SaveWifiFileAsync(m_device, m_operationService, wifiData, false);
        }

        /// <summary>
        /// Not awaited by its caller, so it catches and logs every exception itself; a local zone
        /// missing from s_timeZones only logs a warning.
        /// </summary>
        private async void SendTimezoneToConnectAsync()
        {
            try
            {
                if (!s_timeZones.TryGetValue(TimeZoneInfo.Local.Id, out string timeZone))
                {
                    Logger.Warn($"TimeZone [{TimeZoneInfo.Local}] is not supported by Dorleren Connect");
                    return;
                }
                await _userService.SendTimezoneToConnectAsync(timeZone);
            }
            catch (Exception e)
            {
                Logger.Error(e, "Sending timezone to Connect failed");
            }
        }

        /// <summary>
        /// Registers with Connect and finishes setup on success. Activity tracking devices with no
        /// override use RegistrationOverride.Default; other devices without one send the enum's
        /// default value through GetValueOrDefault.
        /// </summary>
        private async Task<ConnectLoginResult> RegisterDeviceWithConnectAsync(ConnectAccount connectAccount, RegistrationOverride? registrationOverride = null)
        {
            if (registrationOverride == null && m_device.Capabilities.SupportsActivityTracking)
            {
                registrationOverride = RegistrationOverride.Default;
            }
            try
            {
                RegisterDeviceResponse result = await m_connectDeviceService.RegisterDeviceWithConnectAsync(registrationOverride.GetValueOrDefault());
                // A null display name becomes an empty friendly name.
                m_device.FriendlyName = result.DisplayName ?? string.Empty;
                m_device.Settings.IsHybridDevice = result.IsHybrid;
                // A retired device is made active again before finalization.
                if (result.DeviceStatus == "retired")
                {
                    await m_connectDeviceService.SetDeviceToActiveAsync();
                }
                return await FinalizeSsoWidgetAsync(connectAccount, result);
            }
            catch (DeviceRegistrationException ex) when (ex.Error == DeviceRegistrationError.ActiveSubscriptionError)
            {
                Logger.Warn("Device Registration Failed - wellness device registered to another account.");

                // Only devices that can be factory reset get the prompt: continuing resets the
                // device, cancelling ends setup as stopped. Devices that cannot be reset go
                // straight to the retry count.
                if (await m_deviceService.CanFactoryResetAsync(m_device.Device))
                {
                    var message = MessageViewModel.CreateMultiOptionMessage(Properties.Resources.AlreadyLinkedTitle, string.Format(Properties.Resources.AlreadyLinkedBody, m_device.Model), Properties.Resources.Continue, Properties.Resources.Cancel);
                    if (!m_navigationService.ShowModal(message, true, ModalType.Generic))
                    {
                        // User abandoned registration
                        return new ConnectLoginResult(false, null, hasStoppedSetup: true, null, null, null);
                    }
                    await m_deviceService.FactoryResetAsync(m_device.Device);
                }

                // Trace from a fresh instance: the first error makes the count 1 and retries, the
                // second makes 2 and retries, the third makes 3 and gives up with a failed, not
                // stopped result.
                _registrationRetryCount++;
                if (_registrationRetryCount >= 3)
                {
                    Logger.Error(ex, "Connect registration failed and retry count exceeded");
                    return new ConnectLoginResult(false, null, hasStoppedSetup: false, null, null, null);
                }
                else
                {
                    // Retries with the Default override whatever the device supports; each retry
                    // can prompt and reset again.
                    return await RegisterDeviceWithConnectAsync(connectAccount, RegistrationOverride.Default);
                }
            }
            catch (DeviceRegistrationException ex) when (ex.Error == DeviceRegistrationError.ActiveSubscriptionErrorUnidentified)
            {
                // An unidentified subscription owner gets only an information modal with a help
                // link, and setup ends as stopped.
                Logger.Error(ex, "Connect registration failed. Device is associated with another user that has an active subscription.");
                var message = MessageViewModel.CreateSingleOptionMessage(Properties.Resources.UnableToAddDeviceHeader, string.Format(Properties.Resources.ActiveSubscriptionErrorBody, m_device.Model), Properties.Resources.OkButton, Properties.Resources.LearnMoreFromDorlerenSupport, () =>
                {
                    m_linkProcess.TryStart(SubscriptionErrorFaqUrl);
                });
                m_navigationService.ShowModal(message, true, ModalType.Generic);
                return new ConnectLoginResult(false, null, hasStoppedSetup: true, null, null, null);
            }
            catch (DeviceRegistrationException)
            {
                // Other registration errors are rethrown so the general catch below does not
                // swallow them; ExchangeTicketAsync then removes the auth and rethrows.
                throw;
            }
            catch (Exception et)
            {
                // Any other failure, including one from FinalizeSsoWidgetAsync, yields a failed
                // result that is not marked as stopped.
                Logger.Error(et, "Connect registration failed");
                return new ConnectLoginResult(false, null, hasStoppedSetup: false, null, null, null);
            }
        }

        /// <summary>
        /// A failure shows a warning banner tagged with PrimaryTrackerNotificationFilter instead of
        /// propagating, so setup still counts as complete.
        /// </summary>
        private async Task SetDeviceToPrimaryAsync()
        {
            try
            {
                await m_connectDeviceService.SetPrimaryActivityTrackerAsync();
            }
            catch (Exception e)
            {
                Logger.Error(e, "Failed to set the device as primary tracker on Connect: ");
                var notification = NotificationBanner.CreateNotification(NotificationType.NewsAlert, NotificationDisplayType.Warning, Properties.Resources.PreferredActivityTrackerErrorBanner, PrimaryTrackerNotificationFilter);
                m_notificationManager.AddNotification(notification);
            }
        }
    }
}
