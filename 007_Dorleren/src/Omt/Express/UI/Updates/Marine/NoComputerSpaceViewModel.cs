/*
 * View model for a screen that reports a chart download error and exposes a required free-space
 * amount plus a cancel command. On construction it posts an error banner tagged with its own full
 * type name and exposes a filter on that same name, so it consumes the banner it created.
 */
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.Wizard;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace Dorleren.Omt.Express.UI.Updates.Marine
{
    public class NoComputerSpaceViewModel : Completable, INotificationConsumer
    {
        #region members
        private long m_requiredFreeSpace;
        #endregion

        #region properties
        public long RequiredFreeSpace
        {
            get => m_requiredFreeSpace;
            // Assigns through the inherited Set helper rather than directly, so bound views are
            // notified of the change.
            set => Set(() => RequiredFreeSpace, ref m_requiredFreeSpace, value);
        }
        #endregion

        #region commands
        public ICommand CancelCommand { get; }
        #endregion

        public NoComputerSpaceViewModel(INotificationManager notifManager)
        {
            // Checked first so a null manager fails before any command or banner exists.
            if (notifManager == null)
            {
                throw new ArgumentNullException(nameof(notifManager));
            }

            CancelCommand = new RelayCommand(OnAborted);

            // Shared tag for filter and banner; a subclass gets its own name in both, keeping them
            // matched.
            var type = GetType().FullName;
            NotificationFilters = new[] { NotificationFilter.CreateFilter(type) };
            notifManager.AddNotification(NotificationBanner.CreateNotification(NotificationType.WorkStatus, NotificationDisplayType.Error, Resources.ErrorDownloadingChart, type, null, NotificationPriorityLevel.Normal));
        }

        public IEnumerable<NotificationFilter> NotificationFilters { get; }
    }
}
