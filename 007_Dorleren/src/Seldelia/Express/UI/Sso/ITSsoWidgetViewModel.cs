/*
 * Exchanges the first received ticket through `GetITAuthAsync` and exposes the returned customer
 * id as `Result`. It then hands the auth to the auth manager: under the configured unit id when
 * one exists, and in every case through `AddExistingAuth`. Any exception in these steps calls
 * `OnSsoFailure`.
 */
using Dorleren.Omt.Express.UI.Navigation;
using System.Threading.Tasks;
using Networking;
using Networking.Auth;
using Networking.OAuth;
using System.Collections.Generic;

namespace Dorleren.Omt.Express.UI.Sso
{
    public class ITSsoWidgetViewModel : SsoWidgetViewModel<CustomerGuid>
    {
        private readonly Networking.OAuth.ITicketExchanger _ticketExchanger;
        private readonly IAuthManager _authManager;
        private readonly UnitId _unitId;

        public ITSsoWidgetViewModel(
            Networking.OAuth.ITicketExchanger ticketExchanger,
            IAuthManager authManager,
            INavigationService navigationService,
            SsoConfig config) : base(navigationService, config)
        {
            _ticketExchanger = ticketExchanger;
            _authManager = authManager;
            // The unit id is read from the config once, at construction.
            _unitId = config.UnitId;
        }
        
        protected override async Task OnTicketsReceivedAsync(IReadOnlyList<ServiceTicket> tickets)
        {
            // An empty list returns without setting `Result` or reporting failure.
            if (tickets.Count == 0)
            {
                return;
            }
            
            try
            {
                var itAuth = await _ticketExchanger.GetITAuthAsync(tickets[0]);

                // `Result` is assigned before either registration. If `AddAuth` or
                // `AddExistingAuth` throws, `Result` stays set and `OnSsoFailure` still runs.
                Result = new CustomerGuid(itAuth.CustomerId);

                // A null unit id skips only the unit-keyed registration; `AddExistingAuth` below
                // still runs.
                if (_unitId != null)
                {
                    _authManager.AddAuth(_unitId, itAuth);
                }

                _authManager.AddExistingAuth(itAuth);
            }
            catch
            {
                OnSsoFailure();
            }
        }
    }
}
