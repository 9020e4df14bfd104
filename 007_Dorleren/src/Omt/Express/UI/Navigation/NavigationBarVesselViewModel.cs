/*
 * Shows the vessel name, email and user name for whichever account was most recently set as active
 * or pending, and offers sign-out. An account update either clears the three values or fetches the
 * customer through a business service built for that customer's GUID. Whether sign-out is enabled
 * follows the navigation configuration. Signing out deletes the stored authorization for the
 * account's customer and returns navigation to the root. Dispose detaches the three handlers that
 * the constructor attaches.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Service.Account;
using GalaSoft.MvvmLight;
using Networking;
using Networking.ITServices;

namespace Dorleren.Omt.Express.UI.Navigation
{
    public class NavigationBarVesselViewModel : ViewModelBase, IDisposable
    {
        private readonly INavigationService m_navigationService;
        private readonly IAuthManager _authManager;
        private readonly IAccountService _accountService;
        private readonly ActiveItem m_activeItem;
        private readonly PendingItem m_pendingItem;
        /// <summary>
        /// Builds a business service bound to one customer GUID. A new one is created on each
        /// account update.
        /// </summary>
        private readonly Func<CustomerGuid, ICustomerBusinessService> _cbsFactory;
        private string _vesselName;
        private string _email;
        private string _userName;
        
        /// <summary>
        /// Set raises PropertyChanged only when the value actually differs.
        /// </summary>
        public string VesselName { get => _vesselName; private set => Set(ref _vesselName, value); } 
        public string Email { get => _email; private set => Set(ref _email, value); } 
        public string UserName { get => _userName; private set => Set(ref _userName, value); } 
        public AsyncCommand SignOutCommand { get; }

        public NavigationBarVesselViewModel(INavigationService navigationService,
            IAuthManager authManager,
            IAccountService accountService,
            ActiveItem activeItem,
            PendingItem pendingItem,
            Func<CustomerGuid, ICustomerBusinessService> cbsFactory)
        {
            m_navigationService = navigationService;
            _authManager = authManager;
            _accountService = accountService;
            m_activeItem = activeItem;
            m_pendingItem = pendingItem;
            _cbsFactory = cbsFactory;
            
            SignOutCommand = new AsyncCommand(OnSignOutAsync);
            
            m_navigationService.NavigationConfigurationChanged += OnNavigationConfigurationChanged;
            m_activeItem.ActiveAccountUpdated += OnAccountUpdated;
            m_pendingItem.PendingAccountUpdated += OnAccountUpdated;
        }
        
        public void Dispose()
        {
            m_navigationService.NavigationConfigurationChanged -= OnNavigationConfigurationChanged;
            m_activeItem.ActiveAccountUpdated -= OnAccountUpdated;
            m_pendingItem.PendingAccountUpdated -= OnAccountUpdated;
        }

        private void OnNavigationConfigurationChanged(object? sender, NavigationConfigurationEventArgs e)
        {
            // Sign-out is enabled only while navigation can return to the root.
            SignOutCommand.ExecutionEnabled = e.CanGoBackToRoot;
        }

        private async void OnAccountUpdated(object? sender, IAccount? acct)
        {
            // A null account, or a customer GUID string that does not parse, clears all three
            // values and makes no service call.
            if (acct is null || !Guid.TryParse(acct.CustomerGuid, out var customerGuid))
            {
                VesselName = null;
                Email = null;
                UserName = null;
                return;
            }

            try
            {
                var cbs = _cbsFactory(new CustomerGuid(customerGuid));
                var customer = await cbs.GetCustomerAsync();
                // These assignments run only after the fetch succeeds. If it throws, all three
                // keep their previous values. A blank vessel name is shown as the generic
                // Resources.Vessel text.
                VesselName = string.IsNullOrWhiteSpace(acct.VesselName) ? Resources.Vessel : acct.VesselName;
                // A customer with no primary email address yields a null Email.
                Email = customer.PrimaryEmailAddress?.EmailAddress;
                UserName = customer.UserName;
            }
            catch
            {
                // Unable to update
            }
        }

        private async Task OnSignOutAsync(CancellationToken token)
        {
            // The active account takes precedence over the pending one. If neither exists, or the
            // GUID does not parse, sign-out does nothing.
            if (Guid.TryParse((m_activeItem.Account ?? m_pendingItem.Account)?.CustomerGuid, out var customerGuid))
            {
                var cg = new CustomerGuid(customerGuid);
                
                // The authorization is deleted before navigating back to the root.
                _authManager.DeleteAuth(cg);
                m_navigationService.GoBackToRoot();
            }
        }
    }
}
