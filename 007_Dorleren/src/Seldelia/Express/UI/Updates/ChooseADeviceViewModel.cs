/*
 * Backs the screen where the user picks a device to install an update manifest on. The constructor
 * checks the request and builds three display strings from the update name and source URL, using
 * the Unknown resource when either is blank. It wraps each requested device install in an item
 * view model through the injected factory and then shows a persistent banner. The banner is added
 * again whenever navigation returns to this view model. Add-device and cancel commands hand
 * control to the navigation service, and Dispose removes the page-change handler that the
 * constructor attached.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.AddDevice.DeviceDetection;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Updates.Map;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using NLog;
using Prople = Dorleren.Omt.Express.Properties.Resources;

namespace Dorleren.Omt.Express.UI.Updates
{
    public class ChooseADeviceViewModel : ViewModelBase, INotificationConsumer, IDisposable
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// This one string tags every banner this class adds and also builds the only filter in
        /// NotificationFilters.
        /// </summary>
        private const string ChooseADeviceNotifications = "Dorleren.Omt.Express.UI.Updates.ChooseADeviceNotifications.Notifications";

        private readonly INavigationService m_navigationService;
        private readonly INotificationManager m_notificationManager;

        private readonly DeviceDetectionViewModel.Factory m_detectionVMFactory;
        private readonly Func<MapUpdateManifestDetails, DeviceInstall, ChooseADeviceItemViewModel> m_itemFactory;

        private readonly MapUpdateManifestDetails m_manifestDetails;
        private readonly string m_youNeedToAddTitle;
        private readonly string m_contentFromSourceTitle;

        /// <summary>
        /// A new single-element array is built on each read.
        /// </summary>
        public System.Collections.Generic.IEnumerable<NotificationFilter> NotificationFilters =>
            new[]
            {
                NotificationFilter.CreateFilter(ChooseADeviceNotifications)
            };


        public ReadOnlyCollection<ChooseADeviceItemViewModel> Devices { get; }

        public bool HasDevice => Devices?.Any() ?? false;
        public string InstallContentTitle { get; }

        public ICommand AddADeviceCommand { get; }
        public ICommand CancelCommand { get; }

        public ChooseADeviceViewModel(INavigationService navigationService,
            INotificationManager notificationManager,
            DeviceDetectionViewModel.Factory detectionVMFactory,
            Func<MapUpdateManifestDetails, DeviceInstall, ChooseADeviceItemViewModel> itemFactory,
            ChooseADeviceRequest request)
        {
            if (navigationService == null)
            {
                throw new ArgumentNullException(nameof(navigationService));
            }

            if (notificationManager == null)
            {
                throw new ArgumentNullException(nameof(notificationManager));
            }

            if (detectionVMFactory == null)
            {
                throw new ArgumentNullException(nameof(detectionVMFactory));
            }

            if (itemFactory == null)
            {
                throw new ArgumentNullException(nameof(itemFactory));
            }

            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // These ArgumentExceptions carry the failing path as their message, not as a parameter
            // name.
            if (request.ManifestDetails == null)
            {
                throw new ArgumentException("request.ManifestDetails");
            }

            if (request.ManifestDetails.UpdateName == null)
            {
                throw new ArgumentException("request.ManifestDetails.UpdateName");
            }

            if (request.DeviceInstalls == null)
            {
                throw new ArgumentException("request.DeviceInstalls");
            }

            // Null was rejected above, so only empty or whitespace names reach this fallback; a
            // SourceUrl that is null or blank falls back the same way below.
            var updateName = request.ManifestDetails.UpdateName;
            if (string.IsNullOrWhiteSpace(updateName))
            {
                updateName = Prople.Unknown;
            }

            var sourceUrl = request.ManifestDetails.SourceUrl;
            if (string.IsNullOrWhiteSpace(sourceUrl))
            {
                sourceUrl = Prople.Unknown;
            }

            // At least one endpoint must be non-blank; for example, an empty MapUpdateEndpoint
            // together with a null DlcEndpoint throws.
            var hasMap = !string.IsNullOrWhiteSpace(request.ManifestDetails.MapUpdateEndpoint);
            var hasDlc = !string.IsNullOrWhiteSpace(request.ManifestDetails.DlcEndpoint);
            if (!hasMap && !hasDlc)
            {
                throw new ArgumentException("manifest must have at least one update");
            }

            m_navigationService = navigationService;
            m_notificationManager = notificationManager;

            m_detectionVMFactory = detectionVMFactory;
            m_itemFactory = itemFactory;

            m_manifestDetails = request.ManifestDetails;

            // Both titles take the update name and then the source URL as format arguments, so the
            // resources decide where each one appears.
            m_youNeedToAddTitle = string.Format(Prople.YouNeedToAddDevice, updateName, sourceUrl);
            m_contentFromSourceTitle = string.Format(Prople.InstallingContentFromSource, updateName, sourceUrl);
            
            InstallContentTitle = string.Format(Prople.InstallOnOneOfYourDevices, updateName);

            this.AddADeviceCommand = new RelayCommand(this.OnAddDevice);
            // Cancel leaves the whole flow by going back to the navigation root, not one page
            // back.
            this.CancelCommand = new RelayCommand(() =>
            {
                m_navigationService.GoBackToRoot(null);
            });

            // Select is deferred, and ToList below runs the item factory exactly once per install,
            // here in the constructor. Devices is a fixed snapshot, so later changes to
            // request.DeviceInstalls do not show up.
            var devices = request.DeviceInstalls.Select(delegate (DeviceInstall details)
            {
                return m_itemFactory(this.m_manifestDetails, details);
            });
            this.Devices = devices.ToList().AsReadOnly();

            // The first banner is added here; OnNavigationServicePageChanged adds it again on
            // later returns to this page.
            this.AddBanner();

            // The navigation service holds a reference to this view model through the handler
            // until Dispose removes it.
            m_navigationService.CurrentPageChanged += this.OnNavigationServicePageChanged;
        }

        public void Dispose()
        {
            this.m_navigationService.CurrentPageChanged -= this.OnNavigationServicePageChanged;
        }

        /// <summary>
        /// Opens device detection for the same manifest so that the user can add a device.
        /// </summary>
        private void OnAddDevice()
        {
            var deviceDetection = m_detectionVMFactory.CreateDlcViewModel(this.m_manifestDetails);
            m_navigationService.Navigate(deviceDetection, null);
        }

        private void OnNavigationServicePageChanged(object sender, object e)
        {
            // The event argument is compared by reference, so only a navigation whose page is this
            // exact instance re-adds the banner.
            if (e == this)
            {
                this.AddBanner();
            }
        }

        /// <summary>
        /// With devices present, an info banner appears only when the manifest's content source
        /// differs from the one enum value compared. With no devices, a warning banner asks the
        /// user to add one.
        /// </summary>
        private void AddBanner()
        {
            if (this.Devices.Any())
            {
                if (m_manifestDetails.ContentSource != ManifestContentSource.Dorleren)
                {
                    m_notificationManager.AddNotification(
                        NotificationBanner.CreatePersistentNotification(NotificationType.WorkStatus,
                            NotificationDisplayType.Info,
                            Prople.InstallingPartOfContentFromSource,
                            m_contentFromSourceTitle,
                            ChooseADeviceNotifications, null,
                            NotificationPriorityLevel.Normal));
                }
            }
            else
            {
                m_notificationManager.AddNotification(
                    NotificationBanner.CreatePersistentNotification(NotificationType.WorkStatus,
                        NotificationDisplayType.Warning,
                        m_youNeedToAddTitle,
                        ChooseADeviceNotifications, null,
                        NotificationPriorityLevel.Normal));
            }
        }
    }
}
