/*
 * Collects notification banners into a pending set keyed by tag and type, then promotes them into
 * an active set that holds at most one banner per notification type, and publishes that set
 * through ActiveNotificationsChanged. Start loads the devices, fetches service notifications for
 * them and adds each as a news-alert banner. Promotion runs in UpdateNotificationsAsync, which
 * waits while the manager is paused and admits only banners whose tag is global or named by one of
 * the current consumer's filters. Both dictionaries are guarded by a single lock, and the change
 * event is always raised while that lock is held.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Repositories;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Notifications;
using Dorleren.Omt.Service.Shared.Locale;
using Dorleren.Omt.Service.Utility;
using NLog;

namespace Dorleren.Omt.Express.UI.Notification
{
    public class NotificationManager : INotificationManager, IStartable
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Supplies the filters used during promotion; assigning a new consumer starts a fresh
        /// promotion pass.
        /// </summary>
        private INotificationConsumer m_currentConsumer;

        private readonly INotificationService m_notificationService;
        private readonly IDeviceRepository m_deviceRepository;
        private readonly ILinkProcess m_linkProcess;
        /// <summary>
        /// Pending banners, keyed by tag plus type, so adding a banner with the same tag and type
        /// replaces the one already waiting.
        /// </summary>
        private readonly Dictionary<NotificationKey, NotificationBanner> m_inactiveNotifications =
            new Dictionary<NotificationKey, NotificationBanner>();

        /// <summary>
        /// Banners currently shown, at most one per notification type; this is the set handed to
        /// ActiveNotificationsChanged handlers.
        /// </summary>
        private readonly Dictionary<NotificationType, NotificationBanner> m_activeNotifications =
            new Dictionary<NotificationType, NotificationBanner>();

        /// <summary>
        /// Guards both dictionaries; every read and write of them in this class happens inside this
        /// lock.
        /// </summary>
        private readonly object m_notificationDictionaryLock = new object();

        private bool m_isPaused;
        /// <summary>
        /// Holds a task source created on each pause and completed on resume; promotion passes
        /// started while paused await its task.
        /// </summary>
        private TaskCompletionSource<bool>? m_whenResumed;

        public event EventHandler<NotificationChangeArgs>? ActiveNotificationsChanged;

        public NotificationManager(INotificationService notificationService, IDeviceRepository deviceRepo, ILinkProcess linkProcess)
        {
            if (notificationService == null)
            {
                throw new ArgumentNullException("notificationService");
            }

            if (deviceRepo == null)
            {
                throw new ArgumentNullException("deviceRepo");
            }

            if (linkProcess == null)
            {
                throw new ArgumentNullException("linkProcess");
            }

            m_notificationService = notificationService;
            m_deviceRepository = deviceRepo;
            m_linkProcess = linkProcess;

            // Notifications start paused
            IsPaused = true;
        }

        public INotificationConsumer CurrentConsumer
        {
            get => m_currentConsumer;
            set
            {
                m_currentConsumer = value;
                #pragma warning disable CS4014 
                // When not paused the pass has no await to hit and finishes before the setter
                // returns; when paused it suspends until resume and the setter returns at once.
                UpdateNotificationsAsync();
                #pragma warning restore CS4014 
            }
        }

        /// <summary>
        /// Runs as async void, so callers cannot await it; each failure is logged as a warning and
        /// ends the load, keeping any banners already added before the failure.
        /// </summary>
        public async void Start()
        {
            IEnumerable<IDetailedDevice> devices;
            try
            {
                // Only the Device part of each detailed device goes into the request.
                devices = (await m_deviceRepository.GetAllDevicesAsync()).Select(x => x.Device);
            }
            catch (Exception ex)
            {
                Logger.Warn(ex, "Could not load devices for notifications");
                return;
            }

            var notificationRequest = new NotificationRequest
            {
                CacheLevel = RequestCacheLevel.AllowCache,
                Locale = LocaleHelper.GetDorlerenLocale(false),
                Devices = devices //this may be empty for consumers with no devices
            };

            try
            {
                var notifications = await m_notificationService.GetNotificationsAsync(notificationRequest);
                foreach (var notification in notifications)
                {
                    // Every service notification becomes a NewsAlert banner, and the pending key
                    // is tag plus type, so two notifications with the same tag leave only the
                    // later one pending.
                    var notificationBanner = CreateInAppNotification(notification);
                    // Each add also starts its own promotion pass.
                    AddNotification(notificationBanner);
                }
            }
            catch (Exception ex)
            {
                Logger.Warn(ex, "Could not load notifications");
            }
        }

        public bool IsPaused
        {
            get => m_isPaused;
            set
            {
                // Setting the current value again is ignored, so a repeated pause does not replace
                // a task source that earlier passes are already awaiting.
                if (value == m_isPaused)
                {
                    return;
                }

                m_isPaused = value;
                if (value)
                {
                    // A fresh source for each pause; passes that start from now on wait on it.
                    m_whenResumed = new TaskCompletionSource<bool>();
                }
                else
                {
                    // Completing the source releases every waiting pass; the source exists because
                    // the constructor always pauses first, and a resume is only reached after a
                    // pause.
                    m_whenResumed!.TrySetResult(true);
                }
            }
        }

        /// <summary>
        /// Stays completed after a resume until the next pause swaps in a new, incomplete source.
        /// </summary>
        public Task WhenResumed => m_whenResumed!.Task;

        public void AddNotification(NotificationBanner notification)
        {
            if (notification == null)
            {
                throw new ArgumentNullException(nameof(notification));
            }

            var key = new NotificationKey(notification);

            lock (m_notificationDictionaryLock)
            {
                // A banner with the same tag and type as a pending one overwrites it.
                m_inactiveNotifications[key] = notification;
            }

            // Not awaited; the new banner stays pending until a pass finds it allowed by the
            // filters and not outranked by the active banner of its type.
            UpdateNotificationsAsync();
        }

        public void DismissNotification(NotificationBanner notification)
        {
            if (notification == null)
            {
                throw new ArgumentNullException(nameof(notification));
            }
            bool changed = false;
            lock (m_notificationDictionaryLock)
            {
                // NotificationBanner does not override Equals, so this linear scan matches only
                // this exact instance.
                if (m_inactiveNotifications.ContainsValue(notification))
                {
                    // Tag and type never change on a banner, so its key is exactly the one it was
                    // stored under.
                    m_inactiveNotifications.Remove(new NotificationKey(notification));
                    changed = true;
                }

                if (m_activeNotifications.ContainsValue(notification))
                {
                    m_activeNotifications.Remove(notification.NotificationType);
                    changed = true;
                }

                // The event is raised only when one of the two sets actually lost this banner.
                if (changed)
                {
                    OnNotificationsChanged();
                }
            }
        }

        public void ClearNotifications(string tag)
        {
            lock (m_notificationDictionaryLock)
            {
                var keyValuesToUpdate = from x in m_inactiveNotifications where x.Value.Tag == tag select x;
                // ToList snapshots the matches so entries can be removed without changing the
                // dictionary during enumeration.
                foreach (var interimNotification in keyValuesToUpdate.ToList())
                {
                    m_inactiveNotifications.Remove(interimNotification.Key);
                }

                var keyValuesToDelete = from x in m_activeNotifications where x.Value.Tag == tag select x;
                foreach (var interimNotification in keyValuesToDelete.ToList())
                {
                    m_activeNotifications.Remove(interimNotification.Key);
                }

                // Calling this ensures ActiveNotificationsChanged is dispatched.
                OnNotificationsChanged();
            }
        }

        public void ClearNotifications(string tag, NotificationType type)
        {
            lock (m_notificationDictionaryLock)
            {
                m_inactiveNotifications.Remove(new NotificationKey(tag, type));
                // The active slot for this type is cleared only when its tag matches, because a
                // banner with another tag may hold that slot.
                if (m_activeNotifications.ContainsKey(type) && m_activeNotifications[type].Tag == tag)
                {
                    m_activeNotifications.Remove(type);
                }

                // Raised even when nothing matched.
                OnNotificationsChanged();
            }
        }

        public void ClearGlobalNotifications()
        {
            ClearNotifications(NotificationBanner.GlobalTag);
        }

        /// <summary>
        /// Counts both pending and active banners, so a tagged banner still waiting for promotion
        /// makes this true.
        /// </summary>
        public bool HasNotifications(string tag)
        {
            lock (m_notificationDictionaryLock)
            {
                return m_inactiveNotifications.Any(x => x.Value.Tag == tag) ||
                       m_activeNotifications.Any(x => x.Value.Tag == tag);
            }
        }

        private async Task UpdateNotificationsAsync()
        {
            // While paused, the pass suspends here until IsPaused is set to false.
            if (m_isPaused)
            {
                await m_whenResumed!.Task;
            }
            lock (m_notificationDictionaryLock)
            {
                // With no consumer or no filters the list stays empty, so only global-tagged
                // banners are promoted and kept.
                var notificationFilters = new List<NotificationFilter>();
                if (CurrentConsumer?.NotificationFilters != null)
                {
                    notificationFilters = CurrentConsumer.NotificationFilters.ToList();
                }

                // ToList lets promoted entries be removed from the pending set inside the loop.
                foreach (var notificationPair in m_inactiveNotifications.ToList())
                {
                    // Banners that are neither global nor named by a filter stay pending, ready
                    // for a later consumer whose filters include their tag.
                    if ((notificationPair.Value.Tag != NotificationBanner.GlobalTag) &&
                        notificationFilters.All(x => x.Tag != notificationPair.Value.Tag))
                    {
                        continue;
                    }

                    // A pending banner takes its type's slot when its priority compares equal to
                    // or greater than the active one, so on a tie the newer banner wins.
                    if (m_activeNotifications.ContainsKey(notificationPair.Value.NotificationType)
                        && notificationPair.Value.NotificationPriorityLevel <
                        m_activeNotifications[notificationPair.Value.NotificationType]
                            .NotificationPriorityLevel)
                    {
                        // already have a better banner of the same type as this notification
                        continue;
                    }

                    // Overwriting the slot discards the previously active banner for good; it is
                    // not moved back to the pending set.
                    m_activeNotifications[notificationPair.Value.NotificationType] = notificationPair.Value;
                    m_inactiveNotifications.Remove(notificationPair.Key);
                }

                // Active banners that the current filters no longer allow are removed outright
                // rather than returned to pending, so a later consumer with matching filters will
                // not see them.
                foreach (var notificationPair in m_activeNotifications.ToList())
                {
                    if (notificationPair.Value.Tag != NotificationBanner.GlobalTag
                        && notificationFilters.All(x => x.Tag != notificationPair.Value.Tag))
                    {
                        m_activeNotifications.Remove(notificationPair.Key);
                    }
                }

                // Raised at the end of every pass, even when neither set changed.
                OnNotificationsChanged();
            }
        }
        
        private void OnNotificationsChanged()
        {
            // Dictionary.Values is a live view, so handlers that hold on to it see later changes
            // instead of a snapshot.
            ActiveNotificationsChanged?.Invoke(this, new NotificationChangeArgs(m_activeNotifications.Values));
        }


        private NotificationBanner CreateInAppNotification(INotification notification)
        {
            NotificationDisplayType type;
            // Critical shows as Alert and Important as Warning; any other level, including values
            // not listed here, shows as Info.
            switch (notification.Level)
            {
                case NotificationLevel.Critical:
                    type = NotificationDisplayType.Alert;
                    break;
                case NotificationLevel.Important:
                    type = NotificationDisplayType.Warning;
                    break;
                case NotificationLevel.Info:
                default:
                    type = NotificationDisplayType.Info;
                    break;
            }

            var title = notification.Title;
            var message = notification.Message;
            var tag = notification.UnitId > 0 // UnitId > 0 means that it's an API notification for a specific device
                ? notification.UnitId.ToString(CultureInfo.InvariantCulture) // use UnitId directly as tag so this notification only shown for that device
                : "Dorleren.Omt.Express.UI.DeviceHub.DeviceHubNotifications"; // just send generic device hub notifications back to the generic Device Hub notifcations
            // The URL is read from the captured notification and passed to TryStart only when the
            // link is followed.
            var link = new NotificationLink(notification.LinkText, () => { m_linkProcess.TryStart(notification.LinkUrl); });

            // Every service notification shares the NewsAlert type, so at most one of them is
            // active at a time, whatever its tag.
            return NotificationBanner.CreateNotification(NotificationType.NewsAlert, type, title, message, tag, link);
        }

        /// <summary>
        /// Value key for the pending set; Equals compares tag and type, and the hash comes from a
        /// tuple of the same two fields, so equal keys always hash alike.
        /// </summary>
        private class NotificationKey
        {
            private readonly string m_tag;
            private readonly NotificationType m_type;

            public NotificationKey(NotificationBanner banner)
            {
                m_tag = banner.Tag;
                m_type = banner.NotificationType;
            }

            public NotificationKey(string tag, NotificationType type)
            {
                m_tag = tag;
                m_type = type;
            }

            public override bool Equals(object obj)
            {
                var notificationKey = obj as NotificationKey;
                if (notificationKey == null)
                {
                    return false;
                }
                // String equality here is ordinal and case-sensitive, so tags must match exactly.
                return notificationKey.m_tag == m_tag && notificationKey.m_type == m_type;
            }

            public override int GetHashCode()
            {
                return Tuple.Create(m_tag, m_type).GetHashCode();
            }
        }
    }
}
