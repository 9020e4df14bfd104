using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Autofac;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Repositories;
using Dorleren.Omt.Express.Sync;
using Dorleren.Omt.Express.UI;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Updates.WebInstall;
using Dorleren.Omt.Express.Util;
using Dorleren.Omt.Service.Account;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Shared;
using Dorleren.Omt.Service.Shared.Locale;
using Dorleren.Omt.Service.Shared.Sync;
using Dorleren.Omt.Service.Subscription;
using Networking;
using Networking.Auth;
using Networking.OAuth;
using Networking.Omt;
using NLog;

namespace Dorleren.Omt.Express
{
    /// <summary>
    /// Responsible for handling incoming messages from the message service and responding
    /// to them appropriately.
    /// </summary>
    public class MessageHandler : IStartable, IDisposable
    {
        /// <summary>
        /// Set while a launch link is being handled and cleared by every handler when it finishes,
        /// so links arriving in the meantime are dropped rather than queued.
        /// </summary>
        private readonly Logger m_logger = LogManager.GetCurrentClassLogger();
        private readonly IDeviceService m_deviceService;
        private readonly IDeviceRepository m_deviceRepository;
        private readonly INavigationService m_navigationService;
        private readonly IAccountService m_accountService;
        private readonly INotificationManager m_notificationManager;
        private readonly ISubService m_subService;
        private readonly HttpClient m_httpClient;
        private readonly Func<MainWindow> m_mainWindowFactory;
        private readonly Func<WebInstallInfo, WebInstallLandingViewModel> m_webInstallFactory;
        private readonly Func<CustomerGuid, IMarineChartService> _marineChartServiceFactory;
        private readonly IAuthDataProvider _authProvider;
        private readonly IAuthManager _authManager;
        private readonly ITicketExchanger _ticketExchanger;
        private readonly WebInstallHelper m_webInstallHelper;
        private readonly DeviceCommunicationHelper m_communicationHelper;
        private readonly IClientSyncHelper m_syncHelper;
        private bool m_isRespondingToLaunchMessage;

        /// <summary>
        /// The first twelve dependencies are null-checked and throw; the chart factory and the auth
        /// and ticket services are stored as given, so a null one only fails when a fleet login
        /// link uses it.
        /// </summary>
        public MessageHandler(IDeviceService deviceService, IDeviceRepository deviceRepository,
                              INavigationService navigationService, IAccountService accountService,
                              INotificationManager notificationManager, ISubService subService, HttpClient httpClient,
                              WebInstallHelper webInstallHelper,
                              IClientSyncHelper syncHelper, DeviceCommunicationHelper communicationHelper,
                              Func<MainWindow> mainWindowFactory,
                              Func<WebInstallInfo, WebInstallLandingViewModel> webInstallFactory, Func<CustomerGuid, IMarineChartService> marineChartServiceFactory, IAuthDataProvider authProvider, IAuthManager authManager, ITicketExchanger ticketExchanger)
        {
            m_deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            m_deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
            m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            m_accountService = accountService ?? throw new ArgumentNullException(nameof(accountService));
            m_notificationManager = notificationManager ?? throw new ArgumentNullException(nameof(notificationManager));
            m_subService = subService ?? throw new ArgumentNullException(nameof(subService));
            m_httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
            m_webInstallHelper = webInstallHelper ?? throw new ArgumentNullException(nameof(webInstallHelper));
            m_communicationHelper = communicationHelper ?? throw new ArgumentNullException(nameof(communicationHelper));
            m_syncHelper = syncHelper ?? throw new ArgumentNullException(nameof(syncHelper));
            m_mainWindowFactory = mainWindowFactory ?? throw new ArgumentNullException(nameof(mainWindowFactory));
            m_webInstallFactory = webInstallFactory ?? throw new ArgumentNullException(nameof(webInstallFactory));
            _marineChartServiceFactory = marineChartServiceFactory;
            _authProvider = authProvider;
            _authManager = authManager;
            _ticketExchanger = ticketExchanger;
        }

        /// <summary>
        /// Register message handler.
        /// </summary>
        public void Start()
        {
            // Start and Dispose must pair with the same OnMessage delegate so that Unsubscribe
            // removes this subscription.
            m_subService.Subscribe<Message>(OnMessage);
        }

        /// <summary>
        /// Unregister message handler.
        /// </summary>
        public void Dispose()
        {
            m_subService.Unsubscribe<Message>(OnMessage);
        }

        /// <summary>
        /// Receive messages over the message service and handle appropriately.
        /// </summary>
        /// <param name="message">Message instance.</param>
        private void OnMessage(Message message)
        {
            // Blank messages and messages that arrive while an earlier link is still being handled
            // are ignored, not queued.
            if (string.IsNullOrWhiteSpace(message.Value) || m_isRespondingToLaunchMessage)
            {
                return;
            }

            // Values that do not parse as an absolute URI are dropped without touching the window
            // or the busy flag.
            if (Uri.TryCreate(message.Value, UriKind.Absolute, out var launchLink))
            {
                // Window creation, navigation and the busy flag are all touched on the UI
                // dispatcher, so the flag is only read and written from one thread after this
                // point.
                System.Windows.Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    // If Express window is closed, create a new main window
                    if (System.Windows.Application.Current.MainWindow == null)
                    {
                        var mainWindow = m_mainWindowFactory();
                        mainWindow.Show();
                    }

                    // Set only after a window exists; every branch below must clear it, either
                    // directly or in its handler's completion path, or all later links are
                    // ignored.
                    m_isRespondingToLaunchMessage = true;

                    // Bring Express window to the front, even if it is not the active window
                    Messenger.Default.Send("BringWindowToFront");

                    // Parsed once here for the two schemes that only need the query; the express
                    // scheme branch also uses the host, so it parses its own copy.
                    var queryParams = launchLink.ParseQueryString();
                    if (launchLink.Scheme == "connectagent")
                    {
                        // Attempt to navigate to the device launched via URL. Start to Sync after navigate successfully
                        _ = HandleLaunchUriAsync(queryParams, shouldSync: true);
                    }
                    else if (launchLink.Scheme == "garminexpress")
                    {
                        // The "launch" and "manifestupdate" hosts clear the busy flag when they
                        // finish; any other host clears it at once.
                        HandleExpressLaunchUri(launchLink);
                    }
                    else if ("basiclaunch" == launchLink.Scheme)
                    {
                        // Similar to above, attempt to navigate to the device when launched via URL.
                        _ = HandleLaunchUriAsync(queryParams, shouldSync: true);
                    }
                    else
                    {
                        // An unknown scheme does no work, so the flag is released at once.
                        m_isRespondingToLaunchMessage = false;
                    }
                });
            }
        }

        /// <summary>
        /// Handle an express specific launch URI. Can launch express to a device or launch a web install.
        /// </summary>
        /// <param name="launchLink">Launch URI.</param>
        private void HandleExpressLaunchUri(Uri launchLink)
        {
            // Host matching is case-insensitive, so "Launch" and "LAUNCH" take the same branch as
            // "launch".
            var queryParams = launchLink.ParseQueryString();
            switch (launchLink.Host.ToLowerInvariant())
            {
                case "launch":
                    // Attempt to navigate to the device launched via URL. No sync since this link may be used by non-dorleren/third-party apps.
                    _ = HandleLaunchUriAsync(queryParams, shouldSync: false);
                    break;
                case "manifestupdate":
                    // Only the "launch" and "manifestupdate" hosts are handled; any other host
                    // resets the busy flag in the default case.
                    HandleManifestUpdateUri(queryParams);
                    break;
                default:
                    m_isRespondingToLaunchMessage = false;
                    break;
            }
        }

        /// <summary>
        /// Attempt to perform a web install from the query parameters in the manifest update URI.
        /// </summary>
        /// <param name="queryParams">Query parameters of the URI.</param>
        private void HandleManifestUpdateUri(System.Collections.Specialized.NameValueCollection queryParams)
        {
            // Only the first manifestUrl value is used; a missing parameter gives null here, which
            // is handled below.
            var manifestUrlParam = WebUtility.UrlDecode(queryParams.GetValues("manifestUrl")?.FirstOrDefault());

            // Without a manifest URL there is nothing to install, so the error modal is shown and
            // the busy flag released before returning.
            if (manifestUrlParam == null)
            {
                m_webInstallHelper.ShowGenericManifestErrorModal();
                m_isRespondingToLaunchMessage = false;
                return;
            }

            // A value that is not a valid absolute URI shows the error modal and releases the
            // busy flag before returning.
            if (!Uri.TryCreate(manifestUrlParam, UriKind.Absolute, out var manifestUrl))
            {
                m_webInstallHelper.ShowGenericManifestErrorModal();
                m_isRespondingToLaunchMessage = false;
                return;
            }

            DispatcherHelper.CheckBeginInvokeOnUI(async () =>
            {
                try
                {
                    // Manifest url must be https before downloading any part of the web install
                    if (manifestUrl.Scheme != Uri.UriSchemeHttps)
                    {
                        // Thrown rather than returned so the catch below logs it and shows the
                        // same error modal as a failed download.
                        throw new WebException("The manifest url must be secure.");
                    }

                    WebInstallInfo webInstallInfo = await m_webInstallHelper.GetInstallInfoAsync(manifestUrl);

                    if (webInstallInfo != null)
                    {
                        // The view model is only shown after its Initialization task completes, so
                        // a failure there reaches the catch and shows the error modal instead of a
                        // half-loaded dialog.
                        var webInstallViewModel = m_webInstallFactory(webInstallInfo);
                        await webInstallViewModel.Initialization;

                        m_navigationService.ShowModal(webInstallViewModel, true);
                    }
                }
                catch (Exception ex)
                {
                    m_logger.Warn(ex, $"Could not start web install using manifest from: {manifestUrl}");
                    m_webInstallHelper.ShowGenericManifestErrorModal();
                }

                // Runs after both success and failure, because the catch does not rethrow.
                m_isRespondingToLaunchMessage = false;
            });
        }

        /// <summary>
        /// Attempt to navigate to a device or account and possibly sync based on a uri being launched while express is running.
        /// </summary>
        /// <param name="queryParams">Query parameters of the URI.</param>
        /// <param name="shouldSync">Indicates if express should also start a sync automatically when navigating to a device.</param>
        private async Task HandleLaunchUriAsync(System.Collections.Specialized.NameValueCollection queryParams, bool shouldSync)
        {
            try
            {
                // A parseable deviceId takes priority; the login token branch runs only when
                // deviceId is missing or not a uint.
                if (uint.TryParse(queryParams.GetValues("deviceId")?.FirstOrDefault(), out uint unitId))
                {
                    var device = (await m_deviceRepository.GetAllDevicesAsync()).FirstOrDefault(x => x.UnitId == unitId);

                    if (device == null)
                    {
                        m_logger.Info($"Couldn't navigate to launch device {unitId}. Does not exist.");
                        // The finally below still clears the busy flag on this early return.
                        return;
                    }

                    // Sync is attempted only when navigation succeeded, so a busy or disabled
                    // dashboard never gets a background sync.
                    if (TryNavigateToDevice(device) && shouldSync)
                    {
                        await StartSyncForDeviceAsync(device);
                    }
                }
                else if (!String.IsNullOrWhiteSpace(queryParams.GetValues("logintoken")?.FirstOrDefault())
                      && !String.IsNullOrWhiteSpace(queryParams.GetValues("service")?.FirstOrDefault()))
                {
                    // The fleet app sends this to us when it wants us to log in with it; therefore we don't sync, we just navigate to the main dashboard.
                    var loginWaitViewModel = GetLaunchAccountAsync(queryParams.GetValues("logintoken")?.FirstOrDefault(), queryParams.GetValues("service")?.FirstOrDefault());
                    var waitModalVm = new WaitModalViewModel(loginWaitViewModel);
                    m_navigationService.ShowModal(waitModalVm, false);
                    // A null account means the token exchange or account lookup failed; those
                    // paths log and return null, so nothing is navigated.
                    var account = await loginWaitViewModel;

                    if (account != null)
                    {
                        m_navigationService.NavigateToDashboard(account);
                    }
                }
            }
            finally
            {
                // Always cleared here, including when an exception propagates, so one failed link
                // does not block later ones.
                m_isRespondingToLaunchMessage = false;
            }
        }

        /// <summary>
        /// Start sync for a device if it's a ConnectV3 device
        /// </summary>
        /// <param name="device">device.</param>
        /// <returns>Task.</returns>
        private async Task StartSyncForDeviceAsync(IClientDevice device)
        {
            bool hasConnectAuth = _authProvider.HasConnectAuth(new UnitId(device.UnitId));
            // Needs stored connect auth for the unit and both connect and update support; anything
            // else skips sync without any error.
            if (hasConnectAuth && device.Capabilities.SupportsConnect && device.Capabilities.SupportsUpdates)
            {
                // 1. blackout so that we don't start a sync automatically
                // 2. trigger sync from partner app
                m_syncHelper.BlackoutDevice(device.Device);

                var comReady = await device.IsCommunicationReadyAsync(m_deviceService);
                if (!comReady)
                {
                    // Only when the first check fails does this try to establish communication,
                    // which may take longer.
                    comReady = await m_communicationHelper.EnsureCommunicationAsync(device);
                }

                try
                {
                    if (!comReady)
                    {
                        // Returning inside the try still runs the finally, so the blackout is
                        // cleared even when the device never becomes ready.
                        return;
                    }

                    var getSyncablesResponse = await m_syncHelper.GetAutoSyncablesAsync(device);
                    var syncRequest = new ClientSyncRequest()
                    {
                        Device = device,
                        IsAutomatic = true,
                        Software = getSyncablesResponse.Softwares,
                        IqItems = getSyncablesResponse.IqItems,
                        DirectSyncs = getSyncablesResponse.DirectSyncs,
                    };
                    await m_syncHelper.StartSyncAsync(syncRequest);
                }
                catch (Exception ex)
                {
                    // Sync failures are logged and swallowed so the launch handler's finally still
                    // runs normally.
                    m_logger.Warn(ex, "Launch to device sync failed.");
                }
                finally
                {
                    // Clearing the blackout in finally means a failed or skipped sync never leaves
                    // the device excluded from later automatic syncs.
                    m_syncHelper.ClearBlackout(device.Device);
                }
            }
        }

        /// <summary>
        /// Attempt to navigate to a device.
        /// </summary>
        /// <param name="device">The device to navigate to from the launch uri.</param>
        private bool TryNavigateToDevice(IClientDevice device)
        {
            bool shouldStartSync = false;

            try
            {
                var navigationArgs = new NavigationArgs(shouldAnimate: false, requestType: NavigationRequestType.LaunchedFromUrl, isUserInitiated: true);
                var dashboardVm = m_navigationService.NavigateToDashboard(device, navigationArgs);

                // A null dashboard means navigation is currently disabled; the user sees a busy
                // message and the caller skips sync.
                if (dashboardVm == null)
                {
                    m_logger.Info("Couldn't navigate to device because navigation is disabled.");
                    var deviceBusyVm = MessageViewModel.CreateSingleOptionMessage(
                        Properties.Resources.SyncErrorTitle,
                        String.Format(Properties.Resources.SyncErrorBusy, device.Model),
                        Properties.Resources.OkButton);

                    m_navigationService.ShowModal(deviceBusyVm, true);
                    return shouldStartSync;
                }
                shouldStartSync = true;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and reported as false, so the caller skips sync instead of
                // failing the launch.
                m_logger.Error(ex, "Launch to " + (device?.Model ?? "-") + " failed.");
            }
            return shouldStartSync;
        }

        /// <summary>
        /// Get's the account from the login token and checks if the account has IT services data, then logs the customer into express.
        /// </summary>
        /// <param name="token">The token sent.</param>
        /// <param name="service">The IT Service that sent the token.</param>
        private async Task<IAccount> GetLaunchAccountAsync(string token, string service)
        {
            IAccount account = null;

            var auth = await GetITServicesDataAsync(token, service);

            // A null auth means the SSO exchange gave no ticket or failed; the method then returns
            // null and no account is looked up.
            if (auth != null)
            {
                try
                {
                    var accountService = m_accountService;
                    account = await accountService.GetAccountAsync(new CustomerGuid(auth.CustomerId));
                    if (account == null)
                    {
                        m_logger.Info($"Failed to navigate to launch account. Does not exist.");
                        return null;
                    }
                    else
                    {
                        // The charts call runs only for an existing account; if it throws, the
                        // catch below logs it but the account already found is still returned.
                        await _marineChartServiceFactory(new CustomerGuid(new Guid(account.CustomerGuid))).GetChartsForCustomerAsync(LocaleHelper.GetDorlerenLocale(account.Country.Locale), false);
                    }
                }
                catch (Exception ex)
                {
                    m_logger.Warn(ex, $"Error occured attempting to get account {auth.CustomerId} for launch uri.");
                }
            }

            return account;
        }

        /// <summary>
        /// Get's a GUID-formatted version of an account ID from the login token.
        /// </summary>
        /// <param name="token">The token sent.</param>
        /// <param name="service">The IT Service that sent the token.</param>
        private async Task<ITAuth> GetITServicesDataAsync(string token, string service)
        {
            // The token is appended unencoded while the service is URL-encoded, so a token
            // containing '&' or '=' changes the query sent.
            var urlTicket = new Uri(new Uri(Overrides.SsoBaseUrl), "/sso/login?logintoken=" + token + "&service=" + WebUtility.UrlEncode(service));

            var ticketResponse = await m_httpClient.GetAsync(urlTicket);
            ticketResponse.EnsureSuccessStatusCode();

            // This reads the query of the final request URI after any redirects, which is where
            // the ticket parameter is expected.
            string resultQuery = ticketResponse.RequestMessage.RequestUri.Query.Trim();
            if (string.IsNullOrEmpty(resultQuery))
            {
                return null;
            }

            // resultQuery starts with a "?" so remove it
            var addressParams = resultQuery.Substring(1, resultQuery.Length - 1).Split('&');
            var serviceURL = new Uri(new Uri(Overrides.SsoBaseUrl), "/sso/embed").AbsoluteUri;
            var ticket = String.Empty;

            // Parse the results to get the ticket
            foreach (var param in addressParams)
            {
                // Splitting on '=' keeps only the text before a second '='; with "ticket=a=b" the
                // ticket becomes "a".
                var tokens = param.Split('=');
                if (tokens.Length >= 2)
                {
                    var paramName = tokens[0];
                    var paramValue = tokens[1];

                    if (paramName == "ticket")
                    {
                        // If several ticket parameters appear, the last one wins.
                        ticket = paramValue;
                    }
                }
            }

            if(string.IsNullOrEmpty(ticket))
            {
                return null;
            }

            try
            {
                // The service URL must be the SSO embed address built above, so it matches the
                // service the ticket is validated against.
                var auth = await _ticketExchanger.GetITAuthAsync(new ServiceTicket(ticket, serviceURL));
                // The exchanged auth is registered with the auth manager before it is returned, so
                // later account calls can use it.
                _authManager.AddExistingAuth(auth);
                return auth;
            }
            catch (Exception ex)
            {
                m_logger.Warn(ex, "Failed to exchange ticket");
            }

            return null;
        }
    }
}
