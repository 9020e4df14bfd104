/*
 * Completes a marine single sign-on by exchanging the tickets passed to OnTicketsReceivedAsync.
 * The first ticket is exchanged for long-lived auth. That auth is checked against the optional
 * expected customer from the request, stored in the auth manager and exposed as Result. The second
 * ticket, when present, is exchanged for a connect auth that sets the marine user role. The base
 * class receives navigation and a config asking for two tickets, built from the request before any
 * field is assigned. Errors in the first step trigger OnSsoFailure, while errors in the role step
 * are only logged.
 */
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Sso;
using Networking;
using Networking.Auth;
using Networking.Connect;
using Networking.OAuth;
using NLog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ITicketExchanger = Networking.OAuth.ITicketExchanger;

namespace Dorleren.Omt.Express.UI.Marine
{
    public class MarineSsoWidgetViewModel : SsoWidgetViewModel<CustomerGuid>
    {
        /// <summary>
        /// The service to exchange single use tickets for long lived auth.
        /// </summary>
        private readonly ITicketExchanger m_ticketExchanger;
        private readonly IAuthManager _authManager;
        private readonly IUserProfileService _userProfileService;
        private readonly CustomerGuid _customerGuid;

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Static because the config must exist for the base constructor call; ticketCount 2 covers
        /// the tickets[0] and tickets[1] exchanges below.
        /// </summary>
        private static SsoConfig CreateConfig(MarineSsoRequest request)
        {
            return new SsoConfig(
                state: request.State,
                client: SsoConfig.SsoClient.ExpressMarine,
                instructions: request.Instructions,
                ticketCount: 2);
        }

        public MarineSsoWidgetViewModel(MarineSsoRequest request,
                                        INavigationService navService,
                                        ITicketExchanger ticketExchanger,
                                        IAuthManager authManager,
                                        IUserProfileService userProfileService)
            : base(
                  navService: navService,
                  config: CreateConfig(request))
        {
            m_ticketExchanger = ticketExchanger ?? throw new ArgumentNullException(nameof(ticketExchanger));
            _authManager = authManager;
            _userProfileService = userProfileService;

            _customerGuid = request.CustomerGuid;
        }

        protected override async Task OnTicketsReceivedAsync(IReadOnlyList<ServiceTicket> tickets)
        {
            // An empty list leaves Result unset and does not report a failure.
            if (tickets.Count == 0)
            {
                return;
            }

            try
            {
                var ssoResult = await m_ticketExchanger.GetITAuthAsync(tickets[0]);
                // A null expected customer accepts any account; a mismatch returns without setting
                // Result, calling OnSsoFailure or running the role step.
                if (_customerGuid != null && ssoResult.CustomerId != _customerGuid.Guid)
                {
                    // Received account is not the account that were prompted to use...
                    return;
                }

                Result = new CustomerGuid(ssoResult.CustomerId);
                _authManager.AddExistingAuth(ssoResult);
            }
            catch
            {
                // Reached if the exchange or AddExistingAuth throws; the return skips the role
                // step.
                OnSsoFailure();
                return;
            }

            // Here we additionally get a connect-auth and set the "ExpressMarine" flag for the
            // authenticated user.
            if (tickets.Count > 1)
            {
                // Role errors are only logged, so the sign-in result from the first ticket stands.
                try
                {
                    var connectAuth = await m_ticketExchanger.GetConnectAuthAsync(tickets[1]);
                    string[] availableRoles = await _userProfileService.SetUserRoleMarineAsync(connectAuth);
                    Logger.Info("User has the following roles: " + string.Join(", ", availableRoles));
                }
                catch (Exception ex)
                {
                    Logger.Warn(ex, "Failed to set marine role for user");
                }
            }
        }
    }
}
