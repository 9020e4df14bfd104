using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Marine;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.Wizard;
using Dorleren.Omt.Service.Account;
using GalaSoft.MvvmLight.Command;

namespace Dorleren.Omt.Express.UI.AddVessel
{
    /// <summary>
    /// The add vessel wizard's account step: the user signs in to a marine account. The account
    /// kept for that customer is taken, or a new one is made; the step completes with it. While no
    /// one is signed in the step stays where it is.
    /// </summary>
    public class MarineAccountViewModel : Completable
    {
        private readonly INavigationService m_navigationService;
        private readonly IAccountService m_accountService;
        private readonly PendingItem m_pendingItem;
        private readonly Func<MarineSsoRequest, MarineSsoWidgetViewModel> m_ssoWidgetFactory;

        public IAccount Account { get; private set; }

        /// <summary>
        /// True when the signed-in account already holds the vessel being added.
        /// </summary>
        public bool VesselAlreadyExists { get; private set; }

        public ICommand SignInCommand { get; }

        public ICommand CancelCommand { get; }

        public MarineAccountViewModel(INavigationService navigationService, IAccountService accountService, PendingItem pendingItem,
            Func<MarineSsoRequest, MarineSsoWidgetViewModel> ssoWidgetFactory)
        {
            m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            m_accountService = accountService ?? throw new ArgumentNullException(nameof(accountService));
            m_pendingItem = pendingItem ?? throw new ArgumentNullException(nameof(pendingItem));
            m_ssoWidgetFactory = ssoWidgetFactory ?? throw new ArgumentNullException(nameof(ssoWidgetFactory));

            SignInCommand = new AsyncCommand(SignInAsync);
            CancelCommand = new RelayCommand(OnAborted);
        }

        private async Task SignInAsync(CancellationToken token)
        {
            var customerGuid = m_navigationService.ShowModal(m_ssoWidgetFactory(new MarineSsoRequest()));
            if (customerGuid == null)
            {
                return;
            }

            var account = await m_accountService.GetAccountAsync(customerGuid);
            var unitId = m_pendingItem.Device?.UnitId;
            VesselAlreadyExists = account != null && unitId.HasValue && account.Devices.Contains(unitId.Value);
            Account = account ?? new Account(customerGuid.Guid.ToString(), null, string.Empty, new Service.WhiteLabelCheckout.Country("", ""));
            OnCompleted();
        }
    }
}
