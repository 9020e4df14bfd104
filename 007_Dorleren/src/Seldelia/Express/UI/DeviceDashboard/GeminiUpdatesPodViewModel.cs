/*
 * Drives a dashboard pod that checks the device for map updates and reinstalls and starts the
 * install wizard. OnAppear runs CheckUpdatesCommand, which runs DisplayUpdatesAsync. That method
 * asks the update service for updates and reinstalls, sums a time estimate per update, stores the
 * reinstalls and then hands the updates to RefreshUpdates, which raises change notifications for
 * every derived display property. On failure it sets m_failedGetUpdates, posts an error banner
 * that the next check dismisses, and rethrows to the command. InstallCommand checks device
 * communication and device XML expiry before opening the intro wizard and asking for EULA
 * acceptance, and a timer keeps the "last checked" text fresh until Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.Features.OwnedInstances;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.IO.DotNet;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.Repositories;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Converters;
using Dorleren.Omt.Express.UI.DeviceDashboard.MarineManagement;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Updates;
using Dorleren.Omt.Express.UI.Updates.Gemini;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Express.Util;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Shared.Locale;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Service.Update.Map.Gemini;
using Dorleren.Omt.Service.Utility;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Networking.Omt;
using Networking.Omt.Dto.Gemini;
using Newtonsoft.Json;
using NLog;
using DeviceManagement;
using IDeviceService = Dorleren.Omt.Service.Device.IDeviceService;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    public class GeminiUpdatesPodViewModel : ViewModelBase, IPrimaryPod, IDisposable
    {
        private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();
        private IOperationEstimationCalculator m_operationEstimationCalculator;
        private INotificationManager m_notifManager;
        private IUpdateService m_updateService;
        /// <summary>
        /// Fires first after 61 seconds and then every 61 seconds, only to re-raise LastUpdatedText
        /// so the relative time shown keeps moving; it is stopped in Dispose.
        /// </summary>
        private readonly System.Threading.Timer m_timer;
        private IDeviceService m_deviceService;
        private DeviceCommunicationHelper m_communicationHelper;
        private INavigationService m_navigationService;
        private Func<GeminiUpdateWizardRequest, Owned<GeminiUpdateIntroViewModel>> m_updateIntroFactory;
        private IEulaServiceAgent m_eulaAgent;
        private Func<IReadOnlyList<IDisplayUpdate>, UpdateGroup, Owned<MapOptionsViewModel>> m_mapOptionsVmFactory;
        private Func<UpdateGroup, Owned<DetailsViewModel>> m_detailsFactory;
        private readonly IAppConfig _appConfig;

        public string Title
        {
            get
            {
                string title;

                // While a check runs, the checking text wins even if updates from an earlier check
                // are still held; Title is re-raised whenever the command's properties change.
                if (CheckUpdatesCommand.IsExecuting)
                {
                    title = Resources.CheckingForUpdates;
                }
                else if (m_geminiMapUpdates?.Count(x => x.IsUpdate) >= 1)
                {
                    // This branch is taken when at least one entry is an update. Zero updates
                    // fall through to the no-updates text.
                    title = string.Format(Resources.UpdateAvailable, Resources.UpdateMap);
                }
                else
                {
                    // Also reached before the first successful check, when the list is null,
                    // because the lifted comparison null >= 1 is false.
                    title = Resources.NoUpdatesAvailable;
                }

                return title;
            }
        }

        public string LastUpdatedText
        {
            get
            {
                // No successful check has happened yet, so a dash stands in for the time.
                if (!m_updateCheckTimeStamp.HasValue)
                {
                    return string.Format(Resources.LastChecked, "-");
                }

                var converter = new TimeCompletedConverter();
                // The timestamp is stored in UTC and converted to local time here; if the
                // converter returns something that is not a string, the as cast gives null and the
                // dash is used instead.
                var value = converter.Convert(m_updateCheckTimeStamp.Value.ToLocalTime(), typeof(string), null, null) as string;
                return string.Format(Resources.LastChecked, value ?? "-");
            }
        }

        public TimeSpan? EstimatedInstallTime
        {
            get { return m_estimatedInstallTime; }
            set { Set(() => EstimatedInstallTime, ref m_estimatedInstallTime, value); }
        }

        public IReadOnlyList<Service.Update.Map.Gemini.GeminiMapUpdate> GeminiMapUpdates
        {
            get { return m_geminiMapUpdates; }
            set { Set(() => GeminiMapUpdates, ref m_geminiMapUpdates, value); }
        }

        public IReadOnlyList<Service.Update.Map.Gemini.GeminiMapUpdate> GeminiReinstalls
        {
            get { return m_geminiReinstalls; }
            set { Set(() => GeminiReinstalls, ref m_geminiReinstalls, value); }
        }

        public string InstallButtonText => Resources.Install;
        /// <summary>
        /// The lifted comparison is false both for an empty list and for null, the state before the
        /// first successful check.
        /// </summary>
        public bool HasUpdates => m_geminiMapUpdates?.Count > 0;
        /// <summary>
        /// == true turns the null produced by ?. into false.
        /// </summary>
        public bool HasReinstall => m_geminiReinstalls?.Any() == true;

        public string MapName
        {
            get
            {
                string mapName = null;
                
                // There are cases where both reinstall and update are available. Added Reinstall check below to only show Maps name, as Install button would only show when we don't have update, but have Reinstall only
                if (HasUpdates)
                {
                    if (m_geminiMapUpdates?.Count > 0)
                    {
                        // Only the first entry is named; for example a ProductGroupName of
                        // "Charts" and a ReleaseVersion of "2" give "Charts 2".
                        mapName = m_geminiMapUpdates[0].Release.ProductGroupName + " " + m_geminiMapUpdates[0].ReleaseVersion;
                    }
                }
                else if (HasReinstall)
                {
                    if (m_geminiReinstalls?.Count > 0)
                    {
                        mapName = m_geminiReinstalls[0].Release.ProductGroupName + " " + m_geminiReinstalls[0].ReleaseVersion;
                    }
                }

                // The concatenation always contains a space, so if both parts are null or empty
                // the result is " ", which is whitespace and becomes null here.
                return string.IsNullOrWhiteSpace(mapName) ? null : mapName;
            }
        }

        /// <summary>
        /// Covers both a faulted command run (DisplayUpdatesAsync rethrows) and the flag set in its
        /// catch block; the flag is cleared only by the next successful fetch.
        /// </summary>
        public bool ShowErrorState => CheckUpdatesCommand.IsFaulted || m_failedGetUpdates;

        public IClientDevice Device { get; }
        public AsyncCommand<RequestCacheLevel> CheckUpdatesCommand { get; }
        public IAsyncCommand InstallCommand { get; }
        public RelayCommand MapOptionsCommand { get; }
        public RelayCommand DetailsCommand { get; }

        private bool m_failedGetUpdates;
        private IReadOnlyList<Service.Update.Map.Gemini.GeminiMapUpdate> m_geminiMapUpdates;
        private IReadOnlyList<Service.Update.Map.Gemini.GeminiMapUpdate> m_geminiReinstalls;
        private DateTime? m_updateCheckTimeStamp;
        private TimeSpan? m_estimatedInstallTime;
        private NotificationBanner m_updateCheckErrorNotification;
        private bool m_isInstallButtonEnabled;
        public bool IsInstallButtonEnabled
        {
            get => m_isInstallButtonEnabled;
            set => Set(() => IsInstallButtonEnabled, ref m_isInstallButtonEnabled, value);
        }

        public GeminiUpdatesPodViewModel(IClientDevice device, IOperationEstimationCalculator operationEstimationCalculator, INotificationManager notifManager, IUpdateService updateService, IDeviceService deviceService, DeviceCommunicationHelper communicationHelper, INavigationService navService, IEulaServiceAgent eulaAgent, Func<GeminiUpdateWizardRequest, Owned<GeminiUpdateIntroViewModel>> updateIntroFactory, Func<IReadOnlyList<IDisplayUpdate>, UpdateGroup, Owned<MapOptionsViewModel>> mapOptionsVmFactory, Func<UpdateGroup, Owned<DetailsViewModel>> detailsFactory, IAppConfig appConfig)
        {
            Device = device ?? throw new ArgumentNullException(nameof(device));
            m_operationEstimationCalculator = operationEstimationCalculator ?? throw new ArgumentNullException(nameof(operationEstimationCalculator));
            m_notifManager = notifManager ?? throw new ArgumentNullException(nameof(notifManager));
            m_updateService = updateService ?? throw new ArgumentNullException(nameof(updateService));
            m_deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            m_communicationHelper = communicationHelper ?? throw new ArgumentNullException(nameof(communicationHelper));
            m_navigationService = navService ?? throw new ArgumentNullException(nameof(navService));
            m_updateIntroFactory = updateIntroFactory ?? throw new ArgumentNullException(nameof(updateIntroFactory));
            m_eulaAgent = eulaAgent ?? throw new ArgumentNullException(nameof(eulaAgent));
            // The reinstall list starts empty rather than null, so HasReinstall and the Select in
            // MapOptions work before any check has completed; the update list, by contrast, starts
            // null.
            m_geminiReinstalls = new List<Service.Update.Map.Gemini.GeminiMapUpdate>();
            m_mapOptionsVmFactory = mapOptionsVmFactory ?? throw new ArgumentNullException(nameof(mapOptionsVmFactory));
            m_detailsFactory = detailsFactory ?? throw new ArgumentNullException(nameof(detailsFactory));
            // Assigned to the field directly, so no change notification is raised during
            // construction.
            m_isInstallButtonEnabled = true;
            _appConfig = appConfig;
            
            m_timer = new System.Threading.Timer(o =>
            {
                RaisePropertyChanged(() => LastUpdatedText);
            }, null, TimeSpan.FromSeconds(61), TimeSpan.FromSeconds(61));

            CheckUpdatesCommand = new AsyncCommand<RequestCacheLevel>(DisplayUpdatesAsync);
            // Any property change on the command, such as IsExecuting or IsFaulted, re-raises
            // ShowErrorState and Title, which are computed from those values; the handler is
            // detached in Dispose.
            CheckUpdatesCommand.PropertyChanged += CheckUpdatesCommandOnPropertyChanged;

            // The view must pass a GeminiMapUpdate as the command parameter, since InstallItems
            // receives it and hands it to the wizard request.
            InstallCommand = new AsyncCommand<Service.Update.Map.Gemini.GeminiMapUpdate>(InstallItems);
            MapOptionsCommand = new RelayCommand(MapOptions);
            DetailsCommand = new RelayCommand(ViewDetails);
        }

        /// <summary>
        /// Detaches from the command and stops the timer so neither raises notifications on this
        /// object after disposal.
        /// </summary>
        public void Dispose()
        {
            CheckUpdatesCommand.PropertyChanged -= CheckUpdatesCommandOnPropertyChanged;
            m_timer.Dispose();
        }

        public void OnAppear()
        {
            // Passes AllowCache as the request's cache level; other levels can be supplied by
            // executing CheckUpdatesCommand directly.
            CheckUpdatesCommand.Execute(RequestCacheLevel.AllowCache);
        }

        private async Task DisplayUpdatesAsync(RequestCacheLevel cacheLevel, CancellationToken token)
        {
            // A banner from an earlier failed check is dismissed before retrying, so it does not
            // stay up if this check succeeds.
            if (m_updateCheckErrorNotification != null)
            {
                m_notifManager.DismissNotification(m_updateCheckErrorNotification);
                m_updateCheckErrorNotification = null;
            }

            // Goes through the property setter, so the old estimate disappears from the view as
            // soon as a new check starts.
            EstimatedInstallTime = null;

            var updateRequest = new GeminiMapUpdateRequest
            {
                Device = Device.Device,
                Locale = LocaleHelper.GetDorlerenLocale(false),
                CacheLevel = cacheLevel
            };

            try
            {
                var deviceManager = DeviceManagementInterop.GetDeviceManager(Device.UnitId);
                // The device manager is looked up per device by UnitId and passed with the app
                // config to the update service.
                var geminiResponse = await m_updateService.GetGeminiMapUpdatesAsync(updateRequest, _appConfig, deviceManager);
                m_failedGetUpdates = false;
                // Stamped in UTC only after a successful fetch; LastUpdatedText converts it to
                // local time.
                m_updateCheckTimeStamp = DateTime.UtcNow;
                var geminiMapUpdates = geminiResponse.Updates.ToList();
                // The estimate is computed before the lists are published, so the notifications
                // raised in RefreshUpdates already carry the new value.
                EstimatedInstallTime = await CalculateEstimatedInstallTimeAsync(geminiMapUpdates);
                // Reinstalls are set before RefreshUpdates so the HasReinstall and MapName
                // notifications raised there see the new list.
                GeminiReinstalls = geminiResponse.Reinstalls.ToList();
                RefreshUpdates(geminiMapUpdates);
            }
            catch (OperationCanceledException e) when (e.CancellationToken == token)
            {
            }
            catch (Exception exception)
            {
                // Cancellation through this command's own token is swallowed by the clause above
                // with no flag or banner; every other exception, including cancellation from
                // another token, lands here.
                m_failedGetUpdates = true;
                Logger.Error(exception, "Failed to get gemini updates");

                // The last argument is built with nameof, which yields the text
                // "Dorleren.Omt.Express.UI.DeviceDashboard.DashboardNotifications".
                m_updateCheckErrorNotification = NotificationBanner.CreateNotification(
                    NotificationType.WorkStatus,
                    NotificationDisplayType.Error,
                    Resources.ServerError,
                    $"{nameof(Dorleren)}.{nameof(Omt)}.{nameof(Express)}.{nameof(UI)}.{nameof(DeviceDashboard)}.{nameof(DashboardNotifications)}");

                m_notifManager.AddNotification(m_updateCheckErrorNotification);

                // Rethrowing lets the exception reach CheckUpdatesCommand, whose IsFaulted state
                // feeds ShowErrorState.
                throw;
            }
        }

        /// <summary>
        /// Returns null for an empty list so no estimate is shown; otherwise estimates are awaited
        /// one after another and summed, so two updates estimated at 3 and 5 minutes give 8
        /// minutes.
        /// </summary>
        private async Task<TimeSpan?> CalculateEstimatedInstallTimeAsync(IList<Service.Update.Map.Gemini.GeminiMapUpdate> geminiMapUpdates)
        {
            if (!geminiMapUpdates.Any())
            {
                return null;
            }

            var totalTime = TimeSpan.Zero;
            foreach (var update in geminiMapUpdates)
            {
                totalTime += await m_operationEstimationCalculator.GetGeminiMapUpdateTimeEstimateAsync(Device, update.TotalSizeOfContent);
            }

            return totalTime;
        }

        private void RefreshUpdates(IReadOnlyList<Service.Update.Map.Gemini.GeminiMapUpdate> geminiMapUpdates)
        {
            // A null list is replaced with an empty one so the derived properties read false or
            // null instead of failing.
            GeminiMapUpdates = geminiMapUpdates ?? new List<Service.Update.Map.Gemini.GeminiMapUpdate>();

            // Title, HasUpdates, HasReinstall, MapName and LastUpdatedText are computed without
            // setters, so each has to be raised by hand after the lists and timestamp change.
            RaisePropertyChanged(() => Title);
            RaisePropertyChanged(() => InstallButtonText);
            RaisePropertyChanged(() => HasUpdates);
            RaisePropertyChanged(() => HasReinstall);
            RaisePropertyChanged(() => EstimatedInstallTime); // Update nullable timespan, which only available from server
            RaisePropertyChanged(() => LastUpdatedText);
            RaisePropertyChanged(() => MapName);
        }

        private void CheckUpdatesCommandOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            RaisePropertyChanged(() => ShowErrorState);
            RaisePropertyChanged(() => Title);
        }

        /// <summary>
        /// Returns quietly if the device cannot be reached or its XML has expired, the latter
        /// having already shown a modal.
        /// </summary>
        private async Task InstallItems(Service.Update.Map.Gemini.GeminiMapUpdate geminiMapUpdate, CancellationToken token)
        {
            if (await FindDeviceAsync() == false)
            {
                return;
            }

            if (await CheckIfDeviceXmlExpiredAsync())
            {
                return;
            }

            var request = new GeminiUpdateWizardRequest(Device, geminiMapUpdate);
            // Navigation to the intro page happens before the EULA prompt, which is why a refusal
            // below has to go back.
            m_navigationService.Navigate(m_updateIntroFactory.Invoke(request));

            // The set drops links shared by several sections, and strings that do not parse as
            // absolute URIs are skipped.
            var eulaUrls = new HashSet<Uri>();
            foreach (var eulaUrl in request.GeminiMapUpdate.Sections.SelectMany(x => x.EulaUrls))
            {
                if (Uri.TryCreate(eulaUrl, UriKind.Absolute, out var uri))
                {
                    eulaUrls.Add(uri);
                }
            }

            if (!m_eulaAgent.AcceptNewEulas(eulaUrls))
            {
                // Undoes the navigation to the intro page made above when the EULAs are not
                // accepted.
                m_navigationService.GoBack();
                return;
            }
        }

        /// <summary>
        /// Returns true when the attached device's XML has expired, after showing the modal, so the
        /// caller can abort the install.
        /// </summary>
        private async Task<bool> CheckIfDeviceXmlExpiredAsync()
        {
            var device = await m_deviceService.GetAttachedDeviceAsync(Device.UnitId);

            if (device.IsDeviceXMLExpired())
            {
                m_navigationService.ShowModal<DeviceXMLExpiredViewModel>(modalType: ModalType.Generic);
                return true;
            }

            return false;
        }

        private void MapOptions()
        {
            // Ignored while a check runs, when the reinstall list may still be replaced.
            if (CheckUpdatesCommand.IsExecuting)
            {
                return;
            }

            // Only the ninth argument, the reinstall list, is supplied; each reinstall is then
            // shown as a GeminiDisplayUpdate built from the same MapName, so two reinstalls give
            // two entries with identical names.
            var updateGroup = UpdateGroup.CreateUpdateGroup(
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                GeminiReinstalls,
                null
            );

            //In cases where there are two map updates, we want to show both of them when the user opens the Map Options
            var viewModel = m_mapOptionsVmFactory.Invoke(GeminiReinstalls.Select(i => new GeminiDisplayUpdate(MapName)).ToList(), updateGroup);

            m_navigationService.Navigate(viewModel, null);
        }

        private async Task<bool> FindDeviceAsync()
        {
            // A quick readiness check first; only when it fails does the helper try to establish
            // communication, and its result decides whether the install continues.
            if (await Device.IsCommunicationReadyAsync(m_deviceService))
            {
                return true;
            }

            return await m_communicationHelper.EnsureCommunicationAsync(Device);
        }

        private void ViewDetails()
        {
            // Same group shape as in MapOptions but carrying the update list; unlike MapOptions
            // this is not blocked while a check runs.
            var updateGroup = UpdateGroup.CreateUpdateGroup(
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                GeminiMapUpdates,
                null
            );

            var viewModel = m_detailsFactory.Invoke(updateGroup);

            m_navigationService.Navigate(viewModel, null);
        }
    }
}
