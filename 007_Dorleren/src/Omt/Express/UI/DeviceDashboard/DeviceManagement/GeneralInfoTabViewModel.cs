/*
 * Backs the Info tab of a device's management screen. It shows the installed software version and
 * the signed-in Connect profile with its picture. It also offers commands for nickname editing,
 * registration, help, Connect sign-in, opening Connect in a browser and removing the device. The
 * constructor wires the commands, loads the profile when an account was injected, starts a
 * fire-and-forget software lookup when the device supports updates, and subscribes to device
 * property changes. A completed sign-in or a change to the device's OAuth data goes through
 * RefreshConnectStatus, which re-raises bindings, reloads the profile and enables auto-sync.
 * Dispose detaches the device handler.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Sync;
using Dorleren.Omt.Express.UI.AddDevice;
using Dorleren.Omt.Express.UI.AddDevice.DeviceDetection;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Sso;
using Dorleren.Omt.Express.UI.Util;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.Repositories;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Shared;
using Dorleren.Omt.Service.Shared.Locale;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Software;
using Dorleren.Omt.Service.Utility;
using Networking;
using Networking.Connect;
using Networking.Connect.Dto.UserProfileService;
using Networking.OAuth;
using NLog;
using RestSharp;
using IDeviceService = Dorleren.Omt.Service.Device.IDeviceService;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement
{
    public class GeneralInfoTabViewModel : ViewModelBase, IManagementTab, IDisposable
    {
        #region public properties

        public IClientDevice Device { get; }

        public string Title => Properties.Resources.Info;

        public string IconPath => TabIconPath;

        public string IconHighlightPath => TabHighlightIconPath;

        public string IconSelectedPath => TabSelectedIconPath;

        public ManageTabs TabType => ManageTabs.Info;

        public event Action<IManagementTab> SelectionRequested;

        public ICommand CreateOrLogInToConnectAccountCommand => m_createOrLogInToConnectAccountCommand;

        public IAsyncCommand GoToConnectCommand { get; private set; }

        public IAsyncCommand LoadProfileCommand { get; }

        /// <summary>
        /// Raises a change on every set, even for the same value; LoadConnectProfile relies on this
        /// to clear the bound profile before fetching.
        /// </summary>
        public ConnectSocialProfile ConnectProfile
        {
            get { return m_profile; }
            set
            {
                m_profile = value;
                RaisePropertyChanged(() => ConnectProfile);
            }
        }

        public bool HasAccount { get; private set; }

        private string m_installedSoftware;
        public string InstalledSoftware
        {
            get { return m_installedSoftware; }
            private set { Set(() => InstalledSoftware, ref m_installedSoftware, value); }
        }

        public ICommand EditNicknameCommand { get; }

        public ICommand RegisterClick { get; }

        public ICommand GetHelpCommand { get; }

        public Image Image { get; private set; }

        public ICommand ChangeAccountCommand { get; }

        /// <summary>
        /// Read live from the device capabilities; no change notification is raised for it.
        /// </summary>
        public bool IsRegistrationSupported => Device.Capabilities.IsRegistrationSupported;

        #endregion

        #region constructor

        public GeneralInfoTabViewModel(IClientDevice device,
            IDeviceService deviceService,
            INavigationService navService,
            IClientSyncHelper syncHelper,
            IDeviceRepository deviceRepo,
            Func<SsoConfig, ConnectSsoWidgetViewModel> ssoWidgetFactory,
            ILinkProcess linkProcess,
            Func<ConnectUserData, ConnectProfileViewModel> profileFactory,
            IUpdateService updateService,
            ISsoRequests ssoRequests,
            ImageManager imageManager,
            IUserProfileService userProfileService,
            DeviceDetectionViewModel.Factory detectionVMFactory,
            Optional<ConnectAccount> connectAccount)
        {
            Device = device ?? throw new ArgumentNullException(nameof(device));
            m_navService = navService ?? throw new ArgumentNullException(nameof(navService));
            m_syncHelper = syncHelper ?? throw new ArgumentNullException(nameof(syncHelper));
            m_deviceRepository = deviceRepo ?? throw new ArgumentNullException(nameof(deviceRepo));
            m_ssoWidgetFactory = ssoWidgetFactory ?? throw new ArgumentNullException(nameof(ssoWidgetFactory));
            m_linkProcess = linkProcess ?? throw new ArgumentNullException(nameof(linkProcess));
            m_profileFactory = profileFactory ?? throw new ArgumentNullException(nameof(profileFactory));
            // The update service, the profile service and the SSO requests are stored without a
            // null check. A null here surfaces only when the update lookup, the profile load or
            // the Connect link first uses it.
            m_updateService = updateService;
            m_imageManager = imageManager ?? throw new ArgumentNullException(nameof(imageManager));
            m_userProfileService = userProfileService;
            m_deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            m_detectionVMFactory = detectionVMFactory ?? throw new ArgumentNullException(nameof(detectionVMFactory));
            _ssoRequests = ssoRequests;

            // HasAccount is set here from the injected account and again after a successful sign-in;
            // RefreshConnectStatus re-raises its current value.
            HasAccount = connectAccount.Value != null;
            // The command parameter is the SsoState passed into SsoConfig, so the bound view
            // decides which state the sign-in widget starts in.
            m_createOrLogInToConnectAccountCommand =
                new AsyncCommand<SsoConfig.SsoState>(CreateOrLogInToConnectAccountAsync);
            GoToConnectCommand = new AsyncCommand(GoToConnectAsync);
            LoadProfileCommand = new AsyncCommand<bool>(LoadConnectProfile);

            EditNicknameCommand = new RelayCommand(() =>
            {
                m_navService.ShowModal<EditNicknameViewModel>(modalType: ModalType.Generic);
            });

            RegisterClick = new RelayCommand(() =>
            {
                m_navService.ShowModal<ManageRegistrationViewModel>(
                    modalType: ModalType.Generic);
            });

            GetHelpCommand = new RelayCommand(() =>
            {
                // When the device has no support page URL, the ?. passes null to TryStart.
                m_linkProcess.TryStart(device.Device.SupportPageUrl?.ToString());
            });

            ChangeAccountCommand = new AsyncCommand(ChangeAccountAsync);

            if (HasAccount)
            {
                // Execute starts the async load without awaiting it, so the constructor returns
                // before the profile arrives.
                LoadProfileCommand.Execute(true);
            }

            if (Device.Capabilities.SupportsUpdates)
            {
                // LoadUpdatesAsync is async void: the constructor continues immediately, and
                // InstalledSoftware is filled in whenever the lookup finishes. Request failures
                // are caught inside it.
                LoadUpdatesAsync();
            }

            // Dispose removes this handler. Without Dispose, the device's event keeps this view
            // model reachable for as long as the device lives.
            Device.PropertyChanged += DeviceOnPropertyChanged;
        }

        #endregion

        #region public methods

        public void Dispose()
        {
            Device.PropertyChanged -= DeviceOnPropertyChanged;
        }

        public void OnSelected()
        {
        }

        #endregion

        #region private methods

        private async Task LoadConnectProfile(bool initialLoad, CancellationToken token)
        {
            // Cleared first so a stale profile is not shown. If the fetch throws, it stays null,
            // and the exception is logged and rethrown to the command.
            ConnectProfile = null;

            try
            {
                ConnectProfile = await m_userProfileService.GetConnectSocialProfileAsync();

                // Only an absolute URL loads a picture; a relative or malformed
                // ProfileImageUrlLarge leaves Image as it was. LoadImageAsync is not awaited, so
                // this method can finish before the picture arrives.
                if (Uri.TryCreate(ConnectProfile.ProfileImageUrlLarge, UriKind.Absolute, out Uri imageUri))
                {
                    LoadImageAsync(imageUri);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Failed to load connect profile");
                throw;
            }
        }

        private async Task CreateOrLogInToConnectAccountAsync(SsoConfig.SsoState ssoState, CancellationToken token)
        {
            var config = new SsoConfig(
                ssoState,
                SsoConfig.SsoClient.ExpressConnect,
                SsoConfig.SsoInstructions.None);

            var widgetVm = m_ssoWidgetFactory(config);

            //this method will return when the modal is closed or widgetVM returns a rezult...
            ConnectLoginResult result = m_navService.ShowModal(widgetVm);

            // A null result or an incomplete sign-in ends the method with no state change.
            if (result != null && result.IsComplete)
            {
                ConnectSocialProfile profile = await m_userProfileService.GetConnectSocialProfileAsync();
                // A profile with the FBD role gets a message and stops here. The device is not
                // updated, HasAccount stays unchanged and no sync starts.
                if (profile.UserRoles.Contains(ConnectProfileUserRole.FBD))
                {
                    var messageVM = MessageViewModel.CreateSingleOptionMessage(Properties.Resources.ActionNotAvailable, Properties.Resources.SomeFeaturesUnavailable, Properties.Resources.OkButton);

                    m_navService.ShowModal(messageVM);

                    return;
                }

                // The device is saved through the repository before any profile dialog, navigation
                // or sync.
                await m_deviceRepository.UpdateDeviceAsync(Device);

                if (Device.Capabilities.SupportsWellnessProfile)
                {
                    // The profile dialog opens only when the user data, its settings or the height
                    // is missing. Both its Completed event and its cancel command just close it.
                    if (result.UserData == null || result.UserData.UserSettings == null || result.UserData.UserSettings.Height == null)
                    {
                        //then show the profile dialog
                        ConnectProfileViewModel profileViewModel = m_profileFactory(result.UserData);
                        profileViewModel.SubmitText = Properties.Resources.Save;
                        profileViewModel.Completed += (sender, args) => { profileViewModel.Close(); };
                        profileViewModel.CancelCommand = new RelayCommand(() => profileViewModel.Close());
                        m_navService.ShowModal(profileViewModel);
                    }
                }

                // The as cast yields null if the returned view model is not a
                // DeviceDashboardViewModel, and then reopening the manage screen on the Info tab
                // is skipped.
                var deviceDashboardVm = m_navService.GoBackToDashboard() as DeviceDashboardViewModel;
                deviceDashboardVm?.NavigateToManageDevice(new ManageDeviceConfig { TabToShow = ManageTabs.Info });

                // Set before RefreshConnectStatus so that the refresh sees an account, reloads the
                // profile and enables auto-sync before the manual sync below.
                HasAccount = true;
                await RefreshConnectStatus();

                // IsAutomatic = false marks this as a user-triggered sync, run once right after
                // sign-in.
                var request = new ClientSyncRequest
                {
                    Device = Device,
                    IsAutomatic = false
                };
                await m_syncHelper.StartSyncAsync(request);
            }
        }

        private async void LoadUpdatesAsync()
        {
            // NoCache forces a fresh lookup each time the tab is built.
            var updateRequest = new SoftwareUpdateRequest
            {
                Device = Device.Device,
                Locale = LocaleHelper.GetDorlerenLocale(false),
                CacheLevel = RequestCacheLevel.NoCache
            };

            SoftwareUpdateResponse updateResponse = null;
            ISoftwareUpdate softwareUpdate = null;

            try
            {
                updateResponse = await m_updateService.GetSoftwareUpdatesAsync(updateRequest);
            }
            catch (Exception ex)
            {
                // Failure is only logged; updateResponse stays null and the device's own firmware
                // version is shown.
                Logger.Warn(ex, "Unable to retrieve Software Update information.");
            }

            if (updateResponse != null)
            {
                //find update that matches device's part number, will always be a reinstall since express doesn't
                //support updating software
                softwareUpdate =
                    updateResponse.Reinstalls.FirstOrDefault(i => i.PartNumber == Device.Device.FirmwarePartNumber);
            }

            //don't show a version number for a feed that doesn't exist in the dropdown...to do that we need to compare the HAS software version to the device's softwarever
            if (softwareUpdate != null && !string.IsNullOrWhiteSpace(softwareUpdate.Version))
            {
                // Version.TryParse needs at least two numeric parts, so a single number such as
                // "5" fails to parse and the release version is shown.
                bool isReleaseParseable = Version.TryParse(softwareUpdate.Version, out Version parsedRelease);
                bool isDeviceParseable = Version.TryParse(Device.DisplayFirmwareVersion, out Version parsedDevice);

                // Example: release "2.50" and device "2.60" parse to minor 50 and 60, so the
                // device is newer and its version is shown. Release "2.50" and device "2.6" give
                // minor 6 < 50, so the release version is shown.
                if (isReleaseParseable && isDeviceParseable && parsedDevice > parsedRelease)
                {
                    InstalledSoftware = Device.DisplayFirmwareVersion;
                }
                else
                {
                    InstalledSoftware = softwareUpdate.Version;
                }
            }
            else
            {
                InstalledSoftware = Device.DisplayFirmwareVersion;
            }
        }

        //refresh connect-related values and attach auto-sync to Device
        private async Task RefreshConnectStatus()
        {
            // Re-raising Device makes bindings re-read all its sub-properties, such as the
            // OAuth-dependent ones.
            RaisePropertyChanged(() => Device);
            RaisePropertyChanged(() => HasAccount);
            // Not awaited; the profile reloads in the background while auto-sync is enabled.
            LoadProfileCommand.Execute(true);

            if (HasAccount)
            {
                await m_syncHelper.EnableAutoSyncAsync(Device);
            }
        }

        //opens a web browser to Dorleren Connect
        private async Task GoToConnectAsync(CancellationToken token)
        {
            if (!HasAccount)
            {
                return;
            }

            // Builds the public-profile URL on the Connect base URL. It is then exchanged for an
            // auto-login URL before the browser opens, so the user arrives signed in.
            var request = new RestRequest("app/settings/publicProfile", Method.Get);
            var client = new RestClient(Overrides.ConnectBaseUrl);
            Uri uri = client.BuildUri(request);

            uri = await _ssoRequests.GetAutoLoginForGcWebUrlAsync(uri.AbsoluteUri);

            m_linkProcess.TryStart(uri.AbsoluteUri);
        }

        private void DeviceOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Device.OAuthData))
            {
                // oauth tokens got reset/recreated
                RefreshConnectStatus();
            }
        }

        private async Task LoadImageAsync(Uri imageUri)
        {
            // A packaged fallback used when downloading the profile picture returns null.
            var defaultImageUri = new Uri($"{RelativeGraphicPath}Express_Default_Connect_Profile.png");
            Image image = await m_imageManager.GetImage(imageUri);

            if (image == null)
            {
                image = await m_imageManager.GetImage(defaultImageUri);
            }

            Image = image;

            // Image's setter raises no notification, so the change is announced here.
            RaisePropertyChanged(nameof(Image));
        }

        private async Task ChangeAccountAsync(CancellationToken token)
        {
            var messageVM = MessageViewModel.CreateMultiOptionMessage(
                title: Express.Properties.Resources.RemoveFromExpress,
                body: string.Format(Express.Properties.Resources.ChangeAccountsBody, Device.FriendlyName),
                acceptText: Express.Properties.Resources.RemoveFromExpress,
                cancelText: Express.Properties.Resources.Cancel);

            // Removal proceeds only when the user accepts; cancel or close returns without
            // changes.
            bool userConfirmed = m_navService.ShowModal(messageVM);

            if (!userConfirmed)
            {
                return;
            }

            // When the device is ready, the NotConnected modal is not shown. When it is not ready,
            // the user must accept that modal to continue with removal.
            if (!await Device.IsCommunicationReadyAsync(m_deviceService)
                && !m_navService.ShowModal<NotConnectedViewModel>())
            {
                return;
            }

            // Removes the device, clears navigation back to the root, then opens a fresh device
            // detection screen.
            await m_deviceRepository.RemoveDeviceAsync(Device);

            m_navService.GoBackToRoot();

            m_navService.Navigate<DeviceDetectionViewModel>(m_detectionVMFactory.CreateStandardViewModel());
        }

        #endregion

        #region constants & static fields

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// WPF pack URI base for graphics compiled into the application; the tab icons and the
        /// default profile picture are built from it.
        /// </summary>
        private const string RelativeGraphicPath = "pack://application:,,,/Resources/Graphics/";
        private static readonly string TabIconPath = $"{RelativeGraphicPath}Express_Tab_Icon_Info_Black.png";
        private static readonly string TabHighlightIconPath = $"{RelativeGraphicPath}Express_Tab_Icon_Info_Highlight.png";
        private static readonly string TabSelectedIconPath = $"{RelativeGraphicPath}Express_Tab_Icon_Info_Normal.png";

        #endregion

        #region variables

        private readonly INavigationService m_navService;
        private readonly Func<SsoConfig, ConnectSsoWidgetViewModel> m_ssoWidgetFactory;
        private readonly IUserProfileService m_userProfileService;
        private readonly Func<ConnectUserData, ConnectProfileViewModel> m_profileFactory;
        private readonly IClientSyncHelper m_syncHelper;
        private readonly IDeviceRepository m_deviceRepository;
        private readonly ILinkProcess m_linkProcess;
        private readonly AsyncCommand<SsoConfig.SsoState> m_createOrLogInToConnectAccountCommand;
        private readonly IUpdateService m_updateService;
        private readonly ImageManager m_imageManager;
        private readonly IDeviceService m_deviceService;
        private readonly DeviceDetectionViewModel.Factory m_detectionVMFactory;
        private readonly ISsoRequests _ssoRequests;
        private ConnectSocialProfile m_profile;

        #endregion
    }
}
