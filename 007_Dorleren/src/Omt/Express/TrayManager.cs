/*
 * Runs the app's tray presence: a notification-area icon with launch and exit menu items, a
 * tooltip that reflects running operations, and pop-up notifications that use Windows toasts on
 * Windows 8 or newer and tray balloons otherwise. Handlers for subscription-service messages and
 * for sync completions feed this. Update messages are gathered per unit id in m_devicesWithUpdates
 * under a lock, and the bubble delay timer turns them into one notification per device once 10
 * seconds pass without another update message. A second timer polls a notification service at a
 * random point within 10 minutes of construction and then every 7 days. Notifications appear only
 * while the icon is visible and no main window is open, and clicking one runs an action that opens
 * or reuses the main window, optionally for a given unit.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Resources;

using Windows.Data.Xml.Dom;
using Windows.UI.Notifications;

using Autofac;

using DeviceManagement.Messages;

using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Dlc;
using Dorleren.Omt.Service.Dlc.SafetyCamera;
using Dorleren.Omt.Service.Notifications;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Settings;
using Dorleren.Omt.Service.Shared;
using Dorleren.Omt.Service.Shared.Locale;
using Dorleren.Omt.Service.Subscription;
using Dorleren.Omt.Service.Sync;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Service.Update.Software;
using Dorleren.Omt.Service.Utility;
using Dorleren.Omt.Express.UI;

using NLog;

using Application = System.Windows.Application;
using Message = Dorleren.Omt.Service.Subscription.Message;

namespace Dorleren.Omt.Express
{
    /// <summary>
    /// Autofac calls Start on IStartable components once the container is built, and the sync
    /// service calls back through ISyncListener after Register(this) in the constructor.
    /// </summary>
    internal sealed class TrayManager : IStartable, IDisposable, ISyncListener
    {
        #region Private Fields

        /// <summary>
        /// Passed to ToastNotificationManager.CreateToastNotifier, so toasts are raised under this
        /// application user model id.
        /// </summary>
        private const string AppUserModelId = "Dorleren.DorlerenExpress";
        /// <summary>
        /// Device list id sent with every GetDevicesRequest in this class, so all lookups read the
        /// same list.
        /// </summary>
        private const string DeviceListId = "Dorleren.Omt.Express.DeviceList";
        private const string ExpressIconPackUri = "pack://application:,,,/Resources/Graphics/express.ico";

        /// <summary>
        /// Guards m_devicesWithUpdates, which the update message handler fills and the bubble delay
        /// timer callback drains on a thread-pool thread.
        /// </summary>
        private readonly object m_devicesWithUpdatesLock = new object();

        /// <summary>
        /// Created disabled; each accepted update message re-arms it for BubbleDelay, so a burst of
        /// messages yields a single round of notifications.
        /// </summary>
        private readonly System.Threading.Timer m_bubbleDelayTimer;
        /// <summary>
        /// One-shot timer that its own callback reschedules after every run.
        /// </summary>
        private readonly System.Threading.Timer m_notificationTimer;
        /// <summary>
        /// Keyed by unit id, so a later update message for the same unit replaces the earlier entry
        /// after merging its updates.
        /// </summary>
        private readonly Dictionary<uint, DeviceUpdateContainer> m_devicesWithUpdates;
        private readonly IDeviceService m_deviceService;
        private readonly IOperationService m_operationService;
        private readonly INotificationService m_notificationService;
        private readonly ISubService m_subService;
        private readonly global::Services.ISubscriptionService _subscriptionService;
        private readonly INavigationService m_navigationService;
        private readonly ISyncService m_syncService;
        private readonly Func<Networking.UnitId, Networking.Omt.IUnitService> m_unitServiceFunc;
        private readonly Func<MainWindow> m_mainWindowFactory;

        private NotifyIcon m_trayIcon;
        /// <summary>
        /// Action of the most recently shown notification, shared with the balloon click handler
        /// because a balloon carries no action of its own.
        /// </summary>
        private Action m_clickAction;
        /// <summary>
        /// Unit to open when a bubble is clicked; set only while exactly one device has queued
        /// updates, otherwise null so the window opens without choosing a device.
        /// </summary>
        private uint? m_launchUnitId;
        /// <summary>
        /// Tooltip restored by the operation status handler once no update or sync operation is
        /// running.
        /// </summary>
        private string m_savedTrayTooltip;

        private static readonly TimeSpan NotificationDelay = TimeSpan.FromDays(7);
        private static readonly TimeSpan BubbleDelay = TimeSpan.FromSeconds(10);
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        #endregion

        #region Private Classes

        /// <summary>
        /// Pairs a device with the update list that passed the filter in the update message
        /// handler.
        /// </summary>
        private class DeviceUpdateContainer
        {
            #region Properties

            public IDevice Device { get; }
            public IEnumerable<IUpdate> Updates { get; }

            #endregion

            #region Constructors

            public DeviceUpdateContainer(IDevice device, IEnumerable<IUpdate> updates)
            {
                Device = device;
                // A null list becomes empty, so GetUpdateMessageBase and the merge step can
                // enumerate Updates without a null check.
                Updates = updates ?? new List<IUpdate>();
            }

            #endregion
        }

        #endregion

        #region Properties

        /// <summary>
        /// Version 6.2.9200 is the Windows 8 release build; on anything older the toast API is not
        /// used and ShowBalloonTip is called instead.
        /// </summary>
        private static bool IsWindowsEightOrNewer => Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version >= new Version(6, 2, 9200, 0);

        /// <summary>
        /// Pop-ups are shown only while the app sits in the tray with no main window; once a window
        /// is open, every notification is dropped.
        /// </summary>
        private bool ShouldShowNotifications => m_trayIcon.Visible && Application.Current != null && Application.Current.MainWindow == null;

        #endregion

        #region Constructors

        public TrayManager(IOperationService operationService, INotificationService notificationService, ISubService subService,
                           global::Services.ISubscriptionService subscriptionService, IDeviceService deviceService, INavigationService navigationService,
                           ISyncService syncService, Func<Networking.UnitId, Networking.Omt.IUnitService> unitServiceFunc, Func<MainWindow> mainWindowFactory)
        {
            // Each dependency is checked here, so all later code uses these fields without null
            // checks.
            m_operationService = operationService ?? throw new ArgumentNullException(nameof(operationService));
            m_notificationService = notificationService ?? throw new ArgumentNullException(nameof(notificationService));
            m_subService = subService ?? throw new ArgumentNullException(nameof(subService));
            _subscriptionService = subscriptionService ?? throw new ArgumentNullException(nameof(subscriptionService));
            m_deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            m_syncService = syncService ?? throw new ArgumentNullException(nameof(syncService));
            m_unitServiceFunc = unitServiceFunc ?? throw new ArgumentNullException(nameof(unitServiceFunc));
            m_mainWindowFactory = mainWindowFactory ?? throw new ArgumentNullException(nameof(mainWindowFactory));

            m_devicesWithUpdates = new Dictionary<uint, DeviceUpdateContainer>();

            // The icon is read from a WPF pack resource; when the resource stream is missing, icon
            // stays null and the NotifyIcon is created without an image.
            var iconResource = Application.GetResourceStream(new Uri(ExpressIconPackUri));

            Icon icon = null;

            if (iconResource?.Stream != null)
            {
                using (var iconStream = iconResource.Stream)
                {
                    icon = new Icon(iconStream);
                }
            }

            // Create a tray icon
            m_trayIcon = new NotifyIcon();
            // Title and tooltip both start as the product name; ShowToastNotification falls back
            // to this tooltip text when a notification has no title.
            m_trayIcon.Icon = icon;

            m_trayIcon.BalloonTipTitle = Resources.DorlerenExpress;
            m_trayIcon.Text = Resources.DorlerenExpress;
            m_trayIcon.DoubleClick += OnTrayIconDoubleClick;
            m_trayIcon.BalloonTipClicked += OnTrayIconBalloonTipClicked;
            // Both menu items are disabled and re-enabled as a group by OnQuitClicked, which walks
            // MenuItems in order.
            m_trayIcon.ContextMenu = new ContextMenu(new[]
                                                     {
                                                         new MenuItem(Resources.MenuItemLaunch, (s, e) => LaunchExpress()), 
                                                         new MenuItem(Resources.MenuItemExit, OnQuitClicked)
                                                     });

            // Show the tray icon
            Start();

            // Timeout.Infinite for both due time and period creates the timer stopped, so it does
            // nothing until the update handler calls Change.
            m_bubbleDelayTimer = new System.Threading.Timer(OnBubbleDelayTimerElapsed, null, Timeout.Infinite, Timeout.Infinite);

            // Start a timer to check for new notifications
            var random = new Random();
            // The first poll happens after a random delay of 0 to 600000 ms (up to 10 minutes),
            // and the callback then reschedules it every NotificationDelay.
            var interval = random.Next(0, 600000);
            m_notificationTimer = new System.Threading.Timer(OnNotificationTimerElapsed, null, interval, Timeout.Infinite);

            // Register for notifications
            m_subService.SubscribeAsync<DeviceChangedMessage>(OnDeviceChangedMessageAsync);
            // Subscriptions are made after the icon and both timers exist, because the handlers
            // touch all of them.
            m_subService.SubscribeAsync<UpdateMessage>(OnUpdateMessageAsync);
            m_subService.Subscribe<OperationStatusMessage>(OnOperationStatusMessage);
            m_subService.Subscribe<SyncProhibitedMessage>(OnSyncProhibitedMessage);
            m_subService.Subscribe<ConsentsRequiredMessage>(OnConsentsRequiredMessage);
            _subscriptionService.Subscribe<LockedDeviceConnectedMessage>(OnLockedDeviceConnected);
            m_syncService.Register(this);
        }

        #endregion

        public void Dispose()
        {
            // Disposing the timers first stops further scheduled callbacks before the tray icon
            // they update is disposed.
            m_notificationTimer?.Dispose();
            m_bubbleDelayTimer?.Dispose();

            m_trayIcon.DoubleClick -= OnTrayIconDoubleClick;
            m_trayIcon.BalloonTipClicked -= OnTrayIconBalloonTipClicked;

            m_trayIcon?.Dispose();
            m_trayIcon = null;
            
            // Each subscription made in the constructor is removed with the same handler, so the
            // services drop their references to this instance.
            m_subService.UnsubscribeAsync<DeviceChangedMessage>(OnDeviceChangedMessageAsync);
            m_subService.UnsubscribeAsync<UpdateMessage>(OnUpdateMessageAsync);
            m_subService.Unsubscribe<OperationStatusMessage>(OnOperationStatusMessage);
            m_subService.Unsubscribe<SyncProhibitedMessage>(OnSyncProhibitedMessage);
            m_subService.Unsubscribe<ConsentsRequiredMessage>(OnConsentsRequiredMessage);
            _subscriptionService.Unsubscribe<LockedDeviceConnectedMessage>(OnLockedDeviceConnected);
            m_syncService.Unregister(this);
        }

        /// <summary>
        /// Also called from the constructor, so the icon is visible before Autofac calls it again;
        /// setting Visible twice has no further effect.
        /// </summary>
        public void Start()
        {
            m_trayIcon.Visible = true;
        }

        /// <summary>
        /// Quits the whole application, first asking the user when work is running or when the app
        /// is set to keep running in the background.
        /// </summary>
        private async void OnQuitClicked(object sender, EventArgs args)
        {
            try
            {
                Logger.Info("Full application shutdown clicked");

                // Menu items are disabled during the awaited settings read and the modal dialog,
                // so a second Exit click cannot start a parallel shutdown.
                foreach (MenuItem item in m_trayIcon.ContextMenu.MenuItems)
                {
                    item.Enabled = false;
                }

                MessageViewModel confirmQuitViewModel = null;
                // Any running operation other than an MtpSync counts as work the user must confirm
                // losing; MtpSync alone does not trigger the question.
                if (m_operationService.GetOperationQueueStatus().RunningOperations.Any(x => x.Type != OperationType.MtpSync))
                {
                    confirmQuitViewModel = MessageViewModel.CreateMultiOptionMessage(Resources.QuitConfirmTitle,
                        Resources.QuitConfirmMessage, Resources.QuitButton, Resources.DontQuit);
                }
                else
                {
                    var userSettings = await SettingsManager.GetAsync<UserSettings>();
                    if (userSettings.RunExpressInBackground)
                    {
                        confirmQuitViewModel = MessageViewModel.CreateMultiOptionMessage(Resources.RunInBackgroundTitle,
                            Resources.RunInBackgroundMsg, Resources.QuitButton, Resources.RunInBackgroundButton);
                    }
                }

                // With no dialog, or when ShowModal returns true, execution falls through to
                // cancel and shut down; a false result re-enables the menu and keeps the app
                // running.
                if (confirmQuitViewModel != null && !m_navigationService.ShowModal(confirmQuitViewModel, true, ModalType.Generic))
                {
                    foreach (MenuItem item in m_trayIcon.ContextMenu.MenuItems)
                    {
                        item.Enabled = true;
                    }

                    return;
                }

                // Operations are cancelled before Shutdown so they are not left running while the
                // application ends.
                m_operationService.CancelAllOperations();
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Error during requested full shutdown.");
            }

            // Placed after the catch, so an exception in the confirmation steps still ends in
            // shutdown.
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Picks a format string with the device model as argument {0}, or an empty string when
        /// there is nothing to announce, which the caller takes as "no notification".
        /// </summary>
        private static string GetUpdateMessageBase(DeviceUpdateContainer deviceWithUpdates)
        {
            // A device without detailed information gets the generic message, since its
            // capabilities cannot be read.
            if (!(deviceWithUpdates.Device is IDetailedDevice device))
            {
                return Resources.UpdatesAvailableMessage;
            }

            var messageList = deviceWithUpdates.Updates.ToList();
            var hasCourseViewUpdates = device.Capabilities.SupportsCourseViewUpdates;
            var hasBnrUpdates = messageList.Any(u => u is SafetyCameraUpdate || u is DlcUpdate);
            var hasSoftwareUpdates = messageList.Any(u => u is ISoftwareUpdate);
            var hasMapUpdates = messageList.Any(u => u is IMapUpdate);

            // Order of checks: safety camera or DLC updates force the generic message, then maps
            // with software, then software alone, then maps alone. Example: a map and a software
            // update on a device that supports course view updates gives
            // NewCoursesAndSoftwareAvailable.
            if (hasBnrUpdates)
            {
                return Resources.UpdatesAvailableMessage;
            }
            else if (hasMapUpdates && hasSoftwareUpdates)
            {
                return hasCourseViewUpdates ? Resources.NewCoursesAndSoftwareAvailable : Resources.NewMapsAndSoftware;
            }
            else if (hasSoftwareUpdates)
            {
                return Resources.NewSoftwareAvailable;
            }
            else if (hasMapUpdates)
            {
                return hasCourseViewUpdates ? Resources.NewCoursesAvailable : Resources.NewMapsAvailable;
            }

            return string.Empty;
        }

        /// <summary>
        /// Entry point for all pop-ups; the work is moved to the WPF dispatcher because callers
        /// include timer and message callbacks off the UI thread.
        /// </summary>
        private void ShowNotification(string title, string message, Action clickAction, int timeout = 2000)
        {
            // Empty or whitespace messages are dropped before anything is queued, which is how an
            // empty result from GetUpdateMessageBase is ignored.
            if (string.IsNullOrWhiteSpace(message))
            {
                return;
            }

            Application.Current?.Dispatcher?.InvokeAsync(() =>
            {
                // Checked when the dispatched work runs, not when it is queued, so a window opened
                // in between still suppresses the pop-up.
                if (!ShouldShowNotifications)
                {
                    return;
                }

                if (IsWindowsEightOrNewer)
                {
                    ShowToastNotification(title, message, clickAction);
                }
                else
                {
                    ShowBalloonTip(message, clickAction, timeout);
                }
            });
        }

        /// <summary>
        /// Fills the two text elements of the ToastText02 template with a title and a message and
        /// shows it under AppUserModelId.
        /// </summary>
        private void ShowToastNotification(string title, string message, Action clickAction)
        {
            var template = ToastNotificationManager.GetTemplateContent(ToastTemplateType.ToastText02);
            var textNodes = template.GetElementsByTagName("text");

            // First node is title
            textNodes[0].AppendChild(template.CreateTextNode(!string.IsNullOrEmpty(title) ? title : m_trayIcon.Text));

            // Second node is message
            textNodes[1].AppendChild(template.CreateTextNode(message));

            // Wire up toast click event
            var toast = new ToastNotification(template);
            // Toasts run the click action themselves through Activated; the action is also stored
            // in m_clickAction so the field always refers to the latest notification.
            toast.Activated += (sender, e) =>
            {
                clickAction.Invoke();
            };

            // Publish the toast
            ToastNotificationManager.CreateToastNotifier(AppUserModelId).Show(toast);
            m_clickAction = clickAction;
        }

        /// <summary>
        /// Balloons show only text, so the title argument is not used on this path.
        /// </summary>
        private void ShowBalloonTip(string message, Action clickAction, int timeout = 2000)
        {
            // Long text is cut to 253 characters plus "...": a 300-character message becomes 256
            // characters.
            if (message.Length > 256)
            {
                message = message.Substring(0, 253) + "...";
            }
            m_trayIcon.BalloonTipText = message;
            m_trayIcon.ShowBalloonTip(timeout);

            m_clickAction = clickAction;
        }

        #region Tray Event Handlers

        private void OnTrayIconDoubleClick(object sender, EventArgs e)
        {
            LaunchExpress();
        }

        /// <summary>
        /// Runs whatever action the latest notification stored; if none has been shown yet, nothing
        /// happens.
        /// </summary>
        private void OnTrayIconBalloonTipClicked(object sender, EventArgs e)
        {
            // For balloon tips, we have to help it along with this handler.
            m_clickAction?.Invoke();
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Fires BubbleDelay after the last accepted update message; drains the queued devices
        /// under the lock, sets the tooltip and shows one notification per device.
        /// </summary>
        private void OnBubbleDelayTimerElapsed(object state)
        {
            lock (m_devicesWithUpdatesLock)
            {
                // Nothing queued means the tooltip just returns to the product name.
                if (!m_devicesWithUpdates.Any())
                {
                    m_trayIcon.Text = Resources.DorlerenExpress;
                    return;
                }

                var message = Resources.IconMessageAvailable;

                // NotifyIcon rejects tooltip text longer than 63 characters, so longer text is cut
                // to 59 characters plus "..." (62 in all).
                if (message.Length > 63)
                {
                    message = message.Substring(0, 59) + "...";
                }

                // Saved so the operation status handler can restore this tooltip once update or
                // sync operations finish.
                m_savedTrayTooltip = message;
                m_trayIcon.Text = m_savedTrayTooltip;

                foreach (var entry in m_devicesWithUpdates)
                {
                    var messageBase = GetUpdateMessageBase(entry.Value);

                    if (!string.IsNullOrWhiteSpace(messageBase))
                    {
                        // The chosen message base is a format string whose {0} is filled with the
                        // device model.
                        string bubbleMessage = string.Format(messageBase, entry.Value.Device.Model);
                        ShowNotification(Resources.UpdatesAvailableTitle, bubbleMessage, LaunchExpressFromBubble);
                    }
                }

                // Cleared inside the lock, so updates that arrive later start a fresh batch and a
                // new timer run.
                m_devicesWithUpdates.Clear();
            }
        }

        // Brings up an existing instance of the app or creates one. Mainly used to deal with a device change.
        private void LaunchExpressIfWindowIsClosed(uint? unitId = null)
        {
            // The window check runs on the dispatcher so it reads MainWindow on the UI thread; an
            // already open window is left alone and no launch message is published.
            Application.Current.Dispatcher.InvokeAsync(() =>
            {
                if (Application.Current.MainWindow == null)
                {
                    LaunchExpress(unitId);
                }
            });
        }

        /// <summary>
        /// Click action for update bubbles; the stored unit id is used once and then cleared, so
        /// later clicks open the window without selecting a device.
        /// </summary>
        private void LaunchExpressFromBubble()
        {
            LaunchExpress(m_launchUnitId);
            m_launchUnitId = null;
        }

        /// <summary>
        /// Shows a new main window when none exists, then, given a unit id, publishes a launch
        /// message that names it.
        /// </summary>
        private void LaunchExpress(uint? unitId = null)
        {
            Application.Current.Dispatcher.InvokeAsync(() =>
            {
                if (Application.Current.MainWindow == null)
                {
                    m_mainWindowFactory().Show();
                }

                if(unitId == null)
                {
                    return;
                }

                var uriBuilder = new UriBuilder("basiclaunch", "launch");
                uriBuilder.Query = $"deviceId={unitId}";

                m_subService.Publish(new Message(uriBuilder.Uri.ToString()));
            });
        }

        /// <summary>
        /// Opens the Connect base URL with the shell's default handler; failures are only logged,
        /// so a notification click never throws.
        /// </summary>
        private static void LaunchConnect()
        {
            try
            {
                Logger.Info($"Launching URL {Overrides.ConnectBaseUrl}");
                Process.Start(Overrides.ConnectBaseUrl);
            }
            catch (Exception e)
            {
                Logger.Warn(e, $"Failed to launch URL: {Overrides.ConnectBaseUrl}");
            }
        }

        /// <summary>
        /// Errors are logged and swallowed because an async void timer callback has no caller to
        /// catch them.
        /// </summary>
        private async void OnNotificationTimerElapsed(object state)
        {
            try
            {
                await GetAndDisplayNotificationsAsync();
            }
            catch (Exception e)
            {
                Logger.Warn(e, "There was an error getting notifications");
            }
            finally
            {
                // Rescheduled in finally, so the next poll happens NotificationDelay (7 days)
                // later whether this poll succeeded or failed.
                m_notificationTimer.Change(NotificationDelay, Timeout.InfiniteTimeSpan);
            }
        }

        /// <summary>
        /// Loads the device list, fetches details for each device one after another, then asks the
        /// notification service about all of them at once.
        /// </summary>
        private async Task GetAndDisplayNotificationsAsync()
        {
            var request = new GetDevicesRequest { DeviceListId = DeviceListId };
            var getDevicesResponse = await m_deviceService.GetDevicesAsync(request);
            var detailedDevices = new List<IDetailedDevice>();
            foreach (var device in getDevicesResponse.Devices)
            {
                var getDetailedDeviceRequest = new GetDetailedDeviceRequest
                {
                    Device = device,
                    Locale = LocaleHelper.GetDorlerenLocale(false)
                };
                // Any failing detail request ends the whole poll; the exception reaches the timer
                // callback, which logs it.
                var getDetailedResponse = await m_deviceService.GetDeviceDetailsAsync(getDetailedDeviceRequest);
                detailedDevices.Add(getDetailedResponse.Device);
            }

            var notificationRequest = new NotificationRequest
            {
                CacheLevel = RequestCacheLevel.AllowCache,
                Locale = LocaleHelper.GetDorlerenLocale(false),
                Devices = detailedDevices
            };

            var notifications = await m_notificationService.GetNotificationsAsync(notificationRequest);
            // We only care about critical notifications
            var notification = notifications.FirstOrDefault(x => x.Level == NotificationLevel.Critical);
            if (notification != null)
            {
                // A unit id of zero or less becomes null, so clicking the notification opens the
                // window without selecting a device.
                uint? unitId = notification.UnitId <= 0 ? null : (uint?) notification.UnitId;
                // A timeout of 0 is passed for the balloon path.
                ShowNotification(notification.Title, notification.Message, () => { LaunchExpress(unitId); }, 0);
            }
        }

        private void OnLockedDeviceConnected(LockedDeviceConnectedMessage msg)
        {
            ShowNotification(Resources.LockedDeviceTitle, Resources.LockedUnknownDeviceBanner, () => LaunchExpress(), 2000);
        }

        /// <summary>
        /// Opens the main window for a newly inserted device when the user allows launching on
        /// connection and the device is unknown to the device list or looks like it needs
        /// attention.
        /// </summary>
        private async Task OnDeviceChangedMessageAsync(DeviceChangedMessage message)
        {
            // Messages without an inserted list come from removals or other changes and are
            // ignored.
            if (message?.Inserted == null)
            {
                return;
            }

            var userSettings = await SettingsManager.GetAsync<UserSettings>();

            if (!userSettings.LaunchExpressOnDeviceConnection)
            {
                Logger.Info("Tray does not have launch permissions");
                return;
            }

            // We need to be able to determine if the device is CIQ or MTP.
            GetDevicesResponse getDevices;
            try
            {
                var request = new GetDevicesRequest { DeviceListId = DeviceListId };
                getDevices = await m_deviceService.GetDevicesAsync(request);
            }
            catch (Exception ex)
            {
                Logger.Warn(ex, "There was an error checking if we should launch express for this device");
                return;
            }
            // Only the first device that triggers a launch is acted on; the method returns right
            // after it.
            foreach (var device in message.Inserted)
            {
                var unitId = device.UnitID;
                var identifiedDevice = getDevices.Devices.FirstOrDefault(x => x.UnitID == unitId);
                if (identifiedDevice == null)
                {
                    //We don't know what type of device it is so just launch express and make the device.
                    LaunchExpressIfWindowIsClosed(unitId);
                    return;
                }
                // A device counts as needing a launch when its capabilities require user attention
                // and it lists no entries under the FIT_TYPE data type key.
                bool hasFit = identifiedDevice.DataTypes["FIT_TYPE"].Any();
                bool requiresUserAttention = device.Capabilities.RequiresUserAttention;
                //CIQ DEVICE will require user attention and not have FIT data
                if (requiresUserAttention && !hasFit)
                {
                    unitId = device.UnitID;
                    LaunchExpressIfWindowIsClosed(unitId);
                    return;
                }
            }
        }

        /// <summary>
        /// Queues a device's updates for a delayed notification after filtering out those that
        /// should not interrupt the user.
        /// </summary>
        private async Task OnUpdateMessageAsync(UpdateMessage message)
        {
            if (message?.Device == null)
            {
                return;
            }

            // Display info is fetched per unit and firmware part number, and its application
            // behaviors can switch the update banner off for that unit.
            Networking.Omt.Dto.UnitService.UnitDisplayInfo unitDisplayInfo =
                    await m_unitServiceFunc(new Networking.UnitId(message.Device.UnitID))
                            .GetUnitDisplayInfoAsync(message.Device.FirmwarePartNumber);
            Dictionary<string, string> behaviors = unitDisplayInfo.ApplicationBehaviors;

            if (behaviors != null)
            {
                // A missing key leaves updateBanner null, which Convert.ToBoolean turns into
                // false, so only an explicit true value suppresses the banner.
                behaviors.TryGetValue("DisableUpdateAvailableBanner", out string updateBanner);

                if (Convert.ToBoolean(updateBanner))
                {
                    return;
                }
            }

            lock (m_devicesWithUpdatesLock)
            {
                var filteredUpdates = new List<IUpdate>();

                // Updates already queued for this unit are kept and merged with the new ones
                // before filtering.
                if (m_devicesWithUpdates.ContainsKey(message.Device.UnitID))
                {
                    filteredUpdates.AddRange(m_devicesWithUpdates[message.Device.UnitID].Updates);
                }

                foreach (var update in message.Updates)
                {
                    if (update is ISoftwareUpdate softwareUpdate)
                    {
                        // Software updates only interrupt the user if we have a sync important software update or more
                        if (softwareUpdate.ChangeSeverity > SoftwareChangeSeverity.Optional)
                        {
                            filteredUpdates.Add(update);
                        }
                    }
                    else
                    {
                        // Non-software updates whose UpdateKey is already in the list, including
                        // ones merged from the earlier entry, are skipped, so the same update is
                        // not announced twice.
                        if (filteredUpdates.Any(x => x.UpdateKey.Equals(update.UpdateKey)))
                        {
                            continue;
                        }

                        var preloadedMap = update as IPreloadedMapUpdate;

                        // Preloaded maps that are only purchasable are not announced.
                        if (preloadedMap != null && preloadedMap.UpdateType == Dorleren.Omt.Service.Update.Map.MapUpdateType.Purchasable)
                        {
                            continue;
                        }

                        filteredUpdates.Add(update);
                    }

                }

                // When nothing passes the filter and no other device is queued, the tooltip goes
                // back to the product name; an existing entry for this unit is left as it was.
                if (!filteredUpdates.Any())
                {
                    if (m_devicesWithUpdates.Count == 0)
                    {
                        m_savedTrayTooltip = Resources.DorlerenExpress;
                        m_trayIcon.Text = m_savedTrayTooltip;
                    }
                    return;
                }

                var updateContainer = new DeviceUpdateContainer(message.Device, filteredUpdates);

                m_devicesWithUpdates[message.Device.UnitID] = updateContainer;

                // If there's only one device to update, we'll prepare to launch it as the default action.
                if (m_devicesWithUpdates.Count == 1)
                {
                    m_launchUnitId = message.Device.UnitID;
                }
                else
                {
                    m_launchUnitId = null;
                }

                // Re-arming here restarts the 10 second wait on each accepted message, so
                // notifications go out once messages stop arriving.
                m_bubbleDelayTimer.Change((int)BubbleDelay.TotalMilliseconds, Timeout.Infinite);
            }
        }

        /// <summary>
        /// Sets the tooltip from the whole running operation queue rather than from the message
        /// itself.
        /// </summary>
        private void OnOperationStatusMessage(OperationStatusMessage message)
        {
            if (message == null)
            {
                return;
            }

            var operations = m_operationService.GetOperationQueueStatus().RunningOperations.ToList();

            if (!operations.Any())
            {
                m_trayIcon.Text = m_savedTrayTooltip;
                return;
            }

            // Update-type operations take precedence: a running InstallDlc alongside a SyncUpload
            // shows Updating, not Syncing.
            if (operations.Any(
                    x => x.Type == OperationType.SoftwareUpdate ||
                         x.Type == OperationType.RequiredSoftwareUpdate ||
                         x.Type == OperationType.DeviceMapUpdate ||
                         x.Type == OperationType.ComputerMapUpdate ||
                         x.Type == OperationType.GarageUpdate ||
                         x.Type == OperationType.GeminiMapUpdate ||
                         x.Type == OperationType.LanguagePack ||
                         x.Type == OperationType.InstallDlc ||
                         x.Type == OperationType.ChartInstall
                    )
                )
            {
                m_trayIcon.Text = Resources.Updating;
            }
            else if (operations.Any(
                 x => x.Type == OperationType.SyncDownload ||
                      x.Type == OperationType.SyncUpload ||
                      x.Type == OperationType.SyncTrueUp ||
                      x.Type == OperationType.MediaTransfer
                 )
             )
            {
                m_trayIcon.Text = Resources.Syncing;
            }
            else
            {
                m_trayIcon.Text = m_savedTrayTooltip;
            }
        }

        /// <summary>
        /// A prohibited sync and required consents show the same text; the click opens the window
        /// for the unit named in the message.
        /// </summary>
        private void OnSyncProhibitedMessage(SyncProhibitedMessage message)
        {
            ShowNotification(Resources.SyncErrorTitle, Resources.SyncErrorAttention, () => { LaunchExpress(message.UnitId); }, 2000);
        }

        private void OnConsentsRequiredMessage(ConsentsRequiredMessage message)
        {
            ShowNotification(Resources.SyncErrorTitle, Resources.SyncErrorAttention, () => { LaunchExpress(message.UnitId); }, 2000);
        }

        #endregion

        /// <summary>
        /// Start and progress reports are not used; only completion produces a notification.
        /// </summary>
        void ISyncListener.SyncStarted(uint unitId, SyncType syncType)
        {
        }

        void ISyncListener.SyncProgress(uint unitId, SyncType syncType, double progress)
        {
        }

        /// <summary>
        /// Chooses a notification for a finished full sync from its error, then from a low battery,
        /// and otherwise announces success.
        /// </summary>
        async void ISyncListener.SyncComplete(uint unitId, SyncType syncType, SyncResult syncResult)
        {
            // Currently we only send notifications for sync complete for MTP Sync. We will no longer send notifications from a BNR sync or OTA Structure sync only (a sync where
            // we just delete and reload BNR from our servers).
            if (syncType != SyncType.Full)
            {
                return;
            }
            // The device is looked up again to get its model and battery status; a failed lookup
            // or an unknown unit shows nothing.
            GetDevicesResponse devices;
            try
            {
                var request = new GetDevicesRequest { DeviceListId = DeviceListId };
                devices = await m_deviceService.GetDevicesAsync(request);
            }
            catch (Exception ex)
            {
                Logger.Warn(ex, "There was an error getting devices after sync");
                return;
            }
            // If the list holds two devices with this unit id, the first one is used.
            var device = devices.Devices.FirstOrDefault(i => i.UnitID == unitId);

            if (device == null)
            {
                return;
            }

            // Default click action for every error and low-battery message; the success path
            // replaces it with opening Connect.
            Action clickAction = () => LaunchExpress(unitId);

            string messageTitle;
            string messageBody;

            if (syncResult.Error != null)
            {
                switch (syncResult.Error)
                {
                    // For an unauthorized fault, the registration user name read from the device's
                    // data store is inserted into the message.
                    case SyncError.UnauthorizedFault:
                        var getDataStoreRequest = new GetDataStoreRequest();
                        getDataStoreRequest.Device = device;
                        getDataStoreRequest.DataStoreId = "Dorleren.Omt.Express.Repositories.DeviceRepository";
                        GetDataStoreResponse registrationInfo;
                        try
                        {
                            registrationInfo = await m_deviceService.GetDataStoreAsync(getDataStoreRequest);
                        }
                        catch (Exception ex)
                        {
                            // A failure to read the data store ends the handler without a
                            // notification.
                            Logger.Warn(ex, "There was an error getting the device's data store after sync");
                            return;
                        }

                        registrationInfo.DataStore.GetString("RegistrationEmail");
                        var legacyUserName = registrationInfo.DataStore.GetString("RegistrationUserName");

                        messageTitle = Resources.SyncErrorTitle;
                        messageBody = string.Format(Resources.SyncErrorUpdateConnectData, legacyUserName);

                        ShowNotification(messageTitle, messageBody, clickAction);
                        break;
                    case SyncError.Other:
                    case SyncError.ActiveTrackerConflictFault:
                        messageTitle = Resources.SyncFailed;
                        messageBody = string.Format(Resources.SyncTrayErrorSeeExpress, device.Model);
                        ShowNotification(messageTitle, messageBody, clickAction);
                        break;
                    case SyncError.SyncUploadFault:
                    case SyncError.SyncDownloadFault:
                    case SyncError.SyncTrueUpFault:
                    case SyncError.IqInstallFault:
                        messageTitle = Resources.PartialSyncToolTip;
                        messageBody = string.Format(Resources.PartialSyncTrayError, device.Model);
                        ShowNotification(messageTitle, messageBody, clickAction);
                        break;
                    case SyncError.ComputerTimeFault:
                        messageTitle = Resources.SyncFailed;
                        // Unlike the other cases, a null model is replaced with an empty string
                        // before formatting.
                        messageBody = string.Format(Resources.IncorrectTimeNotification, device.Model ?? string.Empty);
                        ShowNotification(messageTitle, messageBody, clickAction);
                        break;
                    default:
                        messageTitle = Resources.SyncFailed;
                        messageBody = String.Format(Resources.SyncTrayError, device.Model);
                        ShowNotification(messageTitle, messageBody, clickAction);
                        break;
                }
            }
            else if (device.BatteryStatus == BatteryStatus.BatteryStatus_Low || device.BatteryStatus == BatteryStatus.BatteryStatus_Critical)
            {
                messageTitle = Resources.BatteriesAreLow;
                messageBody = string.Format(Resources.BatteriesAreLowSeeExpress, device.Model);
                ShowNotification(messageTitle, messageBody, clickAction);
            }
            else
            {
                // Sync completed successfully
                messageTitle = Resources.BubbleMessageSyncTitle;
                messageBody = string.Format(Resources.BubbleMessageSyncComplete, device.Model);
                // A successful sync's notification opens the Connect site in the browser instead
                // of the app window.
                clickAction = () => LaunchConnect();

                ShowNotification(messageTitle, messageBody, clickAction);
            }

        }
    }
}
