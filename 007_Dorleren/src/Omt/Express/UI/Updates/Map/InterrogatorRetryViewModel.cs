/*
 * Shows a retry wizard step after a check of the device fails. It listens for banners posted under
 * the update wizard's interrogator notification key. Cancel aborts the step. Retry navigates back
 * to the previous page instead of completing. RequiredFreeSpace is a bindable value set by the
 * caller.
 */
using Dorleren.Omt.Express.Models;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.Wizard;

namespace Dorleren.Omt.Express.UI.Updates.Map
{
    public class InterrogatorRetryViewModel : Completable<UpdateData>, INotificationConsumer
    {
        private readonly ICommand m_cancelCommand;
        private readonly ICommand m_retryCommand;
        private readonly INavigationService m_navigationService;

        private double m_requiredFreeSpace;

        public IEnumerable<NotificationFilter> NotificationFilters =>
            new NotificationFilter[]
            {
                NotificationFilter.CreateFilter("Dorleren.Omt.Express.UI.Updates.UpdateWizardViewModel.InterrogatorNotifications")
            };

        public ICommand CancelCommand => m_cancelCommand;

        public ICommand RetryCommand => m_retryCommand;

        public double RequiredFreeSpace
        {
            get => m_requiredFreeSpace;
            set => Set(() => RequiredFreeSpace, ref m_requiredFreeSpace, value);
        }

        /// <summary>
        /// Subscriptions are discarded and the event is never raised, so handlers attached here
        /// never run.
        /// </summary>
        public event EventHandler<NavigationConfigurationEventArgs> NavigationConfigurationChanged
        {
            add { }
            remove { }
        }

        public InterrogatorRetryViewModel(INavigationService navigationService)
        {
            if (navigationService == null)
            {
                throw new ArgumentNullException(nameof(navigationService));
            }

            m_navigationService = navigationService;

            m_cancelCommand = new GalaSoft.MvvmLight.Command.RelayCommand(OnAborted);
            m_retryCommand = new GalaSoft.MvvmLight.Command.RelayCommand(OnRetry);
        }

        /// <summary>
        /// Going back lets the previous step run its check again.
        /// </summary>
        private void OnRetry()
        {
            m_navigationService.GoBack();
        }
    }
}
