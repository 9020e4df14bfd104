/*
 * Wizard step that posts a warning banner when it is constructed and completes with the
 * software-update token. The constructor validates its inputs and adds a notification tagged with
 * a fixed key that NotificationFilters also matches. MoveForwardCommand builds an UpdateData
 * carrying the config's software-update token and then signals completion, while CancelCommand
 * goes to the base class abort.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Service.Operation;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

using Resources = Dorleren.Omt.Express.Properties.Resources;

namespace Dorleren.Omt.Express.UI.Updates.Software
{
    /// <seealso cref="UpdateData" />
    /// <seealso cref="INotificationConsumer" />
    public class ActivityRemovalViewModel : Wizard.Completable<UpdateData>, INotificationConsumer
    {
        /// <summary>
        /// The posted banner and NotificationFilters share this tag, so changing one without the
        /// other leaves the banner unmatched by this page's filter.
        /// </summary>
        private const string ActivityRemovalNotifications = "Dorleren.Omt.Express.UI.Updates.ActivityRemoval";
        private readonly ICommand m_cancelCommand;
        private readonly ICommand m_completeCommand;
        private readonly UpdateConfig m_config;

        public IEnumerable<NotificationFilter> NotificationFilters => new[]
        {
            NotificationFilter.CreateFilter(ActivityRemovalNotifications)
        };

        public ICommand CancelCommand => m_cancelCommand;
        public ICommand MoveForwardCommand => m_completeCommand;

        public ActivityRemovalViewModel(
            UpdateConfig config,
            INotificationManager notificationManager)
        {
            if (config == null)
            {
                throw new ArgumentNullException(nameof(config));
            }

            if (notificationManager == null)
            {
                throw new ArgumentNullException(nameof(notificationManager));
            }

            m_config = config;

            // OnAborted and OnCompleted come from the Completable base, so either command ends the
            // step.
            m_cancelCommand = new RelayCommand(OnAborted);
            m_completeCommand = new RelayCommand(MoveForward);

            var need_help_notification = NotificationBanner.CreateNotification(
                NotificationType.WorkStatus,
                NotificationDisplayType.Warning,
                Resources.NeedHelpNotification,
                ActivityRemovalNotifications);

            notificationManager.AddNotification(need_help_notification);
        }

        private void MoveForward()
        {
            // FirstOrDefault yields null when the config has no software-update token, so
            // completion can carry a null OperationToken.
            var config = new UpdateData()
            {
                OperationToken =
                    m_config.Tokens.FirstOrDefault(x => x.Type == OperationType.SoftwareUpdate)
            };

            OnCompleted(config);
        }
    }

}
