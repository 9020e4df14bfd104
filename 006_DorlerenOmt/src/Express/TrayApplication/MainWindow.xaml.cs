/*
 * Runs a hidden window that lives in the notification area, talks to a background service over WCF
 * channels, and turns service events into tray icon animation, tooltip text and notifications. The
 * constructor builds the icon, its menu and three timers. OnWindowLoadedAsync then hides the
 * window, opens the configuration, operation and notification channels, applies startup
 * permissions, starts the subscription handler and only then opens the device channel. Sync,
 * update, device and operation events update shared state: the running-sync list, pending updates
 * per device, the last click action and the unit ID to launch with. Notifications go through
 * ShowNotification, and most clicks end in LaunchExpress, which starts the client executable found
 * in the registry.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Dorleren.Omt.Express.Handlers;
using Dorleren.Omt.Express.TrayApi;
using Dorleren.Omt.Service.Configuration;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Dlc.SafetyCamera;
using Dorleren.Omt.Service.Dlc;
using Dorleren.Omt.Service.Notifications;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Shared.Locale;
using Dorleren.Omt.Service.Shared;
using Dorleren.Omt.Service.Subscription;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Service.Update.Software;
using Dorleren.Omt.Service.Utility;
using Microsoft.Win32;
using NLog;
using Dorleren.Omt.Util.IO;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Express.UI.Navigation;
using WinForms = System.Windows.Forms;
using Windows.UI.Notifications;
using Windows.Data.Xml.Dom;

namespace Dorleren.Omt.Express.TrayApplication
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Interval between icon frames while a sync runs; with seven frames a full cycle takes 7 ×
        /// 175 = 1225 ms.
        /// </summary>
        private const int AnimationDelayMilliseconds = 175;
        /// <summary>
        /// Wait before update notices are shown. Each qualifying OnUpdateAvailable call restarts
        /// this one-shot delay, so updates arriving within 10 seconds of each other are shown
        /// together.
        /// </summary>
        private const int BubbleDelayMilliseconds = 10000;
        /// <summary>
        /// List ID passed with every GetDevicesRequest, both for the critical notification check
        /// and for deciding whether an inserted device is new.
        /// </summary>
        private const string DeviceListId = "Dorleren.Omt.Express.DeviceList";
        /// <summary>
        /// Application user model ID under which toast notifications are created on Windows 8 and
        /// later.
        /// </summary>
        private const string AppUserModelId = "Dorleren.DorlerenExpress";

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Spacing between notification checks after the first one. OnNotificationTimerElapsed
        /// reschedules the one-shot timer with this value every time it runs, even after a failure.
        /// </summary>
        private readonly TimeSpan NotificationDelay = TimeSpan.FromDays(7);
        /// <summary>
        /// Unit IDs of devices with a sync in progress, guarded by locking the list itself; the
        /// icon animates while it is non-empty. A unit ID appears more than once if several syncs
        /// start for it before they complete.
        /// </summary>
        private readonly List<uint> m_runningSyncs;
        private readonly SyncProxyFolderManager m_syncProxyFolderManager;
        /// <summary>
        /// Animation frames cycled by OnAnimateTimerElapsed; frame 0 is also the idle icon that
        /// StopTrayAnimation restores.
        /// </summary>
        private readonly Icon[] m_iconFrames = new Icon[]
                                              {
                                                  Properties.Resources.Express_Win_Icon_1, Properties.Resources.Express_Win_Icon_2,
                                                  Properties.Resources.Express_Win_Icon_3, Properties.Resources.Express_Win_Icon_4,
                                                  Properties.Resources.Express_Win_Icon_5, Properties.Resources.Express_Win_Icon_6,
                                                  Properties.Resources.Express_Win_Icon_7
                                              };

        /// <summary>
        /// Periodic timer driving the icon animation; created stopped and switched on and off by
        /// StartTrayAnimation and StopTrayAnimation.
        /// </summary>
        private readonly Timer m_animateTimer;
        /// <summary>
        /// One-shot timer that runs OnBubbleDelayTimerElapsed BubbleDelayMilliseconds after the
        /// latest qualifying update event.
        /// </summary>
        private readonly Timer m_bubbleDelayTimer;
        /// <summary>
        /// One-shot timer for the critical notification check; the first due time is random, later
        /// ones are NotificationDelay.
        /// </summary>
        private readonly Timer m_notificationTimer;
        /// <summary>
        /// Updates waiting to be announced, keyed by unit ID; filled by OnUpdateAvailable and
        /// emptied once the bubble delay elapses.
        /// </summary>
        private readonly Dictionary<uint, DeviceUpdateContainer> m_devicesWithUpdates;
        /// <summary>
        /// Devices that have already had a low-battery notice while this tray runs; entries are
        /// only ever set to true.
        /// </summary>
        private readonly Dictionary<uint, bool> m_devicesWithBatteryPrompts;
        private readonly string m_installPath;
        private readonly TrayCommunicationService m_trayCommunicationService;

        private IDeviceService m_deviceService;
        private IConfigurationService m_configurationService;
        private IOperationService m_operationService;
        private INotificationService m_notificationService;
        private SubscriptionHandler m_subscriptionHandler;
        private WinForms.NotifyIcon m_trayIcon;
        /// <summary>
        /// Action run when a balloon tip is clicked; every balloon or toast that is shown
        /// overwrites it with its own action.
        /// </summary>
        private Action m_clickAction;
        private int m_currentFrame;
        /// <summary>
        /// Gates every notification. It is cleared after the client is launched successfully, set
        /// again on a failed launch, and set either way by display permission events.
        /// </summary>
        private bool m_isBalloonEnabled;
        /// <summary>
        /// Tooltip to fall back to once operations finish; set when update notices are shown or
        /// when no updates are pending.
        /// </summary>
        private string m_savedTrayTooltip;
        /// <summary>
        /// Unit ID passed to the client when an update notice is clicked, or -1 to launch without
        /// one; it holds a real ID only while exactly one device has pending updates.
        /// </summary>
        private long m_launchUnitID = -1;

        private const string ResourceDictionarySource = "pack://application:,,,/Resources/Styles/";

        private readonly ResourceDictionary m_standardDictionary;
        private readonly ResourceDictionary m_contrastDictionary;
        private readonly ResourceDictionary m_animationDictionary;
        private DialogWindow m_quitDialogWindow;
        /// <summary>
        /// Kept so the Launch item can be disabled while a quit dialog is pending and re-enabled
        /// when the user cancels.
        /// </summary>
        private readonly WinForms.MenuItem m_launchExpressMenuItem;

        public bool IsWindowsEightOrNewer
        {
            get
            {
                // True on NT with version 6.2.9200.0 or later; this selects toast notifications
                // over balloon tips.
                Version minVersion = new Version(6, 2, 9200, 0);
                return Environment.OSVersion.Platform == PlatformID.Win32NT &&
                       Environment.OSVersion.Version >= minVersion;
            }
        }

        /// <summary>
        /// Sets up culture, tray icon, menu, timers, service events and color dictionaries. The
        /// service channel fields are only assigned in OnWindowLoadedAsync, so they are still null
        /// when the constructor finishes.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            m_installPath = GetExpressInstallPath();
            m_devicesWithUpdates = new Dictionary<uint, DeviceUpdateContainer>();
            m_devicesWithBatteryPrompts = new Dictionary<uint, bool>();
            m_runningSyncs = new List<uint>();
            m_isBalloonEnabled = true;

            // An override culture is applied to the current thread and set as the default for new
            // threads, so timer and task callbacks format with it too. An invalid code is logged
            // and the system culture stays.
            if (Overrides.Culture != string.Empty)
            {
                try
                {
                    CultureInfo culture = CultureInfo.CreateSpecificCulture(Overrides.Culture);
                    Thread.CurrentThread.CurrentCulture = culture;
                    CultureInfo.DefaultThreadCurrentCulture = culture;
                }
                catch
                {
                    Logger.Warn("Wrong Culture code from Overrides.");
                }
            }

            // Same handling as the culture above, applied to the UI culture, which decides which
            // localized resource strings are loaded.
            if (Overrides.UICulture != string.Empty)
            {
                try
                {
                    CultureInfo culture = CultureInfo.CreateSpecificCulture(Overrides.UICulture);
                    Thread.CurrentThread.CurrentUICulture = culture;
                    CultureInfo.DefaultThreadCurrentUICulture = culture;
                }
                catch
                {
                    Logger.Warn("Wrong UICulture code from Overrides.");
                }
            }

            // Create the tray icon
            m_trayIcon = new WinForms.NotifyIcon();
            m_trayIcon.Icon = Properties.Resources.Express_Win_Icon_1;
            m_trayIcon.BalloonTipTitle = Properties.Resources.DorlerenExpress;
            m_trayIcon.Text = Properties.Resources.DorlerenExpress;
            m_trayIcon.Visible = true;
            m_trayIcon.DoubleClick += OnTrayIconDoubleClick;
            m_trayIcon.BalloonTipClicked += OnTrayIconBalloonTipClicked;

            // Add context menu options
            m_launchExpressMenuItem = new WinForms.MenuItem(Properties.Resources.MenuItemLaunch, (s, e) => LaunchExpress());
            // Double-click and the Launch item both open the client without a device. Exit goes
            // through the confirmation flow in CloseAllExpressApplications.
            m_trayIcon.ContextMenu = new WinForms.ContextMenu(new WinForms.MenuItem[]
            {
                m_launchExpressMenuItem,
                new WinForms.MenuItem(Properties.Resources.MenuItemExit, (s, e) => CloseAllExpressApplications())
            });

            // Both timers are created stopped with Timeout.Infinite and are only started by sync
            // and update events.
            m_animateTimer = new Timer(OnAnimateTimerElapsed, null, Timeout.Infinite, Timeout.Infinite);
            m_bubbleDelayTimer = new Timer(OnBubbleDelayTimerElapsed, null, Timeout.Infinite, Timeout.Infinite);
            // The first notification check is delayed by a random 0 to 599,999 ms, just under ten
            // minutes, and fires once until it is rescheduled.
            int randomTicks = new Random().Next(0, 600000);
            m_notificationTimer = new Timer(OnNotificationTimerElapsed, null, randomTicks, Timeout.Infinite);
            
            // The communication service is only wired up when the running application is App;
            // otherwise the field stays null and none of its events are handled.
            if (Application.Current is App app)
            {
                m_trayCommunicationService = app.TrayCommunicationService;
                m_trayCommunicationService.TrayNotificationReceived += OnTrayNotificationReceived;
                m_trayCommunicationService.DisplayPermissionsChanged += OnDisplayPermissionsChanged;
                m_trayCommunicationService.BackgroundExecutionPermissionsChanged += OnBackgroundExecutionPermissionsChanged;
                m_trayCommunicationService.ExpressLaunchPermissionsChanged += OnExpressLaunchPermissionsChanged;
                m_trayCommunicationService.ShutdownReceived += OnShutdownReceived;
            }

            m_syncProxyFolderManager = new SyncProxyFolderManager();

            // Each color dictionary is taken from the instance already merged into the application
            // resources when one exists, matched by the end of its source URI. Contains and Remove
            // in UpdateColorScheme then act on that same instance. Otherwise a new one is loaded
            // from the styles folder.
            m_standardDictionary = Application.Current.Resources.MergedDictionaries.FirstOrDefault(x =>
                x.Source.ToString().EndsWith("/Colors.xaml"));
            if (m_standardDictionary == null)
            {
                m_standardDictionary = new ResourceDictionary();
                m_standardDictionary.Source = new Uri(Path.Combine(ResourceDictionarySource, "Colors.xaml"));
            }

            m_contrastDictionary = Application.Current.Resources.MergedDictionaries.FirstOrDefault(x =>
                x.Source.ToString().EndsWith("/ContrastColors.xaml"));
            if (m_contrastDictionary == null)
            {
                m_contrastDictionary = new ResourceDictionary();
                m_contrastDictionary.Source = new Uri(Path.Combine(ResourceDictionarySource, "ContrastColors.xaml"));
            }

            m_animationDictionary = Application.Current.Resources.MergedDictionaries.FirstOrDefault(x =>
                x.Source.ToString().EndsWith("/CommonAnimation.xaml"));
            if (m_animationDictionary == null)
            {
                m_animationDictionary = new ResourceDictionary();
                m_animationDictionary.Source = new Uri(Path.Combine(ResourceDictionarySource, "CommonAnimation.xaml"));
            }

            // Applies the current high contrast setting once at startup.
            UpdateColorScheme(SystemParameters.HighContrast);
        }
        
        /// <summary>
        /// Shows at most one quit dialog at a time. DialogResult stays null while an open dialog is
        /// unanswered, so a second Exit click only brings that dialog to the front.
        /// </summary>
        private void CloseAllExpressApplications()
        {
            Logger.Info("Full application shutdown clicked");
            if (m_quitDialogWindow != null && m_quitDialogWindow.DialogResult == null)
            {
                Logger.Info("Quit dialog is already open");
                m_quitDialogWindow.Activate();
                return;
            }

            // The Launch item stays disabled while the user decides and for the rest of a
            // confirmed shutdown; each cancel path turns it back on.
            m_launchExpressMenuItem.Enabled = false;

            // Any running operation other than log pruning makes the user confirm, and confirming
            // cancels all operations before anything is closed. With no such operation, a dialog
            // appears only when background execution is allowed, offering to keep running instead.
            var queueStatus = m_operationService.GetOperationQueueStatus();
            if (queueStatus.RunningOperations.Any(x => x.Type != OperationType.PruneLogFiles))
            {
                MessageViewModel messageVm = MessageViewModel.CreateMultiOptionMessage(
                    Properties.Resources.QuitConfirmTitle,
                    Properties.Resources.QuitConfirmMessage,
                    Properties.Resources.QuitButton,
                    Properties.Resources.DontQuit);

                m_quitDialogWindow = new DialogWindow(ModalType.Generic);
                m_quitDialogWindow.DataContext = messageVm;
                // Any result from ShowDialog other than true counts as a cancel and leaves
                // everything running.
                if (m_quitDialogWindow.ShowDialog() != true)
                {
                    Logger.Info("User canceled full application shutdown");
                    m_launchExpressMenuItem.Enabled = true;
                    return;
                }

                m_operationService.CancelAllOperations();
            }
            else if (Properties.Settings.Default.HasBackgroundExecutionPermissions)
            {
                MessageViewModel messageVm = MessageViewModel.CreateMultiOptionMessage(
                    Properties.Resources.RunInBackgroundTitle,
                    Properties.Resources.RunInBackgroundMsg,
                    Properties.Resources.QuitButton,
                    Properties.Resources.RunInBackgroundButton);

                m_quitDialogWindow = new DialogWindow(ModalType.Generic);
                m_quitDialogWindow.DataContext = messageVm;
                if (m_quitDialogWindow.ShowDialog() != true)
                {
                    Logger.Info("User canceled full application shutdown");
                    m_launchExpressMenuItem.Enabled = true;
                    return;
                }
            }

            // Shutdown order: client processes first, then the service, and the tray last, because
            // CloseTray ends this application.
            CloseExpress();
            CloseService();
            CloseTray();
        }

        /// <summary>
        /// Asks every process named Express to close its main window. CloseMainWindow returns false
        /// when no close message could be sent, for example when there is no main window, and that
        /// process is then killed.
        /// </summary>
        private void CloseExpress()
        {
            Logger.Info("Closing Express");
            try
            {
                Process[] processes = Process.GetProcessesByName("Express");
                foreach (Process p in processes)
                {
                    if (!p.CloseMainWindow())
                    {
                        p.Kill();
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Warn("Failed to close Express", e);
            }
        }

        private void CloseService()
        {
            Logger.Info("Closing Service");
            try
            {
              // Sends the shutdown request over the configuration channel opened in
              // OnWindowLoadedAsync.
              m_configurationService.RequestShutdownAsync(new ShutdownRequest(true));
            }
            catch (Exception e)
            {
                Logger.Warn("Failed to close Service", e);
            }
        }

        /// <summary>
        /// Called from the quit flow, from shutdown events without background permission, and when
        /// startup fails or background permission is missing.
        /// </summary>
        private void CloseTray()
        {
            Logger.Info("Closing Tray");
            try
            {
                // StopTrayAnimation sets the icon, so it must run before the icon is disposed and
                // set to null. Disposing removes the entry from the notification area before the
                // application shuts down.
                StopTrayAnimation();
                m_bubbleDelayTimer.Change(-1, -1);
                m_trayIcon.Dispose();
                m_trayIcon = null;
                Application.Current.Shutdown();
            }
            catch (Exception e)
            {
                Logger.Warn("Failed to close Tray", e);
            }
        }
        
        /// <summary>
        /// Picks the format string for an update notice, where {0} is later filled with the device
        /// model. Any DLC or safety camera update gives the generic text. Otherwise the choice is
        /// map plus software, then software only, then map only, with course wording when the
        /// device supports course view updates. A device that is not IDetailedDevice also gets the
        /// generic text. For example, software and map updates on a course view device give
        /// NewCoursesAndSoftwareAvailable. An empty result tells the caller to show nothing.
        /// </summary>
        private string GetUpdateMessageBase(DeviceUpdateContainer deviceWithUpdates)
        {
            IDetailedDevice device = deviceWithUpdates.Device as IDetailedDevice;
            if (device == null)
            {
                return Properties.Resources.UpdatesAvailableMessage;
            }

            IEnumerable<IUpdate> updates = deviceWithUpdates.Updates;
            bool supportsCourseViewUpdates = device.Capabilities.SupportsCourseViewUpdates;
            
            bool hasDlcUpdates = updates.Any(u => u is SafetyCameraUpdate || u is DlcUpdate);
            bool hasSoftwareUpdate = updates.Any(u => u is ISoftwareUpdate);
            bool hasMapUpdate = updates.Any(u => u is IMapUpdate);

            if (hasDlcUpdates)
            {
                return Properties.Resources.UpdatesAvailableMessage;
            }
            else if (hasMapUpdate && hasSoftwareUpdate)
            {
                return supportsCourseViewUpdates
                    ? Properties.Resources.NewCoursesAndSoftwareAvailable
                    : Properties.Resources.NewMapsAndSoftware;
            }
            else if (hasSoftwareUpdate)
            {
                return Properties.Resources.NewSoftwareAvailable;
            }
            else if (hasMapUpdate)
            {
                return supportsCourseViewUpdates
                    ? Properties.Resources.NewCoursesAvailable
                    : Properties.Resources.NewMapsAvailable;
            }

            return string.Empty;
        }

        /// <summary>
        /// Does nothing while notifications are disabled or the message is blank. Otherwise it uses
        /// a toast on Windows 8 and later and a balloon tip before that.
        /// </summary>
        private void ShowNotification(string title, string message, Action clickAction, bool forceShow = false, int timeout = 2000)
        {
            if (!m_isBalloonEnabled || string.IsNullOrWhiteSpace(message))
            {
                return;
            }

            if (IsWindowsEightOrNewer)
            {
                ShowToastNotification(title, message, clickAction);
            }
            else
            {
                ShowBalloonTip(message, clickAction, forceShow, timeout);
            }
        }

        private void ShowToastNotification(string title, string message, Action clickAction)
        {
            // ToastText02 has two text elements. The first receives the title, falling back to the
            // tray icon text, and the second receives the message.
            XmlDocument toastXml = ToastNotificationManager.GetTemplateContent(ToastTemplateType.ToastText02);
            XmlNodeList textNodes = toastXml.GetElementsByTagName("text");

            // Add title
            textNodes[0].AppendChild(toastXml.CreateTextNode(
                !string.IsNullOrEmpty(title) ? title : m_trayIcon.Text));

            // Add message
            textNodes[1].AppendChild(toastXml.CreateTextNode(message));

            var toast = new ToastNotification(toastXml);
            // The toast's own Activated handler runs the action passed in, so a click on this
            // toast uses its own action; m_clickAction is still updated for balloon clicks.
            toast.Activated += (sender, e) => OnToastNotificationClicked(sender, e, clickAction);

            // A notifier is created for AppUserModelId on every call.
            ToastNotificationManager.CreateToastNotifier(AppUserModelId).Show(toast);
            m_clickAction = clickAction;
            Logger.Info("Toast notification shown: {0}", message);
        }

        private void OnToastNotificationClicked(ToastNotification sender, object e, Action clickAction)
        {
            clickAction.Invoke();
        }

        /// <summary>
        /// Texts over 256 characters are cut to 253 plus an ellipsis, giving exactly 256; shorter
        /// texts pass unchanged.
        /// </summary>
        private void ShowBalloonTip(string message, Action clickAction, bool forceShow, int timeout)
        {
            string balloonText = message;
            if (balloonText.Length > 256)
            {
                balloonText = balloonText.Substring(0, 253) + "...";
            }

            // The icon is made visible again so the balloon has an icon to appear from. The click
            // action is stored for OnTrayIconBalloonTipClicked.
            m_trayIcon.Visible = true;
            m_trayIcon.BalloonTipText = balloonText;
            m_trayIcon.ShowBalloonTip(timeout);
            m_clickAction = clickAction;
            Logger.Info("Balloon tip shown: {0}", message);
        }

        /// <summary>
        /// Due time 0 shows the next frame immediately, then one every AnimationDelayMilliseconds.
        /// Calling this again while the animation runs only restarts the schedule.
        /// </summary>
        private void StartTrayAnimation()
        {
            m_animateTimer.Change(0, AnimationDelayMilliseconds);
        }

        /// <summary>
        /// Restores the first frame as the idle icon. m_currentFrame is not reset, so the next
        /// animation continues from the frame after the last one shown.
        /// </summary>
        private void StopTrayAnimation()
        {
            m_animateTimer.Change(Timeout.Infinite, Timeout.Infinite);
            m_trayIcon.Icon = m_iconFrames[0];
        }

        private void OnTrayIconDoubleClick(object sender, EventArgs e)
        {
            LaunchExpress();
        }

        /// <summary>
        /// Runs whichever action the last shown notification stored.
        /// </summary>
        private void OnTrayIconBalloonTipClicked(object sender, EventArgs e)
        {
            if (m_clickAction != null)
            {
                m_clickAction();
            }
        }

        /// <summary>
        /// Messages forwarded by the tray communication service are shown with forceShow and a zero
        /// timeout. Clicking them opens the client without a device.
        /// </summary>
        private void OnTrayNotificationReceived(object sender, TrayNotificationReceivedEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            ShowNotification(e.Title, e.Notification, () => LaunchExpress(), true, 0);   
        }

        /// <summary>
        /// Timer callbacks run on thread pool threads and can overlap, so each frame step is
        /// locked. The index wraps with the frame count: frame 6 becomes (6 + 1) % 7 = 0.
        /// </summary>
        private void OnAnimateTimerElapsed(Object state)
        {
            lock (m_animateTimer)
            {
                m_currentFrame = (m_currentFrame + 1) % m_iconFrames.Length;
                m_trayIcon.Icon = m_iconFrames[m_currentFrame];
            }
        }

        /// <summary>
        /// Toggles the same flag that LaunchExpress clears, so a later successful launch turns
        /// notifications off again whatever this event set.
        /// </summary>
        private void OnDisplayPermissionsChanged(object sender, PermissionsChangedEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            m_isBalloonEnabled = e.HasPermissions;
            Logger.Info("Display permissions set to: {0}", m_isBalloonEnabled);
        }

        /// <summary>
        /// Runs once update events have been quiet for BubbleDelayMilliseconds. NotifyIcon.Text
        /// rejects text longer than 63 characters, so a longer tooltip becomes 59 characters plus
        /// an ellipsis, 62 in all. One notice is shown per device with a recognised kind of update,
        /// each opening the client through LaunchExpressFromBubble. The pending set is then
        /// emptied, so the same updates are announced again only if they are reported again.
        /// </summary>
        private void OnBubbleDelayTimerElapsed(Object state)
        {
            // Nothing is pending, so the default tooltip is restored.
            if (!m_devicesWithUpdates.Any())
            {
                m_trayIcon.Text = Properties.Resources.DorlerenExpress;
                return;
            }

            string tooltip = Properties.Resources.IconMessageAvailable;
            if (tooltip.Length > 63)
            {
                Logger.Info("Shortening the message...");
                tooltip = tooltip.Substring(0, 59);
                tooltip += "...";
            }
            m_savedTrayTooltip = tooltip;
            m_trayIcon.Text = m_savedTrayTooltip;
            foreach (KeyValuePair<uint, DeviceUpdateContainer> deviceKvp in m_devicesWithUpdates)
            {
                string updateMessageBase = GetUpdateMessageBase(deviceKvp.Value);

                if (!String.IsNullOrWhiteSpace(updateMessageBase))
                {
                    // The format string's {0} receives the device model.
                    string message = string.Format(updateMessageBase, deviceKvp.Value.Device.Model);
                    ShowNotification(Properties.Resources.UpdatesAvailableTitle, message, LaunchExpressFromBubble);
                }
            }

            m_devicesWithUpdates.Clear();
        }

        /// <summary>
        /// Launch permission is kept in user settings; OnDeviceChangedAsync reads it before opening
        /// the client for an inserted device.
        /// </summary>
        private void OnExpressLaunchPermissionsChanged(object sender, PermissionsChangedEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            Properties.Settings.Default.HasExpressLaunchPermissions = e.HasPermissions;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Background permission is kept in user settings. It decides whether a shutdown event
        /// closes the tray, whether quitting offers to keep running, and whether startup keeps the
        /// tray open.
        /// </summary>
        private void OnBackgroundExecutionPermissionsChanged(object sender, PermissionsChangedEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            Properties.Settings.Default.HasBackgroundExecutionPermissions = e.HasPermissions;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// The tray only follows a shutdown event when it may not run in the background; otherwise
        /// it stays in the notification area.
        /// </summary>
        private void OnShutdownReceived(object sender, EventArgs e)
        {
            if (!Properties.Settings.Default.HasBackgroundExecutionPermissions)
            {
                CloseTray();
            }
        }

        /// <summary>
        /// Uses the saved unit ID and resets it to -1, so a later click without a new single-device
        /// update opens the client without a device.
        /// </summary>
        private void LaunchExpressFromBubble()
        {
            LaunchExpress(m_launchUnitID);
            m_launchUnitID = -1;
        }
        
        private void LaunchExpress(long unitId = -1)
        {
            Logger.Info("Launching Express");
            if (string.IsNullOrWhiteSpace(m_installPath))
            {
                Logger.Warn("Express install path is empty.");
                return;
            }

            try
            {
                if (unitId == -1)
                {
                    Process.Start(m_installPath);
                }
                else
                {
                    UriBuilder uriBuilder = new UriBuilder("basiclaunch", "launch");
                    uriBuilder.Query = string.Format("{0}={1}", "deviceId", unitId.ToString(CultureInfo.InvariantCulture));
                    Process.Start(m_installPath, uriBuilder.Uri.ToString());
                }

                // After a successful start, notifications are switched off; a failed start
                // switches them back on.
                m_isBalloonEnabled = false;
            }
            catch (Exception e)
            {
                Logger.Warn("Failed to launch Express client.", e);
                m_isBalloonEnabled = true;
            }
        }

        /// <summary>
        /// Opens the URL from Overrides.ConnectBaseUrl with its default handler. It is the click
        /// action for a successful sync notice.
        /// </summary>
        private void LaunchConnect()
        {
            string connectUrl = Overrides.ConnectBaseUrl;
            try
            {
                Logger.Info("Launching URL {0}", connectUrl);
                Process.Start(Overrides.ConnectBaseUrl);
            }
            catch (Exception e)
            {
                Logger.Warn(string.Format("Failed to launch URL: {0}", connectUrl), e);
            }
        }
        
        /// <summary>
        /// Reads InstallLocation from the machine-wide registry key. A missing key, a security
        /// error or an I/O error all give an empty string, and LaunchExpress then refuses to start
        /// anything.
        /// </summary>
        private string GetExpressInstallPath()
        {
            try
            {
                RegistryKey expressInstallSubKey = Registry.LocalMachine.OpenSubKey("Software\\Dorleren\\Express");
                if (expressInstallSubKey != null)
                {
                    return (string)expressInstallSubKey.GetValue("InstallLocation");
                }
            }
            catch (SecurityException e)
            {
                Logger.Warn("Failed to retrieve Express installation directory from the registry.", e);
            }
            catch (IOException e)
            {
                Logger.Warn("Failed to retrieve Express installation directory from the registry.", e);
            }

            return string.Empty;
        }

        /// <summary>
        /// Factory method to open a channel for a given <see cref="ChannelFactory"/> object.
        /// </summary>
        /// <typeparam name="T">Type of channel created.</typeparam>
        /// <param name="factory"><see cref="ChannelFactory"/> object to open a channel on.</param>
        /// <returns>Opened channel.</returns>
        private async Task<T> OpenChannelAsync<T>(ChannelFactory<T> factory)
        {
            // Tries to open a channel up to five times, each open limited to two seconds and
            // followed by a two-second pause. Endpoint-not-found, timeout and communication errors
            // are logged and retried, and on the fifth attempt the error is rethrown; any other
            // exception is rethrown at once. A channel that opens without error but is not in the
            // Opened state is aborted and retried. After five such attempts an
            // EndpointNotFoundException is thrown.
            T client = default(T);
            string clientType = typeof(T).Name;
            int attempts = 5;

            for (int i = 0; i < attempts; i++)
            {
                try
                {
                    client = factory.CreateChannel();

                    // The proxy from CreateChannel is cast to IClientChannel so it can be opened,
                    // checked and aborted.
                    IClientChannel channel = client as IClientChannel;
                    // FromAsync passes the two-second value to BeginOpen as the open timeout.
                    await Task.Factory.FromAsync(channel.BeginOpen, channel.EndOpen, TimeSpan.FromSeconds(2), null)
                        .ConfigureAwait(false);

                    if (channel.State == CommunicationState.Opened)
                    {
                        Logger.Info("Tray - Successfully opened channel to {0}.", clientType);
                        return client;
                    }
                    else
                    {
                        channel.Abort();
                    }
                }
                catch (Exception e)
                {
                    if (e is EndpointNotFoundException)
                    {
                        Logger.Warn("Tray - Unable to find the endpoint for {0}.", clientType);
                    }
                    else if (e is TimeoutException)
                    {
                        Logger.Warn("Tray - Attempt to open channel timed out for {0}.", clientType);
                    }
                    else if (e is CommunicationException)
                    {
                        Logger.Warn("Tray - Failed to communicate with new channel for {0}.", clientType);
                    }
                    else
                    {
                        throw;
                    }

                    // Full exception details are logged only for a first failure that is not
                    // endpoint-not-found; later failures and missing endpoints log only the
                    // exception type name.
                    if (i == 0 && !(e is EndpointNotFoundException))
                    {
                        Logger.Warn(e);
                    }
                    else
                    {
                        Logger.Warn(e.GetType().Name);
                    }

                    ((IClientChannel)client).Abort();

                    // The failed channel has just been aborted. On the last attempt the exception
                    // goes to the caller, which in OnWindowLoadedAsync closes the tray.
                    if (i == attempts - 1)
                    {
                        throw;
                    }

                    Logger.Warn("Retrying...");
                }

                // This is also reached after a channel that opened into the wrong state. If every
                // open ends that way, the loop spends up to 5 × (2 + 2) = 20 seconds before
                // throwing.
                await Task.Delay(2000).ConfigureAwait(false);
            }

            throw new EndpointNotFoundException();
        }

        /// <summary>
        /// Swaps the color dictionary only when the wanted one is not already merged. The animation
        /// dictionary is removed and added again so it stays last. WPF searches merged dictionaries
        /// from last to first, so its keys take precedence over the color dictionaries.
        /// </summary>
        private void UpdateColorScheme(bool isHighContrast)
        {
            Collection<ResourceDictionary> mergedDictionaries = Application.Current.Resources.MergedDictionaries;

            // for performance, make the replacement only if the mode has changed
            if (isHighContrast && !mergedDictionaries.Contains(m_contrastDictionary))
            {
                mergedDictionaries.Remove(m_standardDictionary);
                mergedDictionaries.Add(m_contrastDictionary);
                mergedDictionaries.Remove(m_animationDictionary);
                mergedDictionaries.Add(m_animationDictionary);
            }
            else if (!isHighContrast && !mergedDictionaries.Contains(m_standardDictionary))
            {
                mergedDictionaries.Remove(m_contrastDictionary);
                mergedDictionaries.Add(m_standardDictionary);
                mergedDictionaries.Remove(m_animationDictionary);
                mergedDictionaries.Add(m_animationDictionary);
            }

            InvalidateVisual();
        }

        /// <summary>
        /// Timer callbacks must return void, so exceptions are caught here. The finally block
        /// rearms the one-shot timer for NotificationDelay, seven days, whether or not the check
        /// succeeded.
        /// </summary>
        private async void OnNotificationTimerElapsed(Object state)
        {
            try
            {
                await GetAndDisplayNotificationsAsync();
            }
            catch (Exception e)
            {
                Logger.Warn("There was an error getting notifications", e);
            }
            finally
            {
                m_notificationTimer.Change(NotificationDelay, Timeout.InfiniteTimeSpan);
            }
        }

        /// <summary>
        /// Loads the saved device list, fetches details for each device one call at a time, then
        /// sends those details with the locale to the notification service, allowing cached
        /// results.
        /// </summary>
        private async Task GetAndDisplayNotificationsAsync()
        {
            GetDevicesRequest request = new GetDevicesRequest { DeviceListId = DeviceListId };
            GetDevicesResponse response = await m_deviceService.GetDevicesAsync(request);

            List<IDetailedDevice> detailedDevices = new List<IDetailedDevice>();
            foreach (IDevice device in response.Devices)
            {
                GetDetailedDeviceRequest getDetailedDevicesRequest = new GetDetailedDeviceRequest
                {
                    Device = device,
                    Locale = LocaleHelper.GetDorlerenLocale()
                };
                GetDetailedDeviceResponse detailedDeviceResponse = await m_deviceService.GetDeviceDetailsAsync(getDetailedDevicesRequest);

                detailedDevices.Add(detailedDeviceResponse.Device);
            }

            NotificationRequest getNotificationsRequest = new NotificationRequest
            {
                CacheLevel = RequestCacheLevel.AllowCache,
                Locale = LocaleHelper.GetDorlerenLocale(),
                Devices = detailedDevices
            };
            NotificationResponse notificationResponse = new NotificationResponse(await m_notificationService.GetNotificationsAsync(getNotificationsRequest));

            if (notificationResponse == null || notificationResponse.Notifications == null)
            {
                Logger.Warn("Failed to get notifications, response is null.");
                return;
            }

            // At most one notice is shown per check: the first one with Critical level.
            INotification note = notificationResponse.Notifications.FirstOrDefault(x => x.Level == NotificationLevel.Critical);
            if (note != null)
            {
                // A unit ID above zero makes the click open the client for that device; zero or
                // less opens it without one.
                ShowNotification(note.Title, note.Message, () => LaunchExpress(note.UnitId > 0 ? note.UnitId : -1L), true, 0);
            }
        }

        /// <summary>
        /// Startup after the window loads: the window is hidden at once, and any failure while
        /// connecting or configuring closes the tray. Permissions read from the service decide
        /// whether the subscription handler is started at all, so they are applied before it.
        /// </summary>
        private async void OnWindowLoadedAsync(object sender, RoutedEventArgs e)
        {
            Hide();

            try
            {
                ChannelFactory<IConfigurationService> configurationChannelFactory = new ChannelFactory<IConfigurationService>("ConfigurationServiceEndpoint");
                this.m_configurationService = await OpenChannelAsync(configurationChannelFactory);

                ChannelFactory<IOperationService> operationChannelFactory = new ChannelFactory<IOperationService>("OperationServiceEndpoint");
                this.m_operationService = await OpenChannelAsync(operationChannelFactory);

                ChannelFactory<INotificationService> notificationChannelFactory = new ChannelFactory<INotificationService>("NotificationServiceEndpoint");
                this.m_notificationService = await OpenChannelAsync(notificationChannelFactory);

                ServiceStartupResponse startup = await m_configurationService.GetStartupConfigurationAsync();
                ConfigurationSettingsResponse settings = await m_configurationService.GetConfigurationSettingsAsync();

                // Startup permissions come from the service; a null WillLaunchExpress counts as
                // permission to launch.
                Properties.Settings.Default.HasBackgroundExecutionPermissions = startup.WillStartAutomatically;
                Properties.Settings.Default.HasExpressLaunchPermissions = settings.WillLaunchExpress ?? true;

                // A one-time autolaunch.config in the roaming application data folder overrides
                // launch permission: exactly "1" enables it and any other content disables it. The
                // value is sent to the service, stored locally, and the file is deleted. If
                // reading or sending fails, the file stays and is read again on the next start.
                string autoLaunchConfig = PathUtil.SafeCombine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    "Dorleren\\Express",
                    "autolaunch.config");
                if (File.Exists(autoLaunchConfig))
                {
                    try
                    {
                        string configString = File.ReadAllText(autoLaunchConfig);
                        bool shouldAutoLaunch = configString == "1";
                        ConfigurationSettingsRequest request = new ConfigurationSettingsRequest
                        {
                            ShouldStartExpress = shouldAutoLaunch
                        };
                        await m_configurationService.SetConfigurationSettingsAsync(request);
                        Properties.Settings.Default.HasExpressLaunchPermissions = shouldAutoLaunch;
                        File.Delete(autoLaunchConfig);
                    }
                    catch (Exception ex)
                    {
                        Logger.Warn("Unable to read autolaunch.config.", ex);
                    }
                }

                Properties.Settings.Default.Save();

                // Without background permission, the tray closes right after startup unless it was
                // started with a stay-alive argument.
                if (!Properties.Settings.Default.HasBackgroundExecutionPermissions)
                {
                    if (!Environment.GetCommandLineArgs().Any(x => x.Equals("stay-alive")))
                    {
                        Logger.Info("Tray does not have background permissions: closing tray");
                        CloseTray();
                        return;
                    }
                }

                // From here on, subscription events drive the tray: device changes, update
                // availability, sync start and end, and operation status.
                m_subscriptionHandler = new SubscriptionHandler();
                m_subscriptionHandler.DeviceChanged += OnDeviceChangedAsync;
                m_subscriptionHandler.UpdateAvailable += OnUpdateAvailable;
                m_subscriptionHandler.SyncStarted += OnSyncStarted;
                m_subscriptionHandler.SyncCompleted += OnSyncCompleted;
                m_subscriptionHandler.OperationStatus += OnOperationStatus;

                await m_subscriptionHandler.Start();

                ChannelFactory<IDeviceService> deviceChannelFactory = new ChannelFactory<IDeviceService>("DeviceServiceEndpoint");
                this.m_deviceService = await OpenChannelAsync(deviceChannelFactory);
            }
            catch (Exception exception)
            {
                Logger.Warn("Service connection failed: closing Tray", exception);
                CloseTray();
            }
        }

        /// <summary>
        /// Closing only hides the window; the tray keeps running until CloseTray calls
        /// Application.Current.Shutdown.
        /// </summary>
        private void OnWindowClosing(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
            Hide();
        }

        /// <summary>
        /// Opens the client for at most one inserted device per event, and only with launch
        /// permission. A device qualifies if its unit ID is missing from the saved device list, or
        /// if it needs user attention and its saved FIT_TYPE data list is empty; the first match
        /// ends the loop.
        /// </summary>
        private async void OnDeviceChangedAsync(object sender, DeviceChangedEventArgs e)
        {
            if (e == null || e.InsertedDevices == null)
            {
                return;
            }

            if (!Properties.Settings.Default.HasExpressLaunchPermissions)
            {
                Logger.Info("Tray does not have launch permissions");
                return;
            }

            GetDevicesResponse deviceResponse;
            try
            {
                GetDevicesRequest request = new GetDevicesRequest { DeviceListId = DeviceListId };
                deviceResponse = await m_deviceService.GetDevicesAsync(request);
            }
            catch (Exception ex)
            {
                Logger.Warn("There was an error checking if we should launch express for this device", ex);
                return;
            }
            
            // launch Express if a new device is detected
            foreach (IDetailedDevice device in e.InsertedDevices)
            {
                long unitId = device.UnitID;
                IDevice savedDevice = deviceResponse.Devices.FirstOrDefault(x => x.UnitID == unitId);

                if (savedDevice == null)
                {
                    // This is a new device we haven't seen before
                    LaunchExpress(unitId);
                    return;
                }
                else if (device.Capabilities.RequiresUserAttention && savedDevice.DataTypes["FIT_TYPE"].Count() == 0)
                {
                    // This device needs user attention
                    LaunchExpress(unitId);
                    return;
                }
            }
        }

        /// <summary>
        /// Shows the sync result, then removes one entry for the device. The animation stops only
        /// when no entries remain; for example, two syncs started for unit 5 need two completions
        /// before the icon stops.
        /// </summary>
        private void OnSyncCompleted(object sender, SyncCompletedEventArgs args)
        {
            if (args == null || args.Device == null)
            {
                return;
            }

            Logger.Info("Sync completed: {0}", args.Device.UnitID);
            HandleSyncNotifications(args);

            lock (m_runningSyncs)
            {
                m_runningSyncs.Remove(args.Device.UnitID);

                // stop animation once all syncs for all devices have finished
                if (!m_runningSyncs.Any())
                {
                    Logger.Info("Stopping tray sync animation");
                    StopTrayAnimation();
                }
            }
        }

        /// <summary>
        /// Error type is checked before IsSuccessful, in this order: unauthorized, hard failure,
        /// partial transfer, wrong computer time, any other failure, then success. Every case
        /// except success opens the client for the device on click. A successful sync may show a
        /// battery notice instead of the completion notice, and the completion notice opens the
        /// ConnectBaseUrl.
        /// </summary>
        private void HandleSyncNotifications(SyncCompletedEventArgs args)
        {
            IDevice device = args.Device;
            bool isFailure = !args.IsSuccessful;
            bool isHardSyncFailure =
                (args.ErrorType == ErrorType.ActivityTracker || args.ErrorType == ErrorType.ConsentUnknown);
            bool isSoftSyncFailure = args.ErrorType == ErrorType.PartialUpload ||
                                     args.ErrorType == ErrorType.PartialDownload ||
                                     args.ErrorType == ErrorType.TrueUp;
            bool isIncorrectTime = args.ErrorType == ErrorType.ComputerTime;
            bool isMissingConnectData = args.ErrorType == ErrorType.Unauthorized;

            string title = string.Empty;
            string message = string.Empty;
            Action clickAction = () => LaunchExpress(device.UnitID);

            if (isMissingConnectData)
            {
                title = Properties.Resources.SyncErrorTitle;
                message = string.Format(Properties.Resources.SyncErrorUpdateConnectData, args.RegistrationEmail);
            }
            else if (isHardSyncFailure)
            {
                title = Properties.Resources.SyncFailed;
                message = string.Format(Properties.Resources.SyncTrayErrorSeeExpress, device.Model);
            }
            else if (isSoftSyncFailure)
            {
                title = Properties.Resources.PartialSyncToolTip;
                message = string.Format(Properties.Resources.PartialSyncTrayError, device.Model);
            }
            else if (isIncorrectTime)
            {
                title = Properties.Resources.SyncFailed;
                message = string.Format(Properties.Resources.IncorrectTimeNotification, (device?.Model ?? string.Empty));
            }
            else if (isFailure)
            {
                title = Properties.Resources.SyncFailed;
                message = string.Format(Properties.Resources.SyncTrayError, device.Model);
            }
            else
            {
                // A low-battery notice replaces the sync-complete notice rather than adding a
                // second one.
                if (ShowBatteryNotification(args))
                {
                    return;
                }

                title = Properties.Resources.BubbleMessageSyncTitle;
                message = string.Format(Properties.Resources.BubbleMessageSyncComplete, device.Model);
                clickAction = LaunchConnect;
            }

            ShowNotification(title, message, clickAction, true);
        }

        /// <summary>
        /// Critical battery is announced after every sync. Low battery is announced only once per
        /// device while this tray runs, since the flag lives only in memory. Example: unit 7
        /// reporting low on two syncs gets one notice, while critical gets two. Returns true when a
        /// notice was shown, so the caller skips its own.
        /// </summary>
        private bool ShowBatteryNotification(SyncCompletedEventArgs args)
        {
            IDevice device = args.Device;

            BatteryStatus status = ((IDetailedDevice)device).BatteryStatus;
            bool promptShown = m_devicesWithBatteryPrompts.ContainsKey(device.UnitID) && m_devicesWithBatteryPrompts[device.UnitID];

            if ((status == BatteryStatus.BatteryStatus_Low && !promptShown) ||
                (status == BatteryStatus.BatteryStatus_Critical))
            {
                ShowNotification(Properties.Resources.BatteriesAreLow,
                    string.Format(Properties.Resources.BatteriesAreLowSeeExpress, device.Model),
                    () => LaunchExpress(device.UnitID),
                    true);

                m_devicesWithBatteryPrompts[device.UnitID] = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// The animation starts even when the event carries no device. Then nothing is added to the
        /// running list, and the animation stops only when a later completion leaves the list
        /// empty.
        /// </summary>
        private void OnSyncStarted(object sender, SyncStartedEventArgs args)
        {
            if (args == null)
            {
                return;
            }

            lock (m_runningSyncs)
            {
                Logger.Info("Starting tray sync animation");
                StartTrayAnimation();
                if (args.Device == null)
                {
                    return;
                }

                Logger.Info("Sync started: {0}", args.Device.UnitID);
                m_runningSyncs.Add(args.Device.UnitID);
            }
        }

        /// <summary>
        /// Collects updates worth announcing for the device and restarts the bubble delay.
        /// </summary>
        private void OnUpdateAvailable(object sender, UpdateAvailableEventArgs e)
        {
            if (e == null || e.Device == null)
            {
                return;
            }

            // combine any new updates with ones previously seen for this device
            List<IUpdate> updates = new List<IUpdate>();
            // Updates already queued for the device are kept, so repeated events accumulate until
            // the bubble delay fires and clears them.
            if (m_devicesWithUpdates.ContainsKey(e.Device.UnitID))
            {
                updates.AddRange(m_devicesWithUpdates[e.Device.UnitID].Updates);
            }

            foreach (IUpdate update in e.Updates)
            {
                if (update is ISoftwareUpdate softwareUpdate)
                {
                    // Only software changes more severe than Optional are kept
                    // for a notice. Less severe ones are dropped here.
                    if (softwareUpdate.ChangeSeverity > SoftwareChangeSeverity.Optional)
                    {
                        // Only show major versions notification trays
                        updates.Add(update);
                    }
                }
                else
                {
                    // don't alert user when we have a new preload
                    IPreloadedMapUpdate mapUpdate = update as IPreloadedMapUpdate;
                    // Non-software updates are skipped when an update with the same UpdateKey is
                    // already queued.
                    if (!updates.Any(x => x.UpdateKey.Equals(update.UpdateKey)))
                    {
                        // Purchasable preloaded maps are never queued for a notice.
                        if (mapUpdate == null || mapUpdate.UpdateType != MapUpdateType.Purchasable)
                        {
                            updates.Add(update);
                        }
                    }
                }
            }

            // Nothing to announce: the default tooltip is restored only if no other device is
            // still waiting.
            if (!updates.Any())
            {
                if (m_devicesWithUpdates.Count == 0)
                {
                    m_savedTrayTooltip = Properties.Resources.DorlerenExpress;
                    m_trayIcon.Text = m_savedTrayTooltip;
                }

                return;
            }

            m_devicesWithUpdates[e.Device.UnitID] = new DeviceUpdateContainer(e.Device, updates);

            // A single pending device makes bubble clicks open the client for it. Update events
            // for units A and then B within the delay give a count of 2 and reset the launch ID to
            // -1.
            if (m_devicesWithUpdates.Count == 1)
            {
                m_launchUnitID = e.Device.UnitID;
            }
            else
            {
                m_launchUnitID = -1;
            }

            // Restarting the one-shot timer pushes the notices back by the full delay on every
            // qualifying event.
            m_bubbleDelayTimer.Change(BubbleDelayMilliseconds, -1);
        }

        /// <summary>
        /// Sets the tooltip from the operations currently running, asking the operation service on
        /// each event. Install and update operations show Updating, which takes priority over
        /// Syncing for computer map updates, DLC installs and sync downloads. With none of these,
        /// or nothing running, the saved tooltip returns.
        /// </summary>
        private void OnOperationStatus(object sender, OperationStatusEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            IEnumerable<OperationToken> runningOps = m_operationService.GetOperationQueueStatus().RunningOperations;
            if (!runningOps.Any())
            {
                m_trayIcon.Text = m_savedTrayTooltip;
                return;
            }

            bool isSyncing = runningOps.Any(x =>
                x.Type == OperationType.BackupAutomotive ||
                x.Type == OperationType.TransferAutomotive ||
                x.Type == OperationType.WriteFitSettings ||
                x.Type == OperationType.SoftwareUpdate ||
                x.Type == OperationType.RequiredSoftwareUpdate ||
                x.Type == OperationType.LanguagePack ||
                x.Type == OperationType.DeviceMapUpdate ||
                x.Type == OperationType.GarageUpdate ||
                x.Type == OperationType.GeminiMapUpdate ||
                x.Type == OperationType.ChartInstall);
            if (isSyncing)
            {
                m_trayIcon.Text = Properties.Resources.Updating;
                return;
            }

            bool isSyncingWithPossibleDownload = runningOps.Any(x =>
                        x.Type == OperationType.ComputerMapUpdate ||
                        x.Type == OperationType.InstallDlc ||
                        x.Type == OperationType.SyncDownload);
            if (isSyncingWithPossibleDownload)
            {
                m_trayIcon.Text = Properties.Resources.Syncing;
                return;
            }

            m_trayIcon.Text = m_savedTrayTooltip;
        }
    }
}
