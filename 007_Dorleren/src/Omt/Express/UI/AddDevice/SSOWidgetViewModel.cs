using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Awesomium.Core;
using GalaSoft.MvvmLight.Messaging;
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Common;
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Unit;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Wifi;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Shared.Locale;
using Dorleren.Omt.Service.Shared.Net;
using Dorleren.Omt.Util;
using Dorleren.Omt.Util.Net.OAuth;
using Newtonsoft.Json;
using Networking.Connect.Dto.UserProfileService;
using Networking.Connect.Dto.DeviceService;

namespace Dorleren.Omt.Express.UI.AddDevice
{
    /// <summary>
    /// Handles the SSO web control displayed in the device wizard and the registration of the device afterwards.
    /// </summary>
    public class SSOWidgetViewModel : DialogViewModelBase<SSOLoginResult>
    {
        /// <summary>
        /// Inner handler for every HttpClient built here. It is passed directly for the ticket
        /// exchange and the unit lookup, and it is wrapped in an OAuthHandler for the calls made
        /// with account tokens.
        /// </summary>
        private readonly HttpMessageHandler m_httpHandler;
        /// <summary>
        /// Receives the Connect user settings and a flag telling whether they were fetched;
        /// FinalizeSsoWidgetAsync fills in both.
        /// </summary>
        private readonly PendingDevice m_pendingDevice;
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Token pair from the ticket exchange. RegisterDevice creates it with an empty username
        /// and user id 0, and GetConnectAccountAsync replaces it with one that carries the
        /// account's username and id. Each OAuthHandler built after the exchange takes the current
        /// value.
        /// </summary>
        private OAuthData m_oAuthData;
        /// <summary>
        /// Account email read by GetConnectAccountAsync. It stays null when the account reply has
        /// no account, and then the device's registration email is left unchanged.
        /// </summary>
        private string m_accountEmail;

        private readonly INavigationService m_navService;
        private readonly IOperationService m_operationService;
        private readonly IDeviceService m_deviceService;
        /// <summary>
        /// Builds the override choice dialog from the allowed override options and the model name
        /// of the device that is already registered to the account.
        /// </summary>
        private readonly Func<RegistrationOverrideOptions[], string, WellnessDeviceSelectionViewModel> m_wellnessSelectionFactory;

        private readonly IClientDevice m_device;

        private bool m_isLoading;
        /// <summary>
        /// Ticket and service URL from browser URLs whose query carried them. Neither is cleared
        /// between navigations, so a later URL that holds only one of them is paired with the
        /// earlier value of the other.
        /// </summary>
        private string m_serviceTicket;
        private string m_serviceUrl;

        /// <summary>
        /// True while the device is being registered, false otherwise
        /// </summary>
        public bool IsRegistering { get; private set; }

        /// <summary>
        /// True if the device is done loading (browser showing) false otherwise
        /// </summary>
        public bool IsLoading
        {
            get { return m_isLoading; }
            set
            {
                // The change notification is raised only on a real change, so setting the same
                // value twice does not update bindings again.
                if (m_isLoading != value)
                {
                    m_isLoading = value;
                    RaisePropertyChanged(() => IsLoading);
                }
            }
        }

        /// <summary>
        /// Last ticket handed to RegisterDevice. A URL that repeats this ticket is ignored, and
        /// ResetWidget empties the field so a fresh sign-in can register again.
        /// </summary>
        private string m_previousServiceTicket = string.Empty;

        /// <summary>
        /// The URL of the SSO control used for the displayed UI
        /// </summary>
        public string SSOUrl
        {
            get
            {
                const string cssUrl = "http://static.cdn.example/express/gauth-windows-1.0.min.css";
                // Placeholders: {0} is the locale, {1} CanCreateAccount, {2} IsCreatingAccount and
                // {3} the style sheet URL. Booleans format as True or False, so with
                // CanCreateAccount true and IsCreatingAccount false the query reads
                // createAccountShown=True&openCreateAccount=False.
                const string urlParams = "embed?clientId=YOUR_CLIENT_ID" +
                                    "&socialEnabled=true" +
                                    "&locale={0}" +
                                    "&reauth=true" +
                                    "&createAccountShown={1}" +
                                    "&openCreateAccount={2}" +
                                    "&usernameShown=false" +
                                    "&displayNameShown=true" +
                                    "&cssUrl={3}";

                // The parameters are appended to SsoBaseUrl with no separator, so the base value
                // decides where 'embed' lands in the path.
                string url = Overrides.SsoBaseUrl + urlParams;
                string locale = LocaleHelper.GetDorlerenLocale();

                // The URL is rebuilt on every read, so the current locale and flags apply each
                // time it is read. Setting the two flags raises no change notification by itself.
                return string.Format(url, locale, CanCreateAccount, IsCreatingAccount, cssUrl);
            }
        }

        /// <summary>
        /// True if the control is directed to create account
        /// </summary>
        public bool IsCreatingAccount { get; set; }

        /// <summary>
        /// True if the control is allowed to create account
        /// </summary>
        public bool CanCreateAccount { get; set; }

        /// <summary>
        /// Raised when the registration has completed.
        /// </summary>
        public event EventHandler<EventArgs> OnComplete;

        /// <summary>
        /// Raised when the dialog has been canceled.
        /// </summary>
        public event EventHandler OnCanceled;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="device">The Device testing against.</param>
        /// <param name="httpHandler">The HTTP handler</param>
        /// <param name="navService">The navigation service.</param>
        /// <param name="opService">The operation service.</param>
        /// <param name="deviceService">The device service.</param>
        /// <param name="wellnessSelectionFactory">The wellness device selection factory.</param>
        /// <param name="pendingDevice">The pending device.</param>
        public SSOWidgetViewModel(IClientDevice device, HttpMessageHandler httpHandler, INavigationService navService, IOperationService opService, IDeviceService deviceService, Func<RegistrationOverrideOptions[], string, WellnessDeviceSelectionViewModel> wellnessSelectionFactory, PendingDevice pendingDevice)
        {
            // Every dependency is required. The first null found throws ArgumentNullException
            // naming that parameter, before any field is set.
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            if (httpHandler == null)
            {
                throw new ArgumentNullException("httpHandler");
            }

            if (navService == null)
            {
                throw new ArgumentNullException("navService");
            }

            if (opService == null)
            {
                throw new ArgumentNullException("opService");
            }

            if (deviceService == null)
            {
                throw new ArgumentNullException("deviceService");
            }

            if(wellnessSelectionFactory == null)
            {
                throw new ArgumentNullException("wellnessSelectionFactory");
            }

            if (pendingDevice == null)
            {
                throw new ArgumentNullException("pendingDevice");
            }

            m_device = device;
            m_navService = navService;
            m_operationService = opService;
            m_deviceService = deviceService;
            m_httpHandler = httpHandler;
            m_wellnessSelectionFactory = wellnessSelectionFactory;
            m_pendingDevice = pendingDevice;

            // The view starts in the loading state; ResetWidget sets it back to false.
            IsLoading = true;
            IsRegistering = false;
        }

        /// <summary>
        /// Handles the loading frame completion of the web control in SSO.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="LoadingFrameEventArgs" /> instance containing the event data.</param>
        public async void OnLoadingFrame(object sender, LoadingFrameEventArgs e)
        {
            // The loading-frame and address-change events feed the same URL parser. The call is
            // not awaited, so the handler returns at once while the parse and any registration
            // continue on their own.
            OnNavigatingAsync(e.Url);
        }

        /// <summary>
        /// Navigations to the specified sender on according to the URL of the SSO control.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="UrlEventArgs" /> instance containing the event data.</param>
        public async void OnAddressChanged(object sender, UrlEventArgs e)
        {
            // Same path as OnLoadingFrame. A ticket seen by both events is registered only once
            // because of the previous-ticket check.
            OnNavigatingAsync(e.Url);
        }

        /// <summary>
        /// Called when [navigating asynchronous].
        /// </summary>
        /// <param name="url">The URL.</param>
        public async void OnNavigatingAsync(Uri url)
        {
            string query;

            // Uri.Query includes the leading '?', or is empty when the URL has no query; in that
            // case nothing happens.
            query = url.Query.Trim();
            if (!string.IsNullOrEmpty(query))
            {
                // Drops the '?' and splits on '&'; each part is then split on '=', and only parts
                // with both a key and a value are used. For '?service=abc&ticket=T1&x', the
                // service URL becomes 'abc', the ticket 'T1', and 'x' is skipped. Values are taken
                // as raw text up to any next '=', with no URL decoding.
                string[] slist = query.Substring(1, query.Length - 1).Split('&');
                foreach (string parameter in slist)
                {
                    string[] keyValue = parameter.Split('=');
                    if (keyValue.Length >= 2)
                    {
                        string key = keyValue[0];
                        string value = keyValue[1];
                        // Only the 'service' and 'ticket' keys are kept. A later occurrence of a
                        // key in the same query overwrites an earlier one.
                        switch (key)
                        {
                            case "service":
                                {
                                    this.m_serviceUrl = value;
                                    continue;
                                }
                            case "ticket":
                                {
                                    this.m_serviceTicket = value;
                                    continue;
                                }
                        }
                    }
                }


                // Registration starts only when both values are present and the ticket differs
                // from the last one handled. The ticket is recorded before the await, so a second
                // event with the same URL does not start a parallel registration.
                if (!String.IsNullOrEmpty(m_serviceUrl) & !String.IsNullOrEmpty(m_serviceTicket) && !m_serviceTicket.Equals(m_previousServiceTicket))
                {
                    m_previousServiceTicket = m_serviceTicket;
                    await RegisterDevice();
                }
            }
        }

        /// <summary>
        /// Registers the device with Connect using the ticket from SSO Widget.
        /// </summary>
        private async Task RegisterDevice()
        {
            try
            {
                // Marks registration in progress. It is cleared after the Connect registration
                // pass, or by ResetWidget.
                IsRegistering = true;

                HttpClient httpClient = new HttpClient(m_httpHandler);
                // Relative path resolved against SyncBaseUrl. With no leading slash it replaces
                // the last segment of the base path, so a base ending in '/' keeps its full path.
                Uri uri = new Uri(new Uri(Overrides.SyncBaseUrl), "oauth-service/oauth/preauthorized");

                HttpRequestMessage httpRequest = new HttpRequestMessage(HttpMethod.Post, uri);
                // Form body that carries the service URL as login-url along with the ticket, both
                // inserted as read from the browser query.
                httpRequest.Content = new StringContent(String.Format("login-url={0}&ticket={1}", m_serviceUrl, m_serviceTicket));
                httpRequest.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");

                // The Authorization header is built from the request URI, the method name
                // ('POST'), and the same service URL and ticket as the body.
                OAuthRequestBuilder requestBuilder = new OAuthRequestBuilder(httpRequest.RequestUri);
                string method = httpRequest.Method.ToString();
                string signature = requestBuilder.GenerateSignatureWithTicket(method, m_serviceUrl, m_serviceTicket);
                string header = requestBuilder.GenerateHeader(signature);
                httpRequest.Headers.Add("Authorization", header);

                HttpResponseMessage response = await httpClient.SendAsync(httpRequest);
                // A non-success status throws here and reaches the catch below, which shows the
                // sign-in error.
                response.EnsureSuccessStatusCode();

                string responseResult = await response.Content.ReadAsStringAsync();
                string[] responseValues = responseResult.Split('&');
                // The reply is form-encoded text such as 'oauth_token=a&oauth_token_secret=b',
                // which becomes a dictionary with those two keys. A pair without '=', a repeated
                // key or a missing key throws, and the catch handles it.
                Dictionary<string, string> valuePairs = responseValues.Select(pair => pair.Split('=')).ToDictionary(pair => pair[0], pair => pair[1]);

                // Username and user id start as empty and 0; GetConnectAccountAsync fills them in.
                m_oAuthData = new OAuthData(valuePairs["oauth_token"], valuePairs["oauth_token_secret"], "", 0);

                // A blank token or secret ends the flow with the sign-in error instead of calling
                // Connect.
                if (m_oAuthData == null || string.IsNullOrWhiteSpace(m_oAuthData.Token) || string.IsNullOrWhiteSpace(m_oAuthData.TokenSecret))
                {
                    Logger.Info("OAuth Failed: token or secret was empty");
                    OnSsoFailure();
                    return;
                }

                // This must run before the device receives the OAuth data, because it replaces
                // m_oAuthData with a copy that carries the username and user id. Its exceptions
                // also reach the catch below.
                await GetConnectAccountAsync();

                m_device.OAuthData = m_oAuthData;

                // Not awaited, because it is async void. Its failures are handled by its own
                // catch, and RegisterDevice returns while registration continues.
                RegisterDeviceWithConnectAsync(RegistrationOverrideOptions.None);
            }
            catch (Exception e)
            {
                // Any exception from the exchange, the account lookup or the parsing ends here.
                Logger.Error("Failed to set OAuth data");
                Logger.Error(e);
                OnSsoFailure();
            }
        }

        /// <summary>
        /// Called when SSO fails.
        /// </summary>
        private void OnSsoFailure()
        {
            // Shows a single-button error dialog, then clears the widget state and cancels this
            // dialog.
            MessageViewModel messageVm = MessageViewModel.CreateSingleOptionMessage(Properties.Resources.ErrorConnectingToServers, Properties.Resources.ErrorUnableToSignIn, Properties.Resources.OkButton);
            m_navService.ShowModal(messageVm, true);

            ExitSso();
        }

        /// <summary>
        /// Resets the widget and cancels the dialog.
        /// </summary>
        private void ExitSso()
        {
            // Clears the fields and the ticket guard first, then uses the base-class cancel to
            // close the dialog.
            ResetWidget();
            CancelDialog();
        }

        /// <summary>
        /// Resets the Widget
        /// </summary>
        private void ResetWidget()
        {
            // The previous ticket is cleared too, so the next ticket from the page is accepted
            // even if it repeats the failed one.
            m_serviceTicket = string.Empty;
            m_serviceUrl = string.Empty;
            m_previousServiceTicket = string.Empty;
            // Sends an empty string under the 'RefreshSSOWidgetToken' token through the default
            // MVVM Light messenger; only recipients registered for that token receive it.
            Messenger.Default.Send(string.Empty, "RefreshSSOWidgetToken");
            IsRegistering = false;
            IsLoading = false;
        }

        /// <summary>
        /// Response of the device status update
        /// </summary>
        public class SetDeviceRetiredStatusResponse
        {
            /// <summary>
            /// JSON shape of a device status reply, read from the activeInd and deviceStatus keys.
            /// </summary>
            [JsonProperty("activeInd")]
            public int ActiveInd { get; set; }

            [JsonProperty("deviceStatus")]
            public string DeviceStatus { get; set; }
        }

        /// <summary>
        /// Body of the device status update
        /// </summary>
        public class SetDeviceRetiredBody
        {
            /// <summary>
            /// SetDeviceToActiveAsync serializes this as {"deviceStatus":"active"}.
            /// </summary>
            [JsonProperty("deviceStatus")]
            public string DeviceStatus { get; set; }
        }

        /// <summary>
        /// Sets the device to the active connect device if other devices are associated.
        /// </summary>
        /// <param name="result">The registration result for the device.</param>
        private async Task SelectActiveConnectDeviceAsync(SyncDeviceRegistration result)
        {
            // Reached for the UserHasAssociatedDeviceException error type. With no overrides
            // offered there is nothing to choose, so the flow fails; otherwise the user picks one.
            Logger.Warn("Device Registration Failed - A wellness device is already registered with Connect.");
            Logger.Warn("Available Overrides: {0}", result.Overrides);

            if (result.Overrides == null || result.Overrides.Length == 0)
            {
                Logger.Warn("No overrides available for registration");
                OnSsoFailure();
            }
            else
            {
                await DisplayWellnessSelectionModalAsync(result);
            }
        }

        /// <summary>
        /// Displays the wellness selection modal to the user.
        /// </summary>
        /// <param name="result">The sync registration result data.</param>
        private async Task DisplayWellnessSelectionModalAsync(SyncDeviceRegistration result)
        {
            // Looks up the model of the device that is currently registered to the account, using
            // the tracker id from the error. A failed lookup yields an empty name, but the dialog
            // still opens.
            string connectTileName = await GetDeviceModelAsync(result.CurrentTrackerId);

            var wvm = m_wellnessSelectionFactory(result.Overrides, connectTileName);
            // Any choice other than Cancel posts the registration again with that override, and
            // the reply passes through RegisterDeviceFinishedAsync again. Cancel clears state and
            // closes the dialog.
            RegistrationOverrideOptions registrationOption = m_navService.ShowModal(wvm, true);
            if (registrationOption != RegistrationOverrideOptions.Cancel)
            {
                RegisterDeviceWithConnectAsync(registrationOption);
            }
            else
            {
                ExitSso();
            }
        }

        /// <summary>
        /// Displays the user when a device is linked to another sso account
        /// </summary>
        private async Task DisplayFactoryResetModalAsync()
        {
            // Reached for DeviceAssociatedWithOtherUserException. The body is the resource text
            // with the device model filled in.
            string body = string.Format(Properties.Resources.AlreadyLinkedBody, m_device.Model);
            Logger.Warn("Device Registration Failed - wellness device registered to another account.");
            MessageViewModel msg = MessageViewModel.CreateMultiOptionMessage(Properties.Resources.AlreadyLinkedTitle, body, Properties.Resources.Continue, Properties.Resources.Cancel);
            // True means Continue: the device is factory reset, then registration is retried with
            // AddAsActive. Anything else exits the flow. If the reset throws, the exception
            // travels up to the catch in RegisterDeviceWithConnectAsync.
            bool response = m_navService.ShowModal(msg, true);

            if (response)
            {
                await m_deviceService.FactoryResetAsync(m_device.Device);

                RegisterDeviceWithConnectAsync(RegistrationOverrideOptions.AddAsActive);
            }
            else
            {
                ExitSso();
            }
        }

        /// <summary>
        /// Finalizes the SSO widget dialog and closes down the SSO widget.
        /// </summary>
        /// <param name="result">The sync device registration result.</param>
        private async Task FinalizeSsoWidgetAsync(SyncDeviceRegistration result)
        {
            Logger.Info("Device Registration Successful!");

            // User settings are fetched first. A null result, either from no OAuth data on the
            // settings or from a failed request, sets ReceivedConnectUserData to false but does
            // not stop finishing.
            m_pendingDevice.ConnectUserData = await GetConnectUserDataAsync();
            m_pendingDevice.ReceivedConnectUserData = (m_pendingDevice.ConnectUserData != null);

            // The email comes from GetConnectAccountAsync; a blank email leaves the stored
            // registration email as it was.
            if (!string.IsNullOrWhiteSpace(m_accountEmail))
            {
                m_device.Settings.RegistrationEmail = m_accountEmail;
            }

            // initialize wifi credentials
            WifiOAuth wifiOAuth = null;
            // Wi-Fi credentials are used only when all four parts are non-blank; otherwise the
            // result carries null. They are written to the hardware only for Wi-Fi devices, but
            // they go into the result either way.
            if (!string.IsNullOrWhiteSpace(result.WifiOAuthConsumerDto.Consumer) &&
                !string.IsNullOrWhiteSpace(result.WifiOAuthConsumerDto.OAuthToken) &&
                !string.IsNullOrWhiteSpace(result.WifiOAuthConsumerDto.OAuthTokenSecret) &&
                !string.IsNullOrWhiteSpace(result.WifiOAuthConsumerDto.Secret))
            {
                wifiOAuth = result.WifiOAuthConsumerDto;

                if (m_device.IsWifiDevice())
                {
                    await SaveWifiCredentialsAsync(result.WifiOAuthConsumerDto);
                }
            }

            // The time zone is sent only for newly created accounts. The call is async void, so
            // finishing does not wait for it, and its failures are only logged.
            if (IsCreatingAccount)
            {
                SendTimezoneToConnectAsync();
            }

            // The result is set before the base-class CloseDialog, so it is in place when the
            // dialog closes; OnComplete is raised after that.
            Result = new SSOLoginResult(true, wifiOAuth);
            CloseDialog();

            // Copying the delegate to a local means a subscriber removed between the null check
            // and the call cannot cause a null invocation.
            var handler = OnComplete;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        /// <summary>
        /// Gets the Connect account data for the user's credentials.
        /// </summary>
        private async Task<ConnectUserData> GetConnectUserDataAsync()
        {
            try
            {
                Logger.Info("Getting user settings from Connect.");

                // With no OAuth data on the device settings, no request is made and null is
                // returned. The user id in the query comes from that settings OAuth data.
                if (m_device.Settings.OAuthData != null)
                {
                    Uri uri = new Uri(new Uri(Overrides.SyncBaseUrl), string.Format("userprofile-service/userprofile/user-settings?id={0}", m_device.Settings.OAuthData.UserId));
                    OAuthHandler oauthHandler = new OAuthHandler(m_device.Settings.OAuthData, m_httpHandler);
                    HttpClient httpClient = new HttpClient(oauthHandler);

                    HttpRequestMessage httpRequest = new HttpRequestMessage(HttpMethod.Get, uri);

                    var response = await httpClient.SendAsync(httpRequest);
                    response.EnsureSuccessStatusCode();

                    var responseResult = await response.Content.ReadAsStringAsync();

                    var settings = new JsonSerializerSettings();
                    // TypeNameHandling.None makes Json.NET ignore any $type metadata in the reply,
                    // so only the requested type is created.
                    settings.TypeNameHandling = TypeNameHandling.None;
                    var responseObject = JsonConvert.DeserializeObject<ConnectUserData>(responseResult, settings);

                    return responseObject;
                }
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed; the caller treats null as no user data.
                Logger.Warn("Unable to get user settings from connect for unit: {0}", m_device.UnitId);
                Logger.Warn(e);
            }

            return null;
        }

        /// <summary>
        /// Saves the wifi credentials if and only if device is attached
        /// </summary>
        /// <param name="wifiOAuth">The wifi authentication</param>
        /// <returns>
        /// The task
        /// </returns>
        private async Task SaveWifiCredentialsAsync(WifiOAuth wifiOAuth)
        {
            // When the device cannot communicate, the save is skipped with a warning, and
            // registration still finishes.
            if (!await m_device.IsCommunicationReadyAsync(m_deviceService))
            {
                Logger.Warn("Unable to save new wifi oauth credentials because device is not attached");
                return;
            }

            try
            {
                Logger.Info("Saving new wifi oauth credentials");
                // Reads the current Wi-Fi file from the device, replaces its credentials with the
                // four OAuth values, and writes it back with the rest of what was read.
                var wifiFile = await TEA.GetReadWifiResultAsync(m_device, TEA.StartReadWifi(m_device, m_operationService), m_operationService);

                wifiFile.Credentials = new OAuthCredentials
                {
                    consumer_key = wifiOAuth.Consumer,
                    consumer_secret = wifiOAuth.Secret,
                    oauth_token = wifiOAuth.OAuthToken,
                    oauth_secret = wifiOAuth.OAuthTokenSecret
                };

                await TEA.SaveWifiFileAsync(m_device, m_operationService, wifiFile);
            }
            catch (Exception e)
            {
                // A failed read or write is only logged and does not fail the registration.
                Logger.Error("Failed to save wifi oauth credentials");
                Logger.Error(e);
            }
        }

        /// <summary>
        /// Sends the timezone to connect.
        /// </summary>
        async void SendTimezoneToConnectAsync()
        {
            try
            {
                string value;
                // Maps the Windows zone id to the value sent to Connect. For example, 'Tokyo
                // Standard Time' sends 'Asia/Tokyo', and an id missing from the table sends 'gmt'.
                if (!s_timeZones.TryGetValue(TimeZoneInfo.Local.Id, out value))
                {
                    value = "gmt";
                }

                // The leading '/' resolves this path from the host root of SyncBaseUrl and drops
                // any path in the base, unlike the other Connect URLs here.
                Uri uri = new Uri(new Uri(Overrides.SyncBaseUrl), string.Format("/user-service-1.0/json/timezone?value={0}", value));                
                // Uses m_oAuthData as enriched by GetConnectAccountAsync.
                OAuthHandler oauthHandler = new OAuthHandler(m_oAuthData, m_httpHandler);

                HttpClient httpClient = new HttpClient(oauthHandler);

                HttpRequestMessage httpRequest = new HttpRequestMessage(HttpMethod.Post, uri);
                // The value travels in the query string; the body is empty, with an XML content
                // type.
                httpRequest.Content = new StringContent("");
                httpRequest.Content.Headers.ContentType = new MediaTypeHeaderValue("application/xml");

                var response = await httpClient.SendAsync(httpRequest);
                // A non-success status throws into the catch, which only logs.
                response.EnsureSuccessStatusCode();
            }
            catch (Exception e)
            {
                Logger.Error("Sending timezone to Connect failed");
                Logger.Error(e);
            }
        }

        /// <summary>
        /// Keys are Windows time zone ids as given by TimeZoneInfo.Id, and values are IANA tz
        /// database names, except 'UTC', which maps to 'gmt' like the fallback. Zones that are not
        /// listed also get 'gmt'.
        /// </summary>
        private static readonly Dictionary<string, string> s_timeZones = new Dictionary<string, string>
        {
            { "W. Central Africa Standard Time", "Africa/Algiers" }, 
            { "E. Africa Standard Time", "Africa/Djibouti" }, 
            { "South Africa Standard Time", "Africa/Johannesburg" }, 
            { "Namibia Standard Time", "Africa/Windhoek" }, 
            { "Alaskan Standard Time", "America/Anchorage" }, 
            { "Argentina Standard Time", "America/Argentina/Buenos_Aires" }, 
            { "SA Pacific Standard Time", "America/Bogota" }, 
            { "Central Standard Time", "America/Chicago" }, 
            { "Central America Standard Time", "America/Costa_Rica" }, 
            { "Mountain Standard Time", "America/Denver" }, 
            { "Pacific Standard Time", "America/Los_Angeles" }, 
            { "Eastern Standard Time", "America/New_York" }, 
            { "US Mountain Standard Time", "America/Phoenix" }, 
            { "SA Western Standard Time", "America/Puerto_Rico" }, 
            { "Pacific SA Standard Time", "America/Santiago" }, 
            { "E. South America Standard Time", "America/Sao_Paulo" }, 
            { "Newfoundland Standard Time", "America/St_Johns" }, 
            { "West Asia Standard Time", "Asia/Aqtobe" }, 
            { "SE Asia Standard Time", "Asia/Bangkok" }, 
            { "Arabian Standard Time", "Asia/Dubai" }, 
            { "China Standard Time", "Asia/Hong_Kong" }, 
            { "North Asia East Standard Time", "Asia/Irkutsk" }, 
            { "Afghanistan Standard Time", "Asia/Kabul" }, 
            { "Nepal Standard Time", "Asia/Kathmandu" }, 
            { "North Asia Standard Time", "Asia/Krasnoyarsk" }, 
            { "Magadan Standard Time", "Asia/Magadan" }, 
            { "N. Central Asia Standard Time", "Asia/Omsk" }, 
            { "Myanmar Standard Time", "Asia/Rangoon" }, 
            { "Iran Standard Time", "Asia/Tehran" }, 
            { "Tokyo Standard Time", "Asia/Tokyo" }, 
            { "Vladivostok Standard Time", "Asia/Vladivostok" }, 
            { "Yakutsk Standard Time", "Asia/Yakutsk" }, 
            { "Ekaterinburg Standard Time", "Asia/Yekaterinburg" }, 
            { "Caucasus Standard Time", "Asia/Yerevan" }, 
            { "Azores Standard Time", "Atlantic/Azores" }, 
            { "Atlantic Standard Time", "Atlantic/Bermuda" }, 
            { "Cape Verde Standard Time", "Atlantic/Cape_Verde" }, 
            { "UTC-02", "Atlantic/South_Georgia" }, 
            { "Cen. Australia Standard Time", "Australia/Adelaide" }, 
            { "AUS Central Standard Time", "Australia/Darwin" }, 
            { "AUS Eastern Standard Time", "Australia/Sydney" }, 
            { "Turkey Standard Time", "Europe/Istanbul" }, 
            { "GMT Standard Time", "Europe/London" }, 
            { "Russian Standard Time", "Europe/Moscow" }, 
            { "Romance Standard Time", "Europe/Paris" }, 
            { "W. Europe Standard Time", "Europe/Berlin" }, 
            { "UTC", "gmt" }, 
            { "New Zealand Standard Time", "Pacific/Auckland" }, 
            { "Tonga Standard Time", "Pacific/Enderbury" }, 
            { "Fiji Standard Time", "Pacific/Fiji" }, 
            { "Hawaiian Standard Time", "Pacific/Honolulu" }, 
            { "UTC-11", "Pacific/Pago_Pago" }, 
            { "Central Pacific Standard Time", "Pacific/Ponape" }, 
            { "West Pacific Standard Time", "Pacific/Port_Moresby" }
        };

        /// <summary>
        /// Sets the device to active via SyncService if it is currently set to retired.
        /// </summary>
        /// <param name="result">The sync device registration result.</param>
        private async Task SetDeviceToActiveAsync(SyncDeviceRegistration result)
        {
            try
            {
                // Reached when the error type is 'retired', including a reply whose deviceStatus
                // is 'retired' with no error type.
                Logger.Warn("Device Registration Failed - wellness device is set to retired.");

                OAuthHandler oauthHandler = new OAuthHandler(m_oAuthData, m_httpHandler);
                HttpClient httpClient = new HttpClient(oauthHandler);
                // PUT to the status resource for this device's unit id, with the JSON body
                // {"deviceStatus":"active"} encoded as UTF-8.
                Uri uri = new Uri(new Uri(Overrides.SyncBaseUrl), string.Format("device-service/deviceregistration/device/status/{0}", m_device.UnitId));
                HttpRequestMessage httpRequest = new HttpRequestMessage(HttpMethod.Put, uri);

                var settings = new JsonSerializerSettings();
                settings.TypeNameHandling = TypeNameHandling.None;
                var bodyObject = new SetDeviceRetiredBody { DeviceStatus = "active" };
                string bodyString = JsonConvert.SerializeObject(bodyObject, settings);

                byte[] encodedBytes = Encoding.UTF8.GetBytes(bodyString);
                httpRequest.Content = new ByteArrayContent(encodedBytes);
                httpRequest.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                HttpResponseMessage response = await httpClient.SendAsync(httpRequest);
                response.EnsureSuccessStatusCode();

                // The normal finishing path runs only after the status update succeeds.
                await FinalizeSsoWidgetAsync(result);
            }
            catch (Exception e)
            {
                Logger.Error("Failed to set the device as active on Connect:");
                Logger.Error(e);
                // The rethrow carries the failure through RegisterDeviceFinishedAsync to the catch
                // in RegisterDeviceWithConnectAsync, which shows the sign-in error.
                throw e;
            }
        }

        /// <summary>
        /// Registers the device process complete.
        /// </summary>
        /// <param name="result">The SyncDeviceRegistration result data.</param>
        private async Task RegisterDeviceFinishedAsync(SyncDeviceRegistration result)
        {
            // Dispatches on the error type string using exact comparisons. A null result is only
            // logged, with no change to the dialog. Any unlisted or empty type counts as success
            // and finishes.
            if (result == null)
            {
                Logger.Error("Device Registration Failed.");
            }
            else if (result.ErrorType == "UserHasAssociatedDeviceException")
            {
                await SelectActiveConnectDeviceAsync(result);
            }
            else if (result.ErrorType == "DeviceAssociatedWithOtherUserException")
            {
                await DisplayFactoryResetModalAsync();
            }
            else if (result.ErrorType == "retired")
            {
                await SetDeviceToActiveAsync(result);
            }
            else
            {
                await FinalizeSsoWidgetAsync(result);
            }
        }

        /// <summary>
        /// Registers the device with connect.
        /// </summary>
        private async void RegisterDeviceWithConnectAsync(RegistrationOverrideOptions overrideResult)
        {
            try
            {
                // Each attempt posts the device's XML description, encoded as UTF-8, using the
                // current account OAuth data.
                OAuthHandler oauthHandler = new OAuthHandler(m_oAuthData, m_httpHandler);
                HttpClient httpClient = new HttpClient(oauthHandler);
                Uri uri = new Uri(new Uri(Overrides.SyncBaseUrl), "device-service/deviceregistration/device");

                HttpRequestMessage httpRequest = new HttpRequestMessage(HttpMethod.Post, uri);
                httpRequest.Content = new ByteArrayContent(Encoding.UTF8.GetBytes(m_device.Device.DeviceXml));
                httpRequest.Content.Headers.ContentType = new MediaTypeHeaderValue("application/xml");

                // With an override, the 'Override' header holds the enum's numeric value from
                // ToString("d"); for example, a member with value 2 is sent as '2'. None sends no
                // header.
                if (overrideResult != RegistrationOverrideOptions.None)
                {
                    httpRequest.Headers.Add("Override", overrideResult.ToString("d"));
                }

                HttpResponseMessage response = await httpClient.SendAsync(httpRequest);

                // The body is read and parsed before the status is checked, because error replies
                // carry the error type and overrides needed below.
                string result = await response.Content.ReadAsStringAsync();

                var settings = new JsonSerializerSettings();
                settings.TypeNameHandling = TypeNameHandling.None;
                var registerResponse = JsonConvert.DeserializeObject<RegisterDeviceResponse>(result, settings);

                // If the parsed reply is null, each field falls back to empty or zero instead of
                // throwing.
                m_device.FriendlyName = registerResponse == null ? string.Empty : registerResponse.DisplayName;

                var wifiOAuth = new WifiOAuth
                {
                    Consumer = registerResponse == null ? string.Empty : registerResponse.Consumer,
                    Secret = registerResponse == null ? string.Empty : registerResponse.Secret,
                    OAuthToken = registerResponse == null ? string.Empty : registerResponse.OAuthToken,
                    OAuthTokenSecret = registerResponse == null ? string.Empty : registerResponse.OAuthTokenSecret
                };

                // The error type comes from the error object. When it is blank but deviceStatus is
                // 'retired', the type becomes 'retired', so that case is routed to reactivation.
                string type = registerResponse == null || registerResponse.Error == null ? string.Empty : registerResponse.Error.Type;

                if (string.IsNullOrWhiteSpace(type) && registerResponse != null && registerResponse.DeviceStatus == "retired")
                {
                    type = "retired";
                }

                // Non-success statuses throw unless the type is one of the three routed cases. For
                // example, a 409 with UserHasAssociatedDeviceException continues, while a 500 with
                // no type throws into the catch.
                if (!response.IsSuccessStatusCode && type != "UserHasAssociatedDeviceException" && type != "DeviceAssociatedWithOtherUserException" && type != "retired")
                {
                    response.EnsureSuccessStatusCode();
                }

                // Overrides default to an empty array, which SelectActiveConnectDeviceAsync treats
                // as nothing to offer.
                RegistrationOverrideOptions[] overrides = registerResponse == null || registerResponse.Error == null || registerResponse.Error.Overrides == null
                        ? new RegistrationOverrideOptions[0]
                        : registerResponse.Error.Overrides;

                bool isHybrid = registerResponse != null && registerResponse.IsHybrid;
                // The hybrid flag is stored on the device settings for every parsed reply, error
                // replies included.
                m_device.Settings.IsHybridDevice = isHybrid;

                // The current tracker's unit id and display name describe the device already on
                // the account; they default to 0 and an empty string.
                long uid = registerResponse == null || registerResponse.Error == null || registerResponse.Error.CurrentTracker == null ? 0 : registerResponse.Error.CurrentTracker.UnitId;

                string name = registerResponse == null || registerResponse.Error == null || registerResponse.Error.CurrentTracker == null ? string.Empty : registerResponse.Error.CurrentTracker.DisplayName;

                var syncRegistrationResult = new SyncDeviceRegistration(wifiOAuth, type, overrides, isHybrid, uid, name);

                // IsRegistering is cleared only after the branch and any dialogs it awaits
                // complete without an exception. A retry started from a dialog runs separately and
                // clears the flag itself.
                await RegisterDeviceFinishedAsync(syncRegistrationResult);

                IsRegistering = false;
            }
            catch (Exception e)
            {
                // Failures from the request, the parsing or any branch, such as the rethrow from
                // SetDeviceToActiveAsync, end the flow with the sign-in error.
                Logger.Error("Connect registration failed");
                Logger.Error(e);
                OnSsoFailure();
            }
        }

        /// <summary>
        /// Gets the connect account for device
        /// </summary>
        /// <returns>
        /// The task
        /// </returns>
        private async Task GetConnectAccountAsync()
        {
            // There is no catch here, so a failed request or parse propagates to the catch in
            // RegisterDevice.
            OAuthHandler oauthHandler = new OAuthHandler(m_oAuthData, m_httpHandler);
            HttpClient httpClient = new HttpClient(oauthHandler);
            Uri uri = new Uri(new Uri(Overrides.SyncBaseUrl), "user-service-1.0/json/account");

            HttpRequestMessage httpRequest = new HttpRequestMessage(HttpMethod.Get, uri);

            HttpResponseMessage response = await httpClient.SendAsync(httpRequest);
            response.EnsureSuccessStatusCode();

            string result = await response.Content.ReadAsStringAsync();

            var settings = new JsonSerializerSettings();
            settings.TypeNameHandling = TypeNameHandling.None;
            var connectAccountResponse = JsonConvert.DeserializeObject<ConnectAccountResponse>(result, settings);

            // With an account, its email is kept and the OAuth data is rebuilt with the same token
            // pair plus the username and user id. Without one, the pair is kept with an empty
            // username and id 0.
            if (connectAccountResponse.Account != null)
            {
                m_accountEmail = connectAccountResponse.Account.Email;
                m_oAuthData = new OAuthData(m_oAuthData.Token, m_oAuthData.TokenSecret, connectAccountResponse.Account.Username, connectAccountResponse.Account.UserId);
            }
            else
            {
                m_oAuthData = new OAuthData(m_oAuthData.Token, m_oAuthData.TokenSecret, string.Empty, 0);
            }
        }

        public class ConnectAccountResponse
        {
            /// <summary>
            /// Only the nested account object of the reply is read.
            /// </summary>
            [JsonProperty("account")]
            public ConnectAccountData Account { get; set; }
        }

        public class ConnectAccountData
        {
            /// <summary>
            /// Property names map to the JSON keys userId, username and email.
            /// </summary>
            [JsonProperty("userId")]
            public long UserId { get; set; }
            [JsonProperty("username")]
            public string Username { get; set; }
            [JsonProperty("email")]
            public string Email { get; set; }
        }

        /// <summary>
        /// Gets the device model.
        /// </summary>
        /// <param name="deviceId">The device ID.</param>
        /// <returns>
        /// Device Model for the given ID
        /// </returns>
        private async Task<string> GetDeviceModelAsync(long deviceId)
        {
            // The request identifies the unit only by its id; the serial number and first fix are
            // fixed values.
            var unitInfo = new Dorleren.Omt.Service.Device.BasicUnitInfo { UnitId = deviceId, SerialNumber = "0", FirstFix = 0 };
            // Client info carries the express client identity and the current locale.
            var clientInfo = new Service.Util.OmtUtil(NetUtil.ClientExpress).GetClientInfo(LocaleHelper.GetDorlerenLocale());

            var request = new BasicUnitServiceRequest
            {
                BasicUnitInfo = unitInfo,
                ClientInfo = clientInfo,
            };

            try
            {
                var httpClient = new HttpClient(m_httpHandler);

                // The leading '/' resolves from the host root of OmtBaseUrl.
                var uri = new Uri(new Uri(Overrides.OmtBaseUrl), "/Rce/ProtobufApi/UnitService/GetUnitDisplayInfo");
                var httpJsonRequest = new HttpRequestMessage(HttpMethod.Post, uri);

                var settings = new JsonSerializerSettings();
                settings.TypeNameHandling = TypeNameHandling.None;
                var bodyString = JsonConvert.SerializeObject(request, settings);
                var encodedBytes = Encoding.UTF8.GetBytes(bodyString);
                httpJsonRequest.Content = new ByteArrayContent(encodedBytes);
                httpJsonRequest.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                // The request object is posted as JSON to the unit display info endpoint, and the
                // reply's DeviceModel is returned.
                var response = await httpClient.PostAsJsonAsync(uri, request);
                response.EnsureSuccessStatusCode();

                var result = await response.Content.ReadAsStringAsync();

                settings = new JsonSerializerSettings();
                settings.TypeNameHandling = TypeNameHandling.None;
                var lookupResponse = JsonConvert.DeserializeObject<UnitDisplayInfoResponse>(result, settings);

                return lookupResponse.DeviceModel;
            }
            catch (Exception ex)
            {
                // Any failure logs the id and message and returns an empty model name.
                Logger.Error(string.Format("Failed to lookup device data from server for {0}", deviceId), ex.Message);
            }

            return string.Empty;
        }
    }
}
