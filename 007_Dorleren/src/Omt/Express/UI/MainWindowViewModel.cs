/*
 * Main window view model that composes the shell. It shows the current page, shows banners when
 * the internet connection is lost or when a new or locked device connects, and checks for
 * application updates at startup. The constructor wires everything in a set order: it saves
 * startup settings, subscribes to page changes before the first navigation, then starts the
 * internet timer, registers commands, starts the update check and subscribes to device messages.
 * State shared between handlers includes the set of locked devices, the internet retry counter and
 * its timer, and the close-request subscription on the current page. Dispose detaches the handlers
 * the constructor attached.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using System.Linq;
using System.Windows;
using Autofac.Features.OwnedInstances;
using Dorleren.Omt.Express.Net;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.Repositories;
using Dorleren.Omt.Express.UI.AddDevice.DeviceDetection;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.DeviceHub;
using Dorleren.Omt.Express.UI.Help;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Settings;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Express.Util;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Shared;
using Dorleren.Omt.Service.Shared.Locale;
using Dorleren.Omt.Service.Subscription;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Application;
using JetBrains.Annotations;
using DeviceManagement;
using DeviceManagement.Messages;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Service.Utility;
using Networking;
using DorlerenEnvironment = Networking.DorlerenEnvironment;
using Operations;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using NLog;
using Services;

namespace Dorleren.Omt.Express.UI
{
	/// <summary>
    ///     This class contains the data used by the MainWindow.
    ///     Data is exposed for XAML databinding.
    /// </summary>
    public class MainWindowViewModel : ViewModelBase, IDisposable, ICloseable
  {
    /// <summary>
    /// Set only through OnCurrentPageChanged, which also moves the RequestClose subscription from
    /// the old page to the new one.
    /// </summary>
    [CanBeNull]
    private object m_currentPage;

        /// <summary>
        /// Gets the ViewModel to show in the page region.
        /// </summary>
        [CanBeNull]
        public object CurrentPage
        {
            get { return m_currentPage; }
            // The setter is private, so the page can only change through the navigation service's
            // CurrentPageChanged event.
            private set
            {
                m_currentPage = value;
                RaisePropertyChanged(() => CurrentPage);
            }
        }

    private WindowState m_currentWindowState;

        /// <summary>
        /// The current window state
        /// </summary>
        public WindowState CurrentWindowState
        {
            get { return m_currentWindowState; }
            set
            {
                // Maximized is never stored. If either the current or the requested state is
                // Maximized, the state becomes Normal and a change is raised anyway. For example,
                // a Maximized request while Normal keeps Normal but notifies the binding, so the
                // window is pushed back to Normal. A Minimized request while Maximized also lands
                // on Normal.
                if (m_currentWindowState == WindowState.Maximized || value == WindowState.Maximized)
                {
                    m_currentWindowState = WindowState.Normal;
                    RaisePropertyChanged(() => CurrentWindowState);
                }
                else if (m_currentWindowState != value)
                {
                    m_currentWindowState = value;
                    RaisePropertyChanged(() => CurrentWindowState);
                }
            }
        }

        /// <summary>
        /// Front end data bound bool to check if the OS we are running on is Windows 8 or newer
        /// </summary>
        public bool IsWindowsEightOrNewer
        {
            get
            {
                // Version 6.2 build 9200 is the lowest accepted value. For example, an OS
                // reporting 6.1 compares lower and returns false, as does any non-NT platform.
                var minimumVersion = new Version(6, 2, 9200, 0);
                return (Environment.OSVersion.Platform == PlatformID.Win32NT) &&
                    (Environment.OSVersion.Version >= minimumVersion);
            }
        }

        public string DebugTitle
        {
            // Empty when no environment is selected; otherwise the environment value followed by "
            // Server".
            get { return m_environment == DorlerenEnvironment.None ? string.Empty : $"{m_environment} Server"; }
        }

        /// <summary>
        /// Backing flag for the first-run screen. The persisted setting is cleared in the
        /// constructor, so only the first launch sees true.
        /// </summary>
        private bool m_isFirstRun;

        public bool IsFirstRun
        {
            get { return m_isFirstRun; }
            set { Set(ref m_isFirstRun, value); }
        }

        /// <summary>
        /// Set only by OnVelopackUpdateFoundMessage and never reset here.
        /// </summary>
        private bool m_updateFound;

        public bool UpdateFound
        {
            get { return m_updateFound; }
            set { Set(ref m_updateFound, value); }
        }

        private string m_updateFoundToolTip;

        public string UpdateFoundToolTip
        {
            get { return m_updateFoundToolTip; }
            set { Set(ref m_updateFoundToolTip, value); }
        }

    [NotNull]
    public NavigationBarViewModel NavigationBar { get; }

        [NotNull]
        public NotificationViewModel NotificationViewModel { get; }

        public RelayCommand MinimizeWindowCommand { get; private set; }

        public RelayCommand DisplayHelpCommand { get; private set; }

        public RelayCommand DisplaySettingsCommand { get; private set; }

        public RelayCommand CloseWindowCommand { get; private set; }

        public RelayCommand GetStartedCommand { get; }

        [NotNull]
        private readonly INavigationService m_navigationService;

    [NotNull]
    private readonly InternetManager m_internetManager;

    [NotNull]
    private readonly INotificationManager m_notificationManager;

    [NotNull]
    private readonly IDeviceRepository m_deviceRepository;

    [NotNull]
    private readonly IUpdateService m_updateService;

    // This should never be changed outside of debug.
    [NotNull]
    private const string ApplicationId = "express-windows";

    [NotNull]
    private readonly ILinkProcess m_linkProcess;

    /// <summary>
    /// Locked devices currently connected. Being a set, a device reported twice is counted once, so
    /// the banners are cleared only after the last distinct locked device disconnects.
    /// </summary>
    private readonly HashSet<IDevice> _lockedDevices = new HashSet<IDevice>();

    [NotNull]
    private readonly ISubService m_subService;

    [NotNull]
    private readonly DeviceDetectionViewModel.Factory m_detectionVMFactory;

    // Since we don't have access to the Switcher version number, we have to use an overrides file instead
    // once we upgrade to the new switcher tool, we won't have to use the overrides file here, either
    private static readonly string OldOverridesFilePath =
      Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Dorleren", "core_overrides.xml");
    [NotNull]
    private readonly IDownloadService m_downloadService;

    [NotNull]
    private readonly DorlerenEnvironment m_environment;

    [NotNull]
    private readonly global::Services.ISubscriptionService _subscriptionService;

    [NotNull]
    private readonly DeviceHttpRequestOperation.Factory _httpOperationFactory;

    /// <summary>
    /// Minutes added to the retry delay for each internet-lost cycle.
    /// </summary>
    private const int InternetDelayMultiplier = 5;
    /// <summary>
    /// Number of times the internet-lost timer has fired since the last reconnection; reset to zero
    /// when the connection returns.
    /// </summary>
    private int m_internetTimerCycle;
    /// <summary>
    /// One-shot timer. Every Change call passes an infinite period, so each firing is scheduled
    /// explicitly by OnInternetLost or the property handler.
    /// </summary>
    private readonly Timer m_internetLostTimer;

    /// <summary>
    /// One shared banner instance, so that DismissNotification on reconnection removes the same
    /// object that OnInternetLost added.
    /// </summary>
    [NotNull]
    private readonly NotificationBanner m_internetLostBanner = NotificationBanner.CreateGlobalNotification(NotificationType.ApplicationState, NotificationDisplayType.Error, Properties.Resources.InternetLost, null, NotificationPriorityLevel.High);

    [NotNull]
    private readonly TaskAdapter m_appUpdateTask;

        [NotNull]
        private readonly Logger m_logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Constructor for this class.
    /// </summary>
    /// <param name="navigationService">Reference an instance of an INavigationService to use for navigation.</param>
    /// <param name="navigationBarVm">Reference an instance of the NavigationBarViewModel to interface with the left hand side navigation bar in the UI.</param>
    /// <param name="notificationVm">Reference an instance of the NotificationViewModel to interface with the top notification area in the UI.</param>
    /// <param name="internetManager">Reference an instance of the Internet Manager to interface with to determine if we are connected to the internet or not.</param>
    /// <param name="notificationManager">Reference an instance of the Notification Manager to interface with to display banners and dialogs.</param>
    /// <param name="deviceRepository">Reference an instance of the Device Repository to interface with any devices that have been connected.</param>
    /// <param name="updateService">Reference an instance of the Update Service to interface with for application updates.</param>
    /// <param name="linkProcess">Reference an instance of the Link Process to interface with for opening the installer exe that's downloaded from checking for software updates.</param>
    /// <param name="detectionVMFactory">Factory that returns the New Device Page</param>
    /// <param name="subService">Reference an instance of the SubService for Window's Messaging</param>
    /// <param name="downloadService">Download Service used to download required Application Updates</param>
    public MainWindowViewModel([NotNull] INavigationService navigationService,
                               [NotNull] NavigationBarViewModel navigationBarVm,
                               [NotNull] NotificationViewModel notificationVm,
                               [NotNull] InternetManager internetManager,
                               [NotNull] INotificationManager notificationManager,
                               [NotNull] IDeviceRepository deviceRepository,
                               [NotNull] IUpdateService updateService,
                               [NotNull] ILinkProcess linkProcess,
                               [NotNull] DeviceDetectionViewModel.Factory detectionVMFactory,
                               [NotNull] ISubService subService,
                               [NotNull] IDownloadService downloadService,
                               DorlerenEnvironment environment,
                               [NotNull] global::Services.ISubscriptionService subscriptionService,
                               IDeviceService dmDeviceService,
                               DeviceHttpRequestOperation.Factory httpOperationFactory)
    {
      m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
      NavigationBar = navigationBarVm ?? throw new ArgumentNullException(nameof(navigationBarVm));
      NotificationViewModel = notificationVm ?? throw new ArgumentNullException(nameof(notificationVm));
      m_internetManager = internetManager ?? throw new ArgumentNullException(nameof(internetManager));
      m_notificationManager = notificationManager ?? throw new ArgumentNullException(nameof(notificationManager));
      m_deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
      m_updateService = updateService ?? throw new ArgumentNullException(nameof(updateService));
      m_linkProcess = linkProcess ?? throw new ArgumentNullException(nameof(linkProcess));
      m_subService = subService ?? throw new ArgumentNullException(nameof(subService));
      // Created disabled (infinite due time and period); it only starts once the connection is
      // found to be down.
      m_internetLostTimer = new Timer(OnInternetLost, null, Timeout.Infinite, Timeout.Infinite);
      m_detectionVMFactory = detectionVMFactory ?? throw new ArgumentNullException(nameof(detectionVMFactory));
      m_downloadService = downloadService ?? throw new ArgumentNullException(nameof(downloadService));
      m_environment = environment;
      // Unlike the services above, this one and the HTTP operation factory are stored without a
      // null check, although the constructor subscribes to it unconditionally at the end.
      _subscriptionService = subscriptionService;
      _httpOperationFactory = httpOperationFactory;

      // Subscribe to changes for the current page (Currently only device hub and new device is supported)
      m_navigationService.CurrentPageChanged += OnCurrentPageChanged;

      // Runs before IsFirstRun is read, so the flag comes from settings already migrated from a
      // previous version.
      UpgradeUserSettings();
      IsFirstRun = Properties.Settings.Default.IsFirstRun;
      if (IsFirstRun)
      {
        // The persisted flag is cleared right away rather than in GetStarted, so closing the app
        // on the first-run screen still counts the first run as done.
        Properties.Settings.Default.IsFirstRun = false;
        Properties.Settings.Default.Save();
      }

      // Start on DeviceHub
      m_navigationService.Navigate<DeviceHubViewModel>();

      // Check internet connection
      if (!m_internetManager.IsConnectedToInternet)
      {
        // Fires the callback at once, so the banner appears on startup when offline, and retries
        // are scheduled from there.
        m_internetLostTimer.Change(TimeSpan.Zero, Timeout.InfiniteTimeSpan);
      }

      // Register property change handlers
      m_internetManager.PropertyChanged += OnInternetManagerPropertyChanged;

      // Initialize commands
      DisplayHelpCommand = new RelayCommand(DisplayHelp);
      MinimizeWindowCommand = new RelayCommand(MinimizeWindow);
      DisplaySettingsCommand = new RelayCommand(DisplaySettings);
      // Closing is delegated to whoever listens to RequestClose. The true argument is the same one
      // used by StartInstallAsync and OnRequestClose.
      CloseWindowCommand = new RelayCommand(() => RequestClose?.Invoke(this, new RequestCloseEventArgs(true)));
      GetStartedCommand = new RelayCommand(GetStarted);

      // The update check starts here, during construction, and runs while the window comes up.
      m_appUpdateTask = new TaskAdapter(CheckForAppUpdatesAsync());

      m_subService.Subscribe<VelopackUpdateFoundMessage>(OnVelopackUpdateFoundMessage);

      // Not awaited. The method waits five seconds on its own before doing anything, so the
      // constructor returns first.
      CheckForOldSwitcherToolAsync();

      // Any non-default environment gets an info banner naming it, in addition to DebugTitle.
      if (m_environment != DorlerenEnvironment.None)
      {
        m_notificationManager.AddNotification(
          NotificationBanner.CreateGlobalNotification(
            NotificationType.ApplicationState,
            NotificationDisplayType.Info,
            string.Format(Resources.EnvironmentWarning, m_environment)));
      }

      // The handlers are kept as method groups so Dispose can unsubscribe the same delegates.
      _subscriptionService.Subscribe<DeviceConnectedMessage>(OnDeviceConnectedAsync);
      _subscriptionService.Subscribe<LockedDeviceConnectedMessage>(OnLockedDeviceConnectedAsync);
      _subscriptionService.Subscribe<LockedDeviceDisconnectedMessage>(OnLockedDeviceDisconnected);
    }

        /// <summary>
        /// Detaches every subscription made in the constructor and OnCurrentPageChanged, so the
        /// services no longer hold references back to this instance.
        /// </summary>
        public void Dispose()
    {
      // Unsubscribe
      m_navigationService.CurrentPageChanged -= OnCurrentPageChanged;
      m_internetManager.PropertyChanged -= OnInternetManagerPropertyChanged;
      m_subService.Unsubscribe<VelopackUpdateFoundMessage>(OnVelopackUpdateFoundMessage);
      _subscriptionService.Unsubscribe<DeviceConnectedMessage>(OnDeviceConnectedAsync);
      _subscriptionService.Unsubscribe<LockedDeviceConnectedMessage>(OnLockedDeviceConnectedAsync);
      _subscriptionService.Unsubscribe<LockedDeviceDisconnectedMessage>(OnLockedDeviceDisconnected);

      // The current page may have had OnRequestClose attached by OnCurrentPageChanged, so it is
      // detached here as well.
      if (CurrentPage is ICloseable closeable)
      {
        closeable.RequestClose -= OnRequestClose;
      }
    }

    /// <summary>
    /// Runs for every connected device. Devices of the two listed types first get an update
    /// operation, then every device goes through the new-device banner check.
    /// </summary>
    private async Task OnDeviceConnectedAsync(DeviceConnectedMessage msg)
    {
      switch (msg.Device.DeviceType)
      {
        case DeviceType.EasyHunt:
        case DeviceType.GtsdM595:
          // The operation is built per device by the factory and started only when CanRunAsync
          // returns true.
          var op = _httpOperationFactory(msg.Device, DeviceHttpRequestOperation.Update.EasyHunt);
          if (await op.CanRunAsync())
          {
            // RunAsync is not awaited, so the banner check below does not wait for the operation
            // to finish.
            op.RunAsync();
          }

          break;
      }

      // A missing unit id becomes 0 and is then matched against the known devices like any other
      // id.
      await ShowBannerForNewDevicesAsync(msg.UnitId.GetValueOrDefault());
    }

    /// <summary>
    /// Records the device as locked, then adds a persistent warning banner. When the message has a
    /// unit id that matches a saved device, the banner names that device's friendly name;
    /// otherwise, or when no unit id is given, the generic locked-device text is used.
    /// </summary>
    private async Task OnLockedDeviceConnectedAsync(LockedDeviceConnectedMessage msg)
    {
      _lockedDevices.Add(msg.Device);

      NotificationBanner banner;
      if (msg.UnitId != null)
      {
        var knownDevices = await m_deviceRepository.GetAllDevicesAsync();

        string message;
        // When several saved devices share the unit id, First picks the earliest one the
        // repository returned.
        if (knownDevices.Any(i => i.UnitId == msg.UnitId))
        {
          var knownDevice = knownDevices.First(i => i.UnitId == msg.UnitId);
          message = string.Format(Resources.LockedKnownDeviceBanner, knownDevice.FriendlyName);
        }
        else
        {
          message = Resources.LockedUnknownDeviceBanner;
        }

        banner = NotificationBanner.CreatePersistentNotification(
          NotificationType.ApplicationState,
          NotificationDisplayType.Warning,
          message);

        m_notificationManager.AddNotification(banner);
      }
      else
      {
        banner = NotificationBanner.CreatePersistentNotification(
          NotificationType.ApplicationState,
          NotificationDisplayType.Warning,
          Resources.LockedUnknownDeviceBanner);

        m_notificationManager.AddNotification(banner);
      }
    }

    /// <summary>
    /// Removing a device that is not in the set changes nothing, but the count check still runs, so
    /// a disconnect while the set is empty also clears the global notifications.
    /// </summary>
    private void OnLockedDeviceDisconnected(LockedDeviceDisconnectedMessage msg)
    {
      _lockedDevices.Remove(msg.Device);

      // If this is the last locked device being disconnected, clear global notifications
      if (_lockedDevices.Count == 0)
      {
        m_notificationManager.ClearGlobalNotifications();
      }
    }

    /// <summary>
    /// Upgrades the application settings on application launch
    /// </summary>
    private void UpgradeUserSettings()
    {
      // Upgrade user settings.
      Properties.Settings s = Properties.Settings.Default;

      // The upgrade runs only while the Upgraded flag is false; once it is saved as true, later
      // launches skip it.
      try
      {
        if (!s.Upgraded)
        {
          // Upgrade settings
          s.Upgrade();

          m_logger.Info($"Settings upgraded from previous version.");

          // Set flag so we know we've already upgraded settings
          s.Upgraded = true;

          // Save candidate settings for upgrade
          s.Save();
        }
      }
      catch (ConfigurationErrorsException ex)
      {
        // A ConfigurationErrorsException means the settings file could not be read. The recovery
        // deletes that file so the next launch starts from defaults.
        m_logger.Warn(ex, "Failed to upgrade user settings. user.config may be corrupted.");

        var filename = ex.Filename;

        // Without a file name there is nothing to delete, so the method gives up after logging.
        if (string.IsNullOrWhiteSpace(filename))
        {
          m_logger.Error("Cannot find settings file to delete.");
          return;
        }

        try
        {
          m_logger.Info("Settings file is corrupt. Deleting.");
          File.Delete(filename);
        }
        catch (Exception deleteException)
        {
          m_logger.Error(deleteException, "Unable to delete corrupt settings file.");
        }
      }
    }

    /// <summary>
    /// Because of the Conditional attribute, calls to this method are compiled only when the
    /// VELOPACK symbol is defined; otherwise call sites are removed.
    /// </summary>
    [Conditional("VELOPACK")]
    public void TryUninstallOldExpress()
    {
      var ExpressBundleCacheHive = GetOldExpressBundleCachePath();

      m_logger.Info("Velopack: TryUninstallOldExpress - ExpressBundleCachePath: " + (ExpressBundleCacheHive));

      // Stops unless the registry lookup returned a path that exists on disk.
      if (string.IsNullOrWhiteSpace(ExpressBundleCacheHive) || !File.Exists(ExpressBundleCacheHive))
      {
        m_logger.Info("Velopack: TryUninstallOldExpress - ExpressBundleCachePath is empty or doesn't exist");
        return;
      }

      using (var process = new Process())
      {
        var startInfo = new ProcessStartInfo();
        // Starts the cached installer with uninstall and quiet switches. The runas verb requests
        // elevation. The process is disposed right after Start without waiting for it to exit.
        startInfo.Arguments = "/uninstall /quiet";
        startInfo.Verb = "runas";
        startInfo.FileName = ExpressBundleCacheHive;
        process.StartInfo = startInfo;
        process.Start();
      }
    }

    /// <summary>
    /// Searches the 32-bit view of the machine-wide Uninstall key and returns the first
    /// BundleCachePath value ending in the installer file name. It returns an empty string when the
    /// key is missing, nothing matches, or any error occurs.
    /// </summary>
    private string GetOldExpressBundleCachePath()
    {
      try
      {
        using (var localKeyx32 = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32))
        {
          // 32-bit registry hive on 64-bit systems
          using (var registryKeyx32 = localKeyx32.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall"))
          {
            if (registryKeyx32 == null)
            {
              // node does not exist
              return string.Empty;
            }
            // A failure reading one subkey is logged and the loop moves on, so one unreadable
            // entry does not stop the search.
            foreach (var childSubKeyName in registryKeyx32.GetSubKeyNames())
            {
              try
              {
                using (var childSubKey = registryKeyx32.OpenSubKey(childSubKeyName))
                {
                  var bundleCachePath = childSubKey?.GetValue("BundleCachePath")?.ToString();
                  // The comparison is case-sensitive and the first match in subkey enumeration
                  // order wins.
                  if (bundleCachePath?.EndsWith("TelleVoInstaller.exe") == true)
                  {
                    return bundleCachePath;
                  }
                }
              }
              catch
              {
                m_logger.Info("Velopack: GetOldExpressBundleCachePath - Failed opening subSubkey trying to get OldExpressBundleCachePath");
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        m_logger.Info(ex, "Velopack: GetOldExpressBundleCachePath - Failed getting old Express Build Cache Path");
      }
      return string.Empty;
    }

    /// <summary>
    /// Check for application updates.
    /// </summary>
    private async Task CheckForAppUpdatesAsync()
    {
      // A missing overrides instance counts as not skipping.
      if (ExpressOverrides.Instance?.SkipAppUpdate ?? false)
      {
        m_logger.Info("Application update checks are disabled by override file.");
        return;
      }

      // The request identifies the app by ApplicationId and its assembly version, and asks for an
      // uncached answer so a new release is seen right away.
      var request = new GetApplicationUpdateRequest
      {
        Locale = LocaleHelper.GetDorlerenLocale(),
        ApplicationName = ApplicationId,
        Version = AssemblyUtil.Version,
        CacheLevel = RequestCacheLevel.NoCache
      };

      try
      {
        var result = await m_updateService.GetApplicationUpdateAsync(request);

        // No result or no update means the app is current; nothing is shown.
        if (result?.Update == null)
        {
          return;
        }

        // A required update is downloaded before the dialog appears. After the dialog it is
        // installed, and the app is asked to close whatever the dialog returned.
        if (result.Update.IsRequiredUpdate)
        {
          var response = await StartDownloadAsync(result.Update.Downloadable);

          // Show the required update message
          var requiredBody = string.Format(Resources.ApplicationUpdateRequiredDialogBody, result.Update.NewVersionNumber);
          var messageRequired = MessageViewModel.CreateSingleOptionMessage(Resources.ApplicationUpdateRequiredDialogTitle, requiredBody, Resources.ApplicationUpdateInstallNow);
          m_navigationService.ShowModal(messageRequired, false);

          StartInstallAsync(response);
          return;
        }

        // Show the optional update message
        var body = string.Format(Resources.ApplicationUpdateDialogBody, result.Update.NewVersionNumber);
        var messageOptional = MessageViewModel.CreateMultiOptionMessage(Resources.ApplicationUpdateDialogTitle, body, Resources.ApplicationUpdateInstallNow, Resources.ApplicationUpdateDontInstallNow);
        // An optional update is downloaded and installed only when ShowModal returns true;
        // otherwise the app keeps running.
        if (m_navigationService.ShowModal(messageOptional, true))
        {
          var response = await StartDownloadAsync(result.Update.Downloadable);
          StartInstallAsync(response);
        }
      }
      catch (Exception ex)
      {
        m_logger.Warn(ex, "Unable to check for required app updates.");
        // After logging, the exception is rethrown, so the task handed to m_appUpdateTask ends
        // faulted.
        throw;
      }
    }

    /// <summary>
    /// Notifies the user if they are using the previous version of the switcher tool
    /// </summary>
    private async Task CheckForOldSwitcherToolAsync()
    {
      // Waits 5000 ms before checking.
      await Task.Delay(5000);

      // The old overrides file is the only sign of the previous switcher tool; without it the
      // method returns silently.
      if (!File.Exists(OldOverridesFilePath))
      {
        return;
      }

      try
      {
        // The file is deleted before the message is shown, so a successful delete means the notice
        // appears only once. If deletion fails, the notice shows again on the next launch.
        File.Delete(OldOverridesFilePath);
      }
      catch
      {
        // ignored
      }

      var messageSwitcher = MessageViewModel.CreateSingleOptionMessage("New Switcher Tool Available", "You are using an old version of the Orbitrail Redirect Switcher. Update to the latest version to continue using the Switcher. It is available at: http://switcher.example/express-switcher", "Download");

      // The second argument is the same as for the optional update dialog; the page is opened only
      // when ShowModal returns true.
      if (!m_navigationService.ShowModal(messageSwitcher, true))
      {
        return;
      }

      try
      {
        // Process.Start with a web address opens it in the default handler. Failures are ignored
        // because the notice has already been shown.
        Process.Start("http://switcher.example/express-switcher");
      }
      catch
      {
        // ignored
      }
    }

    /// <summary>
    /// Wraps the single downloadable in a one-item request under the "express-app-update" key and
    /// returns the download service's response unchanged.
    /// </summary>
    private async Task<DownloadResponse> StartDownloadAsync(IDownloadable downloadable)
    {
      var downloadRequest = new DownloadRequest("express-app-update", new List<IDownloadable>(new[] { downloadable }));

      return await m_downloadService.DownloadAsync(downloadRequest);
    }

    private void StartInstallAsync(DownloadResponse response)
    {
      // Only the first downloaded file is used; an empty file list ends in the exception below.
      var downloadFile = response.Files.FirstOrDefault();

      if (downloadFile == null)
      {
        throw new Exception("Could not download update.");
      }

      // The file path is taken as relative to the temp folder. If it is already absolute,
      // Path.Combine returns it as is.
      var filePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), downloadFile.FilePath);        

      m_linkProcess.TryStart(filePath);
      // After launching the installer, the main window is asked to close.
      RequestClose?.Invoke(this, new RequestCloseEventArgs(true));
    }

    /// <summary>
    /// Minimizes the main window
    /// </summary>
    private void MinimizeWindow()
    {
      CurrentWindowState = WindowState.Minimized;
    }

    /// <summary>
    /// Displays the help window
    /// </summary>
    private void DisplayHelp()
    {
      m_navigationService.ShowWindow<MainHelpViewModel>();
    }
    
    private void DisplaySettings()
    {
      m_navigationService.ShowModal<SettingsViewModel>(true);
    }
    #region Subscriptions

    /// <summary>
    /// Moves the RequestClose subscription from the old page to the new one before replacing
    /// CurrentPage. If the old page were not detached, its later close requests would still close
    /// the main window.
    /// </summary>
    private void OnCurrentPageChanged(object sender, [CanBeNull] object page)
    {
      // Unsubscribe from the previous page's close request event
      if (CurrentPage is ICloseable oldPage)
      {
        oldPage.RequestClose -= OnRequestClose;
      }

      // Display our view in the ContentControl.
      if (page is ICloseable newPage)
      {
        newPage.RequestClose += OnRequestClose;
      }

      CurrentPage = page;
    }

    private void OnInternetManagerPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // Runs on any property change of the manager, not only connectivity, and reads
      // IsConnectedToInternet each time.
      if (m_internetManager.IsConnectedToInternet)
      {
        // Back online: stop the timer, restart the delay sequence from zero, and remove the shared
        // banner.
        m_internetLostTimer.Change(-1, -1);
        m_internetTimerCycle = 0;

        m_notificationManager.DismissNotification(m_internetLostBanner);
      }
      else
      {
        // Offline: fire at once. Each change event raised while still offline does this again,
        // adding the banner and advancing the cycle count.
        m_internetLostTimer.Change(0, -1);
      }
    }

    /// <summary>
    /// Timer callback that runs on a thread-pool thread. It shows the banner and schedules the next
    /// firing with a delay that grows linearly.
    /// </summary>
    private void OnInternetLost(object state)
    {
      m_notificationManager.AddNotification(m_internetLostBanner);

      m_internetTimerCycle++;
      // Trace: the first firing sets the cycle to 1 and schedules the next one after 5 minutes;
      // the second firing waits 10 minutes, the third 15, until reconnection resets the cycle.
      var nextFireTime = TimeSpan.FromMinutes(InternetDelayMultiplier * m_internetTimerCycle);
      m_internetLostTimer.Change(nextFireTime, Timeout.InfiniteTimeSpan);
    }

    private void OnVelopackUpdateFoundMessage(VelopackUpdateFoundMessage message)
    {
      UpdateFound = true;
      // The tooltip is a resource format filled with the version carried by the message.
      UpdateFoundToolTip = string.Format(Resources.SquirrelUpdateFoundToolTip, message.Version);
    }

    private async Task ShowBannerForNewDevicesAsync(uint unitId)
    {
      // While the current page reports it cannot go back to root, no banner is added. Pages that
      // are not INavigateAware do not block it.
      var currentPage = m_navigationService.CurrentPage as INavigateAware;
      if (currentPage != null && !currentPage.CanGoBackToRoot)
      {
        return;
      }

      var knownDevices = await m_deviceRepository.GetAllDevicesAsync();

      // The banner appears only for a unit id that no saved device has. An empty repository counts
      // as no match, so it shows then too.
      if (knownDevices.All(i => i.UnitId != unitId))
      {
        // Clicking the link builds the detection page, clears the global banners, returns to root,
        // and then navigates, so the detection page opens on top of the root.
        var link = new NotificationLink(() =>
        {
          var detectionVm = m_detectionVMFactory.CreateStandardViewModel();
          m_notificationManager.ClearNotifications(NotificationBanner.GlobalTag);
          m_navigationService.GoBackToRoot();
          m_navigationService.Navigate(detectionVm);
        });
        var banner = NotificationBanner.CreateGlobalNotification(NotificationType.ApplicationState, NotificationDisplayType.Info, Resources.NewDeviceFoundBannerText, link);
        m_notificationManager.AddNotification(banner);
      }
    }

    /// <summary>
    /// Close the first-startup screen and show the Application normally
    /// </summary>
    private void GetStarted()
    {
      // Only hides the first-run screen; the persisted flag was already cleared in the
      // constructor.
      IsFirstRun = false;
    }

    /// <summary>
    /// A close request from the current page is passed on as a close request for the main window
    /// itself.
    /// </summary>
    private void OnRequestClose(object sender, RequestCloseEventArgs requestCloseEventArgs)
    {
      RequestClose?.Invoke(this, new RequestCloseEventArgs(true));
    }
    #endregion

    /// <summary>
    /// Raised by the close command, by a close request from the current page, and after an update
    /// installer starts.
    /// </summary>
    public event EventHandler<RequestCloseEventArgs> RequestClose;
  }
}
