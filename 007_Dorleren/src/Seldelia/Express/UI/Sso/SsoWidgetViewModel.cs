/*
 * Drives an SSO sign-in dialog by watching the widget's URL for service tickets and collecting
 * them until the configured count is reached. Setting Url, from binding or from the constructor,
 * calls OnNavigatedAsync. That method reads the "service" and "ticket" query values, ignores a
 * ticket equal to the last one, and either loads a fresh SSO URL for another ticket or passes all
 * collected tickets to OnTicketsReceivedAsync and closes the dialog. The sealed SsoWidgetViewModel
 * simply returns the tickets as the dialog result.
 */
using NLog;

namespace Dorleren.Omt.Express.UI.Sso
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Navigation;
    using Networking;
    using Networking.Connect;
    using Networking.OAuth;
    using Properties;

    public sealed class SsoWidgetViewModel : SsoWidgetViewModel<ServiceTicket[]>
    {
        public SsoWidgetViewModel(INavigationService navigationService, SsoConfig config)
            : base(navigationService, config)
        {
        }

        /// <summary>
        /// Makes the collected tickets the dialog result; CloseDialog in the base flow then
        /// completes with this array.
        /// </summary>
        protected override Task OnTicketsReceivedAsync(IReadOnlyList<ServiceTicket> tickets)
        {
            Result = tickets.ToArray();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Delegate used to create the view model with a given config while the navigation service
        /// is supplied separately.
        /// </summary>
        public delegate SsoWidgetViewModel Factory(SsoConfig config);
    }

    public abstract class SsoWidgetViewModel<T> : DialogViewModelBase<T>, IWebWidget
    {
        private bool m_isProcessing;
        /// <summary>
        /// Starts empty rather than null so the first comparison in OnNavigatedAsync can call
        /// Equals safely.
        /// </summary>
        private string m_previousServiceTicket = string.Empty;
        private string m_serviceTicket;
        private string m_serviceUrl;
        private readonly INavigationService m_navigationService;
        private readonly List<ServiceTicket> m_tickets = new List<ServiceTicket>();
        private readonly SsoConfig m_config;
        private readonly Logger m_logger = LogManager.GetCurrentClassLogger();
        private string m_url;

        protected abstract Task OnTicketsReceivedAsync(IReadOnlyList<ServiceTicket> tickets);

        public string Header
        {
            get
            {
                switch (m_config.Instructions)
                {
                    case SsoConfig.SsoInstructions.SignInToContinue:
                        return Resources.SignIn;
                    case SsoConfig.SsoInstructions.DisplayRedeemDetails:
                        return Resources.RedeemAPurchase;
                    case SsoConfig.SsoInstructions.None:
                    default:
                        return string.Empty;
                }
            }
        }

        public string Body
        {
            get
            {
                switch (m_config.Instructions)
                {
                    case SsoConfig.SsoInstructions.SignInToContinue:
                        return Resources.SignInToContinue;
                    case SsoConfig.SsoInstructions.DisplayRedeemDetails:
                        return Resources.SafetyCameraRedeemInfo;
                    case SsoConfig.SsoInstructions.None:
                    default:
                        return string.Empty;
                }
            }
        }

        public bool IsProcessing
        {
            get
            {
                return m_isProcessing;
            }
            private set
            {
                this.Set(ref m_isProcessing, value);
            }
        }

        public string Url
        {
            get
            {
                return m_url;
            }
            set
            {
                // Set returns true only when the value changes, so assigning the same URL again
                // does not parse it a second time.
                if (this.Set(ref m_url, value))
                {
                    this.OnNavigatedAsync(new Uri(value));
                }
            }
        }

        public event EventHandler RequestReload;

        protected SsoWidgetViewModel(
            INavigationService navService,
            SsoConfig config)
        {
            m_navigationService = navService ?? throw new ArgumentNullException(nameof(navService));
            m_config = config ?? throw new ArgumentNullException(nameof(config));

            // The first URL is built with reauth true. Setting it here also runs OnNavigatedAsync
            // on it, which returns early unless that URL already carries service and ticket
            // values.
            Url = SsoConfig.GenerateSsoUrl(m_config, true);
        }

        /// <summary>
        /// async void, so the Url setter does not wait for it. Exceptions from
        /// OnTicketsReceivedAsync are caught below, but any from the parsing steps are not.
        /// </summary>
        public async void OnNavigatedAsync(Uri url)
        {
            // A URL with no query string cannot carry a ticket, so it is ignored.
            if (string.IsNullOrWhiteSpace(url.Query.Trim()))
            {
                return;
            }

            var querystring = url.ParseQueryString();

            // The service URL and the ticket may arrive on different navigations; each is kept
            // until it is replaced by a new non-empty value.
            var serviceUrl = querystring.Get("service");
            if (!string.IsNullOrWhiteSpace(serviceUrl))
            {
                m_serviceUrl = serviceUrl;
            }

            m_serviceTicket = querystring.Get("ticket") ?? m_serviceTicket;
            // Waits until both values are known, and skips a ticket equal to the last accepted one
            // so that re-reading the same URL does not add it twice.
            if (string.IsNullOrEmpty(m_serviceUrl) || string.IsNullOrEmpty(m_serviceTicket) || m_serviceTicket.Equals(m_previousServiceTicket))
            {
                return;
            }

            IsProcessing = true;

            m_previousServiceTicket = m_serviceTicket;
            m_tickets.Add(new ServiceTicket(m_serviceTicket, m_serviceUrl));
            // For example, with RequestedTicketQuantity 2: the first ticket leaves the count at 1,
            // which is less than 2, so a fresh sign-in URL loads; the second ticket makes it 2 and
            // the tickets are handed over. With the default of 1, the first ticket goes straight
            // to the handover.
            if (m_tickets.Count < m_config.RequestedTicketQuantity)
            {
                // Queue up the next ticket.
                _ = Task.Run(() =>
                {
                    // The follow-up URL uses reauth false, unlike the first one built in the
                    // constructor.
                    return Url = SsoConfig.GenerateSsoUrl(m_config, false);
                });
            }
            else
            {
                try
                {
                    await OnTicketsReceivedAsync(m_tickets.AsReadOnly());

                    // Reached only if the handler completes without throwing; each failure path
                    // cancels the dialog instead.
                    CloseDialog();
                }
                catch (DeviceRegistrationException dre)
                {
                    // A device registration failure shows its error code in the message. Any other
                    // exception shows a generic sign-in error.
                    m_navigationService.ShowModal(MessageViewModel.CreateErrorCodeMessage(Resources.UnableToRegisterDeviceTitle, Resources.UnableToRegisterDeviceBody,
                                                                                          dre.Error, Resources.OkButton),
                                                  true,
                                                  ModalType.Generic);

                    this.CancelDialog();
                }
                catch (Exception ex)
                {
                    m_logger.Info(ex, "Error occurred handling retrieved tickets");
                    var messageViewModel = MessageViewModel.CreateSingleOptionMessage(Resources.ErrorConnectingToServers, Resources.ErrorUnableToSignIn, Resources.OkButton);
                    m_navigationService.ShowModal(messageViewModel, true, ModalType.Generic);
                    this.CancelDialog();
                }
            }
        }

        /// <summary>
        /// Gives derived classes one call that shows the generic sign-in error and cancels the
        /// dialog, as the generic catch above does.
        /// </summary>
        protected void OnSsoFailure()
        {
            var messageViewModel = MessageViewModel.CreateSingleOptionMessage(Resources.ErrorConnectingToServers, Resources.ErrorUnableToSignIn, Resources.OkButton);
            m_navigationService.ShowModal(messageViewModel, true, ModalType.Generic);
            this.CancelDialog();
        }
    }
}
