using System;
using System.Threading.Tasks;
using Dorleren.Omt.Express.UI.Navigation;

namespace Dorleren.Omt.Express.Wizard
{
    /// <summary>
    /// A wizard shown as a page of the main window: it starts when the page is first shown, and its
    /// current step decides whether the user can leave it.
    /// </summary>
    public abstract class PageWizardViewModelBase<T> : WizardViewModelBase<T>, INavigateAware, INavigationListener where T : class, ICompletable
    {
        protected PageWizardViewModelBase(INavigationService navigationService, UI.Notification.INotificationManager notificationManager)
        {
            NavigationService = navigationService;
            NotificationManager = notificationManager;
        }

        public event EventHandler<NavigationConfigurationEventArgs> NavigationConfigurationChanged;

        protected INavigationService NavigationService { get; }

        protected UI.Notification.INotificationManager NotificationManager { get; }

        public virtual bool CanGoBack => !(CurrentStep is INavigateAware step) || step.CanGoBack;

        public virtual bool CanGoBackToRoot => !(CurrentStep is INavigateAware step) || step.CanGoBackToRoot;

        public virtual bool OnNavigateAway(NavigationDirection direction, NavigationArgs args) => true;

        public Task OnNavigatedToAsync(NavigationDirection direction)
        {
            if (CurrentKeyedStep == null)
            {
                StartWizard();
            }

            return Task.CompletedTask;
        }

        /// <summary>Starts the wizard at its first step.</summary>
        protected void StartWizard()
        {
            try
            {
                MoveNextWizardStep();
            }
            catch (Exception e)
            {
                OnFailed(e);
            }

            NavigationConfigurationChanged?.Invoke(this, new NavigationConfigurationEventArgs(CanGoBack, CanGoBackToRoot));
        }
    }
}
