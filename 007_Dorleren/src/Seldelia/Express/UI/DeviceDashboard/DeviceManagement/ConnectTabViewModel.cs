/*
 * Links a device to a Connect account and shows that account's social profile in a device
 * dashboard tab. The constructor stores its dependencies and builds three async commands. If the
 * device already holds OAuth data, the constructor also starts loading the profile. Login runs
 * through a modal SSO widget. On success the device is saved, the account status is refreshed, a
 * wellness profile modal may be shown, and a manual sync is started. The device's OAuthData
 * changes feed back through DeviceOnPropertyChanged until Dispose unhooks the handler.
 */
#region

using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.Repositories;
using Dorleren.Omt.Express.Sync;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.AddDevice;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Sso;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Shared;
using Dorleren.Omt.Service.Shared.Net;
using Dorleren.Omt.Service.Shared.Sync;
using Dorleren.Omt.Util.Net.OAuth;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json;
using NLog;
using Exception = System.Exception;
using HttpClient = System.Net.Http.HttpClient;
using HttpHandler = Dorleren.Omt.Util.Net.OAuth.OAuthHandler;
using HttpRequest = System.Net.Http.HttpRequestMessage;
using Uri = System.Uri;
using Networking.Connect.Dto.UserProfileService;

#endregion

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement
{
    public class ConnectTabViewModel : ViewModelBase, IManagementTab, IDisposable
    {
        #region Static Fields and Constants

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private static readonly string TabIconPath = "pack://application:,,,/Resources/Graphics/" +
                                                     "Express_Tab_Icon_Connect_Black.png";

        private static readonly string TabHighlightIconPath = "pack://application:,,,/Resources/Graphics/" +
                                                              "Express_Tab_Icon_Connect_Highlight.png";

        private static readonly string TabSelectedIconPath = "pack://application:,,,/Resources/Graphics/" +
                                                             "Express_Tab_Icon_Connect_Normal.png";

        #endregion

        #region Member Variables

        /// <summary>
        /// Backing field for ConnectProfile. It is null while a load is running, after a 401, or
        /// after a failed load.
        /// </summary>
        private SocialProfileResponse m_profile;
        /// <summary>
        /// Inner handler shared by every request; each call wraps it in a new OAuthHandler that
        /// carries the device's current OAuth data.
        /// </summary>
        private readonly HttpMessageHandler m_httpHandler;
        private readonly INavigationService m_navService;
        private readonly Func<SsoConfig, ConnectSsoWidgetViewModel> m_ssoWidgetFactory;
        private readonly Func<ConnectUserData, ConnectProfileViewModel> m_profileFactory;
        private readonly IClientSyncHelper m_syncHelper;
        private readonly IDeviceRepository m_deviceRepository;
        private readonly ILinkProcess m_linkProcess;

        /// <summary>
        /// Kept as its concrete type so the SsoState parameter stays typed; views see it only as an
        /// ICommand.
        /// </summary>
        private readonly AsyncCommand<SsoConfig.SsoState> m_createOrLogInToConnectAccountCommand;

        #endregion

        #region Events and Delegates

        public event Action<IManagementTab> SelectionRequested;

        #endregion

        #region Properties and Indexers

        public IClientDevice Device { get; }
        public string Title => "Dorleren Connect";
        public string IconPath => TabIconPath;
        public string IconHighlightPath => TabHighlightIconPath;
        public string IconSelectedPath => TabSelectedIconPath;
        public ManageTabs TabType => ManageTabs.Connect;

        public ICommand CreateOrLogInToConnectAccountCommand => m_createOrLogInToConnectAccountCommand;

        public IAsyncCommand GoToConnectCommand { get; private set; }

        public IAsyncCommand LoadProfileCommand { get; }

        public SocialProfileResponse ConnectProfile
        {
            get
            {
                return m_profile;
            }
            set
            {
                m_profile = value;
                RaisePropertyChanged(() => ConnectProfile);
            }
        }

        /// <summary>
        /// Computed on each read with no backing field, so any code that changes OAuthData must
        /// raise PropertyChanged for HasAccount itself, as LoadConnectProfile and
        /// RefreshConnectStatus do.
        /// </summary>
        public bool HasAccount => Device.Settings.OAuthData != null;

        #endregion

        #region Constructors

        public ConnectTabViewModel(IClientDevice device,
                                   HttpMessageHandler httpHandler,
                                   INavigationService navService,
                                   IClientSyncHelper syncHelper,
                                   IDeviceRepository deviceRepo,
                                   Func<SsoConfig, ConnectSsoWidgetViewModel> ssoWidgetFactory,
                                   Func<ConnectUserData, ConnectProfileViewModel> profileFactory,
                                   ILinkProcess linkProcess)
        {
            if (device == null) throw new ArgumentNullException(nameof(device));
            if (httpHandler == null) throw new ArgumentNullException(nameof(httpHandler));
            if (navService == null) throw new ArgumentNullException(nameof(navService));
            if (syncHelper == null) throw new ArgumentNullException(nameof(syncHelper));
            if (deviceRepo == null) throw new ArgumentNullException(nameof(deviceRepo));
            if (ssoWidgetFactory == null) throw new ArgumentNullException(nameof(ssoWidgetFactory));
            if (profileFactory == null) throw new ArgumentNullException(nameof(profileFactory));
            if (linkProcess == null) throw new ArgumentNullException(nameof(linkProcess));

            Device = device;
            m_httpHandler = httpHandler;
            m_navService = navService;
            m_syncHelper = syncHelper;
            m_deviceRepository = deviceRepo;
            m_ssoWidgetFactory = ssoWidgetFactory;
            m_profileFactory = profileFactory;
            m_linkProcess = linkProcess;

            m_createOrLogInToConnectAccountCommand = new AsyncCommand<SsoConfig.SsoState>(CreateOrLogInToConnectAccountAsync);

            GoToConnectCommand = new AsyncCommand(GoToConnectAsync);
            // The bool argument is passed through to LoadConnectProfile as initialLoad.
            LoadProfileCommand = new AsyncCommand<bool>(LoadConnectProfile);

            // An unlinked device skips the first load; the profile is loaded later through
            // RefreshConnectStatus once a login succeeds.
            if (HasAccount)
            {
                LoadProfileCommand.Execute(true);
            }

            // Stays subscribed for the view model's lifetime and is removed only in Dispose.
            Device.PropertyChanged += DeviceOnPropertyChanged;
        }

        #endregion

        #region  IDisposable Membeers

        public void Dispose()
        {
            Device.PropertyChanged -= DeviceOnPropertyChanged;
        }

        #endregion
        
        #region Methods

        public void OnSelected()
        {
        }

        private async Task LoadConnectProfile(bool initialLoad, CancellationToken token)
        {
            // Cleared first so the view never shows a previous profile while the request runs or
            // after it fails.
            ConnectProfile = null;

            try
            {
                var profileUri =
                    new Uri(new Uri(Overrides.SyncBaseUrl), "userprofile-service/socialProfile");

                var request = new HttpRequest(HttpMethod.Get, profileUri);

                var handler = new HttpHandler(Device.Settings.OAuthData, m_httpHandler);
                var client = new HttpClient(handler);
                var result = await client.SendAsync(request, token);

                // A rejected token unlinks the device. OAuthData is set to null, HasAccount turns
                // false and the profile stays null, and no exception reaches the command.
                if (result.StatusCode == HttpStatusCode.Unauthorized)
                {
                    Device.Settings.OAuthData = null;
                    RaisePropertyChanged(() => HasAccount);
                    return;
                }

                // Any other non-success status throws here; the catch below logs it and rethrows
                // so the command sees the failure.
                result.EnsureSuccessStatusCode();
                var content = await result.Content.ReadAsStringAsync();

                ConnectProfile = JsonConvert.DeserializeObject<SocialProfileResponse>(content);
            }
            catch (Exception e)
            {
                Logger.Error("Failed to load connect profile", e);
                // A bare throw keeps the original stack trace.
                throw;
            }
        }

        /// <summary>
        /// ssoState comes from the command parameter and selects the SSO mode passed to the widget.
        /// </summary>
        private async Task CreateOrLogInToConnectAccountAsync(SsoConfig.SsoState ssoState, CancellationToken token)
        {
            var ssoConfig = new SsoConfig(ssoState, SsoConfig.SsoClient.ExpressConnect, SsoConfig.SsoInstructions.None,
                                          1, true, true);
            var ssoViewModel = m_ssoWidgetFactory(ssoConfig);
            var result = m_navService.ShowModal<ConnectLoginResult>(ssoViewModel, true, ModalType.Generic);

            // A null result or an incomplete login, such as a dismissed modal, ends the method
            // with no change to the device.
            if (result?.IsComplete == true)
            {
                // The device is saved before the status refresh and the sync that follow.
                await m_deviceRepository.UpdateDeviceAsync(Device);
                await RefreshConnectStatus();

                if (Device.Capabilities.SupportsWellnessProfile)
                {
                    // Load user profile if we didn't get it through single signon
                    if (result.UserData?.UserSettings?.Height == null)
                    {
                        var profileViewModel = m_profileFactory(result.UserData);
                        profileViewModel.SubmitText = Resources.Save;

                        // Both finishing and cancelling close the profile modal.
                        profileViewModel.Completed += (sender, args) => profileViewModel.Close();
                        profileViewModel.CancelCommand = new RelayCommand(profileViewModel.Close);

                        m_navService.ShowModal(profileViewModel, true, ModalType.Generic);
                    }
                }

                // IsAutomatic false marks this as a user-started sync.
                var request = new ClientSyncRequest {Device = Device, IsAutomatic = false};

                // The task is discarded, so the login command completes without waiting for the
                // sync.
                _ = m_syncHelper.StartSyncAsync(request);
            }
        }

        /// <summary>
        /// Called after a login and whenever OAuthData changes.
        /// </summary>
        private async Task RefreshConnectStatus()
        {
            RaisePropertyChanged(() => HasAccount);
            // Execute starts the load without awaiting it, so auto sync may be enabled before the
            // profile arrives.
            LoadProfileCommand.Execute(true);

            if (HasAccount)
            {
                await m_syncHelper.EnableAutoSyncAsync(Device);
            }
        }

        private async Task GoToConnectAsync(CancellationToken token)
        {
            // The Connect URL is fetched with the device's OAuth credentials attached.
            var connectUrl = await NetUtil.GetConnectUrl(new HttpClient(new HttpHandler(Device.Settings.OAuthData, m_httpHandler)));

            var profileUri = new Uri(string.Format("{0}&target-url=/settings/userprofile", connectUrl.AbsoluteUri));

            // The link is opened through the injected process launcher; the second argument is
            // passed as null.
            m_linkProcess.TryStart(profileUri.AbsoluteUri, null);
        }

        private void DeviceOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Matched by literal name, so changes to other device properties are ignored.
            if (e.PropertyName == "OAuthData")
            {
                // The event handler returns void, so the returned task is not awaited.
                RefreshConnectStatus();
            }
        }

        #endregion
    }
}
