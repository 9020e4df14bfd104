/*
 * Backs a dialog shown when an install is launched from a web link: it shows the content, its
 * source, and the target device. The constructor validates the install info, copies the display
 * fields and starts SetupAsync, exposed as Initialization. SetupAsync picks a default device only
 * when exactly one is connected, and then opens that device's dashboard. Continue does one of two
 * things. It starts the install on the default device through the install launcher, or, when there
 * is no default or the user asked for another device, it returns to the root and opens a device
 * chooser. Both branches close the dialog, including when the install fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac.Features.OwnedInstances;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Updates.Map;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Express.Update;
using Dorleren.Omt.Service.Device;
using NLog;

namespace Dorleren.Omt.Express.UI.Updates.WebInstall
{
    public class WebInstallLandingViewModel : DialogViewModelBase
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly Func<ChooseADeviceRequest, Owned<ChooseADeviceViewModel>> m_chooseADeviceFactory;
        private readonly MapUpdateManifestDetails m_manifestDetails;
        private readonly INavigationService m_navigationService;
        private readonly IReadOnlyList<DeviceInstall> m_deviceInstalls;
        private readonly IInstallLauncher m_installLauncher;
        private readonly IDeviceService m_deviceService;
        /// <summary>
        /// When true, Continue opens the device chooser even though a default device exists.
        /// </summary>
        private bool m_chooseAnotherDevice;
        private DeviceInstall m_defaultDeviceInstall;

        public string ContentName { get; }
        
        public string SourceName { get; }

        public string SourceUrl { get; }

        public Uri IconSource { get; }

        public bool ChooseAnotherDevice
        {
            get { return m_chooseAnotherDevice; }
            set { Set(() => ChooseAnotherDevice, ref m_chooseAnotherDevice, value); }
        }

        public DeviceInstall DefaultDeviceInstall
        {
            // DeviceName is derived from this value, so its change is raised as well.
            private set { Set(() => DefaultDeviceInstall, ref m_defaultDeviceInstall, value); RaisePropertyChanged(() => DeviceName); }
            get { return m_defaultDeviceInstall; }
        }

        public string DeviceName
        {
            get
            {
                if (DefaultDeviceInstall == null)
                {
                    return null;
                }

                // FriendlyName is used when it is non-empty and Model otherwise; for example, an
                // empty FriendlyName with Model "X" puts a bold "X" into the DownloadTo text.
                return string.Format(Resources.DownloadTo, (string.IsNullOrEmpty(DefaultDeviceInstall.Device.FriendlyName) ? DefaultDeviceInstall.Device.Model : DefaultDeviceInstall.Device.FriendlyName).FormatAsBold());
            }
        }

        /// <summary>
        /// Stays null until SetupAsync reaches its last step.
        /// </summary>
        public string ContinueDisplay { get; private set; }

        public IAsyncCommand ContinueCommand { get; }

        public ICommand CancelCommand { get; }

        /// <summary>
        /// This task must be awaited to initialize the viewModel
        /// </summary>
        public Task Initialization { get; }

        public WebInstallLandingViewModel(WebInstallInfo installInfo, INavigationService navigationService, IInstallLauncher installLauncher, Func<ChooseADeviceRequest, Owned<ChooseADeviceViewModel>> chooseADeviceFactory, IDeviceService deviceService)
        {
            if (installInfo == null)
            {
                throw new ArgumentNullException("installInfo");
            }

            if (installInfo.ManifestDetails == null)
            {
                throw new ArgumentException("installInfo.ManifestDetails can not be null");
            }

            if (installInfo.ManifestDetails.SourceUrl == null)
            {
                throw new ArgumentException("installInfo.ManifestDetails.SourceUrl can not be null");
            }

            if (installInfo.ManifestDetails.SourceName == null)
            {
                throw new ArgumentException("installInfo.ManifestDetails.SourceName can not be null");
            }

            if (installInfo.ManifestDetails.UpdateName == null)
            {
                throw new ArgumentException("installInfo.ManifestDetails.UpdateName cannot be null");
            }

            // An empty list passes this check; in that case no device can be auto-selected, and
            // Continue always opens the chooser.
            if (installInfo.DeviceInstalls == null)
            {
                throw new ArgumentException("installInfo.UpdateDetails cannot be null");
            }

            if (navigationService == null)
            {
                throw new ArgumentNullException("navigationService");
            }

            if (chooseADeviceFactory == null)
            {
                throw new ArgumentNullException("chooseADeviceFactory");
            }

            if (installLauncher == null)
            {
                throw new ArgumentNullException("installLauncher");
            }

            if (deviceService == null)
            {
                throw new ArgumentNullException(nameof(deviceService));
            }

            m_manifestDetails = installInfo.ManifestDetails;

            SourceName = m_manifestDetails.SourceName;
            SourceUrl = m_manifestDetails.SourceUrl;

            Uri iconSource;
            // The result is ignored, so a missing, malformed or relative URL leaves IconSource
            // null instead of throwing.
            Uri.TryCreate(m_manifestDetails.IconSourceUrl, UriKind.Absolute, out iconSource);
            IconSource = iconSource;

            Uri uri;
            // The endpoint is only checked so that a malformed value gets logged; construction
            // carries on either way, and the parsed value is not kept.
            if (!string.IsNullOrEmpty(m_manifestDetails.ActivationEndpoint) && !Uri.TryCreate(m_manifestDetails.ActivationEndpoint, UriKind.Absolute, out uri))
            {
                Logger.Warn("The activation endpoint isn't formed right");
            }

            m_navigationService = navigationService;
            m_chooseADeviceFactory = chooseADeviceFactory;
            m_installLauncher = installLauncher;
            m_deviceService = deviceService;
            ContentName = m_manifestDetails.UpdateName;
            m_deviceInstalls = installInfo.DeviceInstalls;
            ContinueCommand = new AsyncCommand(OnContinueAsync);
            CancelCommand = new RelayCommand(CancelDialog);
            // SetupAsync starts last because it reads m_deviceInstalls and m_navigationService,
            // which must already be assigned.
            Initialization = SetupAsync();
        }

        private async Task SetupAsync()
        {
            // check if there is only 1 device connected and plugged in, if so auto select it
            IClientDevice defaultDevice = await GetAutoSelectedDeviceAsync(m_deviceInstalls.Select(x => x.Device));
            if (defaultDevice != null)
            {
                NavigationArgs args = new NavigationArgs(false, NavigationRequestType.LaunchedFromUrl, false);
                // defaultDevice was taken from this same list, so First always finds its entry; if
                // two entries share a device, the first one is used.
                DefaultDeviceInstall = m_deviceInstalls.First(x => x.Device == defaultDevice);
                // The dashboard opens behind the dialog with LaunchedFromUrl arguments; the dialog
                // stays until Continue or Cancel.
                m_navigationService.NavigateToDashboard(defaultDevice, args);
            }

            // "Download" means the user still has to pick a device, and "Continue" means the
            // default device is used.
            ContinueDisplay = DefaultDeviceInstall == null ? Resources.Download : Resources.Continue;
        }

        private async Task<IClientDevice> GetAutoSelectedDeviceAsync(IEnumerable<IClientDevice> addedDevices)
        {
            // Keeps only devices for which IsAnt() is false and whose mount point is connected.
            var availableDevices = addedDevices.Where(x => !x.IsAnt() && x.Device.MountPoint.IsConnected);
            // Exactly one candidate is required; for example, two connected devices give null and
            // no default.
            if (availableDevices.Count() != 1)
            {
                return null;
            }

            // only 1 device should be connected, let's verify there is only 1 connected
            var devices = await m_deviceService.GetAttachedDevicesAsync(false);
            if (devices.Count != 1)
            {
                return null;
            }

            return availableDevices.First();
        }

        private async Task OnContinueAsync(CancellationToken cancellationToken)
        {
            // This chooser branch runs when no device was auto-selected or the user ticked the
            // option to pick another.
            if (DefaultDeviceInstall == null || ChooseAnotherDevice)
            {
                // Navigate away and show the ChooseADeviceViewModel.
                m_navigationService.GoBackToRoot(null);

                ChooseADeviceRequest request = new ChooseADeviceRequest(m_manifestDetails, m_deviceInstalls.ToList());

                // The factory's Owned wrapper is passed as-is to the navigation service.
                m_navigationService.Navigate(m_chooseADeviceFactory(request), null);
                CloseDialog();
                return;
            }

            try
            {
                // Installs the update that belongs to the default device, using the manifest
                // details given at construction.
                await m_installLauncher.StartWebInstallAsync(DefaultDeviceInstall.Device, DefaultDeviceInstall.Update, m_manifestDetails);
                CloseDialog();
            }
            catch (Exception ex)
            {
                // Shows the error modal and closes the dialog before rethrowing, so the command
                // awaiting this method still observes the failure.
                ShowGenericError(ex);
                CloseDialog();
                throw;
            }
        }

        private void ShowGenericError(Exception ex)
        {
            Logger.Warn(ex, "Could not install web content.");
            MessageViewModel message = MessageViewModel.CreateSingleOptionMessage(Resources.GenericManifestFailureHeader, Resources.ServerError, Resources.OkButton);
            m_navigationService.ShowModal(message, true, ModalType.Generic);
        }
    }
}
