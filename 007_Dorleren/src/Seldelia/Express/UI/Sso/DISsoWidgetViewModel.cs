/*
 * Exchanges the first received ticket through `GetDIAuthAsync` and registers the returned data
 * with an auth manager. That manager is obtained from the factory and keyed by a `UnitId` built
 * from the device's unit id. Any exception during that step becomes `false`, which is routed to
 * `OnSsoFailure`. Success sets `Result` to `true`.
 */
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Navigation;
using Networking;
using Networking.Auth;
using Networking.OAuth;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dorleren.Omt.Express.UI.Sso
{
    public class DISsoWidgetViewModel : SsoWidgetViewModel<bool>
    {
        private readonly IClientDevice _device;
        private readonly Networking.OAuth.ITicketExchanger _ticketExchanger;
        private readonly System.Func<IAuthManager> _authManagerFactory;

        public DISsoWidgetViewModel(
            IClientDevice device, 
            Networking.OAuth.ITicketExchanger ticketExchanger, 
            System.Func<IAuthManager> authManagerFactory,
            INavigationService navigationService,
            SsoConfig config) : base(navigationService, config)
        {
            _device = device;
            _ticketExchanger = ticketExchanger;
            _authManagerFactory = authManagerFactory;
        }
        
        protected override async Task OnTicketsReceivedAsync(IReadOnlyList<ServiceTicket> tickets)
        {
            // An empty list returns without setting `Result` or reporting failure.
            if (tickets.Count == 0)
            {
                return;
            }
            
            var result = await ExchangeTicketAsync(tickets[0]);

            // `false` comes only from the catch in `ExchangeTicketAsync`.
            if (!result)
            {
                OnSsoFailure();
                return;
            }

            // Because failures return above, `Result` is only ever set to `true` here.
            Result = result;
        }

        private async Task<bool> ExchangeTicketAsync(ServiceTicket ticket)
        {
            // Exceptions from both the exchange and `AddAuth` are caught alike, so the caller
            // cannot tell which step failed.
            try
            {
                var diTicketData = await _ticketExchanger.GetDIAuthAsync(ticket);
                // The factory is invoked on each exchange, so registration goes to whatever
                // manager it returns at that moment.
                _authManagerFactory().AddAuth(new UnitId(_device.UnitId), diTicketData);
            }
            catch (System.Exception)
            {
                return false;
            }

            return true;
        }
    }
}
