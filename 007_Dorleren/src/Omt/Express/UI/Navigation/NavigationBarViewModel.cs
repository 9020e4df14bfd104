/*
 * Backs the navigation bar by combining the active and pending items with the navigation service's
 * back state. Events from ActiveItem, PendingItem and the service re-raise property changes so
 * bindings re-read Device, ShouldShowAccount and the back flags. A child view model is rebuilt
 * through the factory whenever the active updatable card changes. The Home and Back commands hand
 * off directly to the service. Dispose must be called to detach the seven event handlers attached
 * in the constructor.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Service.Account;
using System;

namespace Dorleren.Omt.Express.UI.Navigation
{
    public class NavigationBarViewModel : ViewModelBase, IDisposable
    {
        private readonly INavigationService m_navigationService;
        private readonly ActiveItem m_activeItem;
        private readonly PendingItem m_pendingItem;
        private readonly NavigationBarUpdatableSdViewModel.Factory m_navigationBarUpdatableSdFactory;
        private bool m_canGoBack;
        private bool m_canGoBackToRoot;
        /// <summary>
        /// Replaced with a new instance for each card change, and null while no card is active.
        /// </summary>
        private NavigationBarUpdatableSdViewModel m_navigationBarUpdatableSd;

        public NavigationBarDeviceViewModel NavigationBarDevice { get; }

        public NavigationBarVesselViewModel NavigationBarVessel { get; }

        public NavigationBarUpdatableSdViewModel NavigationBarUpdatableSd
        {
            get => m_navigationBarUpdatableSd;
            private set => Set(ref m_navigationBarUpdatableSd, value);
        }

        /// <summary>
        /// The active device takes precedence, and the pending device is used only while the active
        /// one is null.
        /// </summary>
        public IClientDevice Device => m_activeItem.Device ?? m_pendingItem.Device;

        /// <summary>
        /// For example, with no active account but a pending item whose IsAddingAccount is true,
        /// this returns true.
        /// </summary>
        public bool ShouldShowAccount => (m_activeItem?.Account != null) || (m_pendingItem?.IsAddingAccount ?? false);

        public bool CanGoBack
        {
            get => m_canGoBack;
            // Set raises PropertyChanged only when the value actually changes.
            set => Set(() => CanGoBack, ref m_canGoBack, value);
        }

        public bool CanGoBackToRoot
        {
            get => m_canGoBackToRoot;
            set => Set(() => CanGoBackToRoot, ref m_canGoBackToRoot, value);
        }

        public RelayCommand HomeCommand { get; }

        public RelayCommand BackCommand { get; }

        public NavigationBarViewModel(NavigationBarDeviceViewModel navigationBarDevice, NavigationBarVesselViewModel navigationBarVessel, INavigationService navigationService, ActiveItem activeItem, PendingItem pendingItem, NavigationBarUpdatableSdViewModel.Factory navigationBarUpdatableSdFactory)
        {
            if (navigationBarDevice == null)
            {
                throw new ArgumentNullException(nameof(navigationBarDevice));
            }

            if (navigationBarVessel == null)
            {
                throw new ArgumentNullException(nameof(navigationBarVessel));
            }

            if (navigationService == null)
            {
                throw new ArgumentNullException(nameof(navigationService));
            }

            if (activeItem == null)
            {
                throw new ArgumentNullException(nameof(activeItem));
            }

            if (pendingItem == null)
            {
                throw new ArgumentNullException(nameof(pendingItem));
            }

            NavigationBarDevice = navigationBarDevice;
            NavigationBarVessel = navigationBarVessel;
            m_navigationService = navigationService;
            m_activeItem = activeItem;
            m_pendingItem = pendingItem;
            m_navigationBarUpdatableSdFactory = navigationBarUpdatableSdFactory;

            // Seeded from the service and the active card now, because their events only report
            // later changes.
            m_canGoBack = m_navigationService.CanGoBack;
            m_canGoBackToRoot = m_navigationService.CanGoBackToRoot;
            // The card handler is reused here, so the first card and later cards go through the
            // same null check and factory call.
            OnActiveUpdatableSdCardUpdated(m_activeItem.UpdatableSdCard);

            // Handlers are attached after seeding, and each one has a matching removal in Dispose.
            m_activeItem.ActiveDeviceUpdated += OnActiveDeviceUpdated;
            m_activeItem.ActiveAccountUpdated += OnActiveAccountUpdated;
            m_activeItem.ActiveUpdatableSdCardUpdated += OnActiveUpdatableSdCardUpdated;

            m_pendingItem.PendingDeviceUpdated += OnPendingDeviceUpdated;
            m_pendingItem.PendingAccountUpdated += OnPendingAccountUpdated;
            m_pendingItem.IsAddingAccountUpdated += OnIsAddingAccountUpdated;

            m_navigationService.NavigationConfigurationChanged += OnNavigationConfigurationChanged;

            HomeCommand = new RelayCommand(OnGoHome);
            BackCommand = new RelayCommand(OnGoBack);
        }

        private void OnActiveUpdatableSdCardUpdated(UpdatableSdCard updatableSdCard)
        {
            if (updatableSdCard == null)
            {
                NavigationBarUpdatableSd = null;
                return;
            }

            // The factory builds a fresh child view model per card, and assigning it through the
            // property notifies bindings.
            NavigationBarUpdatableSd = m_navigationBarUpdatableSdFactory(updatableSdCard);
        }

        /// <summary>
        /// Without this, ActiveItem, PendingItem and the service keep references to this view model
        /// and keep calling it. The child view models are not disposed here.
        /// </summary>
        public void Dispose()
        {
            m_activeItem.ActiveDeviceUpdated -= OnActiveDeviceUpdated;
            m_activeItem.ActiveAccountUpdated -= OnActiveAccountUpdated;
            m_activeItem.ActiveUpdatableSdCardUpdated -= OnActiveUpdatableSdCardUpdated;

            m_pendingItem.PendingDeviceUpdated -= OnPendingDeviceUpdated;
            m_pendingItem.PendingAccountUpdated -= OnPendingAccountUpdated;
            m_pendingItem.IsAddingAccountUpdated -= OnIsAddingAccountUpdated;


            m_navigationService.NavigationConfigurationChanged -= OnNavigationConfigurationChanged;
        }

        /// <summary>
        /// The commands have no can-execute check, so CanGoBack and CanGoBackToRoot are exposed
        /// separately for the view to bind to.
        /// </summary>
        private void OnGoHome()
        {
            m_navigationService.GoBackToRoot();
        }

        private void OnGoBack()
        {
            m_navigationService.GoBack();
        }

        /// <summary>
        /// The event payload is ignored, because Device is recomputed from both the active and
        /// pending items.
        /// </summary>
        private void OnActiveDeviceUpdated(object sender, IClientDevice e)
        {
            RaisePropertyChanged(() => Device);
        }

        /// <summary>
        /// All three account-related events only re-raise ShouldShowAccount, which re-reads both
        /// items.
        /// </summary>
        private void OnActiveAccountUpdated(object sender, IAccount e)
        {
            RaisePropertyChanged(() => ShouldShowAccount);
        }

        private void OnPendingDeviceUpdated(object sender, IClientDevice e)
        {
            RaisePropertyChanged(() => Device);
        }

        private void OnPendingAccountUpdated(object sender, IAccount e)
        {
            RaisePropertyChanged(() => ShouldShowAccount);
        }

        private void OnIsAddingAccountUpdated(object sender, bool e)
        {
            RaisePropertyChanged(() => ShouldShowAccount);
        }

        private void OnNavigationConfigurationChanged(object sender, NavigationConfigurationEventArgs e)
        {
            // Values go through the setters so that change notifications fire.
            CanGoBack = e.CanGoBack;
            CanGoBackToRoot = e.CanGoBackToRoot;
        }
    }
}
