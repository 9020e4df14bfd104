/*
 * Base for hub badge view models. It holds the update count and badge state that views bind to,
 * and only subclasses can set them. Each time navigation lands on the device hub page, it calls
 * the subclass's RefreshBadgeAsync. The navigation subscription is made in the constructor, so
 * Dispose must be called to release it.
 */
using Dorleren.Omt.Express.UI.Navigation;
using GalaSoft.MvvmLight;
using System;
using System.Threading.Tasks;

namespace Dorleren.Omt.Express.UI.DeviceHub
{
    public abstract class HubItemBadgeViewModelBase : ViewModelBase, IDisposable
    {
        private readonly INavigationService m_navigationService;
        private int m_availableUpdatesCount;

        public int AvailableUpdatesCount
        {
            get => m_availableUpdatesCount;
            // MvvmLight's Set raises PropertyChanged only when the value actually changes.
            protected set => Set(ref m_availableUpdatesCount, value);
        }

        private BadgeState _badgeState;
        public BadgeState BadgeState
        {
            get => _badgeState;
            protected set => Set(ref _badgeState, value);
        }

        public HubItemBadgeViewModelBase(INavigationService navigationService)
        {
            m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            m_navigationService.CurrentPageChanged += NavigationServiceOnCurrentPageChanged;
        }

        public virtual void Dispose()
        {
            m_navigationService.CurrentPageChanged -= NavigationServiceOnCurrentPageChanged;
        }

        private void NavigationServiceOnCurrentPageChanged(object sender, object o)
        {
            // Refresh the badge whenever the hub is explicitly navigated to.
            if (o is DeviceHubViewModel)
            {
                // The refresh is not awaited, so the handler returns at once while the refresh
                // continues.
                RefreshBadgeAsync();
            }
        }

        protected abstract Task RefreshBadgeAsync();
    }
}
