/*
 * Turns sign-in tickets into a login result and settles the dialog with it. `ConnectLoginResult`
 * is a read-only holder for what a ticket exchange returns. `OnTicketsReceivedAsync` takes the
 * first ticket and reads the account-creation flag from the config state. It then passes both to
 * `ConnectTicketExchanger` and branches on the outcome: cancel the dialog, report failure, or
 * store the result in the inherited `Result`.
 */
using System.Threading.Tasks;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Wifi;
using Networking.Connect.Dto;
using Networking.OAuth;
using System;
using System.Collections.Generic;
using UserProfileService = Networking.Connect.Dto.UserProfileService;

namespace Dorleren.Omt.Express.UI.Sso
{
    /// <summary>
    /// Every field is readonly and set once in the constructor, so an instance cannot change after
    /// it is built.
    /// </summary>
    public class ConnectLoginResult
    {
        public bool IsComplete => m_isComplete;
        public bool IsUserCanceled => m_isUserCanceled;
        public WifiData WifiData => m_wifiData;
        public WifiOAuth WifiOAuth => m_wifiOAuth;
        public string ShortName => m_shortName;
        public UserProfileService.ConnectUserData UserData => m_userData;

        /// <summary>
        /// Only `isComplete` and `userData` are required. The `hasStoppedSetup` argument is what
        /// `IsUserCanceled` later reports.
        /// </summary>
        public ConnectLoginResult(
            bool isComplete,
            UserProfileService.ConnectUserData userData,
            bool hasStoppedSetup = false,
            WifiData wifiData = null,
            WifiOAuth wifiOAuth = null,
            string shortName = null)
        {
            m_isComplete = isComplete;
            m_isUserCanceled = hasStoppedSetup;
            m_wifiData = wifiData;
            m_wifiOAuth = wifiOAuth;
            m_shortName = shortName;
            m_userData = userData;
        }

        private readonly bool m_isComplete;
        private readonly bool m_isUserCanceled;
        private readonly WifiData m_wifiData;
        private readonly WifiOAuth m_wifiOAuth;
        private readonly string m_shortName;
        private readonly UserProfileService.ConnectUserData m_userData;
    }

    public class ConnectSsoWidgetViewModel : SsoWidgetViewModel<ConnectLoginResult>
    {
        private readonly ConnectTicketExchanger m_exchanger;
        private readonly SsoConfig m_config;

        public ConnectSsoWidgetViewModel(
            ConnectTicketExchanger exchanger,
            INavigationService navigationService,
            SsoConfig config) : base(navigationService, config)
        {
            // The base constructor has already received `config` by the time this check runs,
            // because base initialisers execute before the constructor body.
            if (exchanger == null)
            {
                throw new ArgumentNullException(nameof(exchanger));
            }

            if (config == null)
            {
                throw new ArgumentNullException(nameof(config));
            }

            m_exchanger = exchanger;
            m_config = config;
        }
        
        protected override async Task OnTicketsReceivedAsync(IReadOnlyList<ServiceTicket> tickets)
        {
            // A null or empty list returns without setting `Result` and without calling
            // `CancelDialog` or `OnSsoFailure`. Only the first ticket is ever used.
            if (tickets == null || tickets.Count == 0)
            {
                return;
            }

            // `HasFlag` is true whenever the `IsCreatingAccount` bit is set, whatever other bits
            // the state also carries.
            bool isCreatingAccount = m_config.State.HasFlag(SsoConfig.SsoState.IsCreatingAccount);
            
            var result = await m_exchanger.ExchangeTicketAsync(tickets[0], isCreatingAccount);

            // Exit if user cancelled their action or we received no result
            if (result?.IsUserCanceled ?? true)
            {
                CancelDialog();
                return;
            }

            // Reaching here means the result is non-null and not cancelled, so an incomplete
            // result counts as a failure rather than a cancellation.
            if (!result.IsComplete)
            {
                OnSsoFailure();
                return;
            }

            // Only a complete, non-cancelled result is stored.
            Result = result;
        }
    }
}
