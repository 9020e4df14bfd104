/*
 * Presents a marine account as a device hub item, with sign-in, sign-out, rename and remove
 * commands and a badge view model that it disposes. The customer guid is fixed at construction.
 * When the guid is absent, the item counts as logged out and loading skips the customer lookup;
 * otherwise name and email load in the background, and any failure leaves them empty. Sign-in
 * checks the stored auth, falls back to a modal SSO widget, and opens the account dashboard unless
 * SSO returns no guid. Removal asks for confirmation in a modal before calling the account
 * service.
 */
using Dorleren.Omt.Service.Account;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.DeviceDashboard.MarineManagement;
using Dorleren.Omt.Express.UI.Marine;
using Dorleren.Omt.Express.UI.Navigation;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Networking;
using Networking.ITServices;
using Networking.ITServices.Dto;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using NLog;
using Dorleren.Omt.Express.UI.Sso;
using Dorleren.Omt.Express.Properties;

namespace Dorleren.Omt.Express.UI.DeviceHub
{
    public class MarineHubItemViewModel : ViewModelBase, IHubItem, IDisposable
    {
        private readonly IAccountService m_accountService;
        private readonly INavigationService m_navService;
        private readonly IAuthManager _authManager;
        private readonly CustomerGuid _customerGuid;
        private readonly ICustomerBusinessService _customerBusinessService;
        /// <summary>
        /// Builds the SSO widget that is shown when sign-in needs fresh credentials.
        /// </summary>
        private readonly Func<MarineSsoRequest, MarineSsoWidgetViewModel> _ssoWidgetFactory;
        private string _email;
        private string _userName;

        public IAccount Account { get; }

        /// <summary>
        /// WPF pack URI to an image in the application's resources.
        /// </summary>
        public string GraphicPath => "pack://application:,,,/Resources/Graphics/Express_MyBoat_Blue.png";

        public string DisplayName => Account.VesselName;

        /// <summary>
        /// The account's customer guid string also serves as the hub item id.
        /// </summary>
        public string ItemId => Account.CustomerGuid;

        /// <summary>
        /// Reflects only the guid passed at construction. The field is readonly, so SignOut does
        /// not change this value.
        /// </summary>
        public bool IsLoggedIn => _customerGuid != null;

        public MarineHubItemBadgeViewModel BadgeViewModel { get; }

        public ICommand SignInCommand { get; }

        public ICommand SignOutCommand { get; }

        public ICommand EditNameCommand { get; }

        public ICommand RemoveVesselCommand { get; }

        public string Email
        {
            get => _email;
            private set => Set(ref _email, value);
        }

        public string UserName
        {
            get => _userName;
            private set => Set(ref _userName, value);
        }

        public MarineHubItemViewModel(IAccount account,
                                      IAccountService accountService,
                                      ICustomerBusinessService customerBusinessService,
                                      INavigationService navService,
                                      IAuthManager authManager,
                                      Optional<CustomerGuid> customerGuid,
                                      MarineHubItemBadgeViewModel badgeViewModel,
                                      Func<EditVesselNameViewModel> editNameFactory,
                                      Func<MarineSsoRequest, MarineSsoWidgetViewModel> ssoWidgetFactory)
        {
            Account = account;
            m_accountService = accountService;
            m_navService = navService;
            _authManager = authManager;
            _customerGuid = customerGuid.Value;
            _customerBusinessService = customerBusinessService;
            _ssoWidgetFactory = ssoWidgetFactory;
            BadgeViewModel = badgeViewModel;

            SignInCommand = new AsyncCommand(SignInAsync);
            SignOutCommand = new RelayCommand(SignOut);
            // The factory is called on each execution, so every rename opens a new editor.
            EditNameCommand = new RelayCommand(() => m_navService.ShowModal(editNameFactory()));
            RemoveVesselCommand = new RelayCommand(RemoveVesselFromExpress);

            // Not awaited, so Email and UserName stay null until the customer loads.
            LoadAsync();
        }

        public void Dispose()
        {
            // This item owns the badge's lifetime, and disposing the badge removes its navigation
            // subscription.
            BadgeViewModel.Dispose();
        }

        private async Task LoadAsync()
        {
            try
            {
                // Load the sign in info for execution to continue.
                if (_customerGuid == null)
                {
                    return;
                }

                Customer customer = await _customerBusinessService.GetCustomerAsync();
                // A customer without a primary email address leaves Email null.
                Email = customer.PrimaryEmailAddress?.EmailAddress;
                UserName = customer.UserName;
            }
            catch
            {
                // We're optimizing for top down UI loading, just ignore our data if something goes wrong
            }
        }

        private async Task SignInAsync(CancellationToken cancellationToken)
        {
            // The account is held in a local so that a cancelled SSO can null it and skip
            // navigation.
            var chart = Account;
            // With no guid, the || short-circuits and validation is skipped. An existing guid is
            // checked by the auth manager first.
            if (_customerGuid == null || !await _authManager.ValidateITAuth(_customerGuid))
            {
                // The request targets this account's customer. new Guid throws FormatException if
                // the stored string is not a valid guid, and that exception propagates out of this
                // method.
                var request = new MarineSsoRequest
                {
                    Instructions = SsoConfig.SsoInstructions.SignInToContinue,
                    CustomerGuid = new CustomerGuid(new Guid(chart.CustomerGuid))
                };

                var vm = _ssoWidgetFactory(request);
                var customerGuidFromSso = m_navService.ShowModal(vm);

                // If we don't have an CustomerGuid, that means user doesn't have auth token for Dorleren.
                if (customerGuidFromSso == null)
                {
                    chart = null;
                }
            }

            if (chart != null)
            {
                // Reached when the stored auth was valid or SSO returned a guid.
                m_navService.NavigateToDashboard(chart);
            }
        }

        private void SignOut()
        {
            if (_customerGuid != null)
            {
                // Deletes the stored auth for this customer; with no guid there is nothing to
                // delete.
                _authManager.DeleteAuth(_customerGuid);
            }
        }

        private async void RemoveVesselFromExpress()
        {
            // Confirmation dialog with a title and body, then Remove and Cancel options.
            var vm = MessageViewModel.CreateMultiOptionMessage(Resources.RemoveFromExpress,
                                                               Resources.RemoveVesselBody,
                                                               Resources.Remove,
                                                               Resources.Cancel);
            // True only when the user picks Remove.
            var isAccepted = m_navService.ShowModal(vm);
            if (isAccepted)
            {
                try
                {
                    // This method is async void, so this catch is where removal failures are
                    // handled: they are logged and not rethrown.
                    await m_accountService.RemoveAccountAsync(Account.CustomerGuid);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex, "Failed to remove marine item from hub.");
                }
            }
        }

        /// <summary>
        /// Shared by all instances and used only by the removal path.
        /// </summary>
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
    }
}
