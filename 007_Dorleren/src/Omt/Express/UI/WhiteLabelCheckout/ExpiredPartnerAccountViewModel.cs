namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;
    using Adapters;
    using Autofac;
    using Navigation;
    using NLog;
    using Marine;
    using Networking;
    using Networking.Auth;
    using Networking.Omt;
    using Util;
    using Properties;
    using Service.Account;
    using Service.Shared.Net;

    /// <summary>
    /// Dialog that either reactivates an expired partner account in the browser or opts out of it.
    /// It is built from exactly one of a customer GUID or an account.
    /// </summary>
    public class ExpiredPartnerAccountViewModel : DialogViewModelBase
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly ILinkProcess _linkProcess;
        private readonly HttpClient _httpClient;
        private readonly MarineUtils _marineUtils;
        private readonly IShopService _shopService;
        private readonly ITAuth _itAuth;
        private IAccount _account;

        public delegate ExpiredPartnerAccountViewModel Factory(CustomerGuid customerGuid = null, IAccount account = null);

        public IAsyncCommand ReactivateCommand { get; }

        public IAsyncCommand OptOutCommand { get; }

        public ExpiredPartnerAccountViewModel(
            ILinkProcess linkProcess,
            HttpClient httpClient,
            MarineUtils marineUtils,
            Func<CustomerGuid, IShopService> shopServiceFactory,
            CustomerGuid customerGuid,
            IAccount account,
            ITAuth itAuth)
        {
            // CustomerGuid and Account are mutually exclusive, but at least one of them must have a value.
            // So use XOR (^) to verify that CustomerGuid xor Account has a value.
            if (!((customerGuid == null) ^ (account == null)))
            {
                throw new ArgumentException("Either customerGuid or account must have a value");
            }

            this._linkProcess = linkProcess ?? throw new ArgumentNullException(nameof(linkProcess));
            this._httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
            this._marineUtils = marineUtils ?? throw new ArgumentNullException(nameof(marineUtils));
            // With only an account, its CustomerGuid string is parsed as a Guid. A malformed value
            // throws FormatException here.
            var customerId = customerGuid ?? new CustomerGuid(new Guid(account.CustomerGuid));
            this._shopService = shopServiceFactory(customerId);
            this._account = account;
            this._itAuth = itAuth;

            this.ReactivateCommand = new AsyncCommand(this.ReactivateAsync);
            this.OptOutCommand = new AsyncCommand(this.OptOut);
        }
        
        [SuppressMessage("ReSharper", "RedundantArgumentDefaultValue", Justification = "This is here again for clarity")]
        private async Task ReactivateAsync(CancellationToken token)
        {
            // With an account, the link is signed in using the current access token and the
            // account's GUID. Without one, all three values are null and the plain link is opened.
            if (_account != null)
            {
                // An account is present, so this is a marine product.
                // we need to put that in an sso link and go
                await this.ReactivateAsync(_itAuth.AccessToken, _account.CustomerGuid, "DorlerenExpressMarine", token);

                return;
            }

            await this.ReactivateAsync(null, null, null, token);
        }
        
        private async Task ReactivateAsync(string oAuthToken, string customerGuid, string clientName, CancellationToken token)
        {
            // The leading slash makes this path replace any path on the base address.
            var serviceUrl = new Uri( new Uri(Service.Shared.Overrides.WhiteLabelCheckoutBaseUrl), "/group-membership.ep");

            // Only generate the SsoLoginUrl if we have a token and cguid. If marine api is down and we
            // can't get a token, then don't generate the sso token. This should fall back to just the
            // reactivate string at the end of the method.
            if (!string.IsNullOrWhiteSpace(oAuthToken) &&
                !string.IsNullOrWhiteSpace(customerGuid) &&
                !string.IsNullOrWhiteSpace(clientName))
            {
                var dto = new NetUtil.SsoLoginDto
                {
                    Link = serviceUrl.AbsoluteUri,
                    AccessToken = oAuthToken,
                    CustomerGuid = customerGuid,
                    DorlerenClientName = clientName
                };

                // Failure to get the signed link is only logged. serviceUrl keeps the plain
                // address, so the user is still sent somewhere.
                try
                {
                    var ssoAuthenticatedUri = await NetUtil.GetSsoLoginUrlAsync(this._httpClient, dto, token, false);

                    if (string.IsNullOrWhiteSpace(ssoAuthenticatedUri))
                    {
                        Logger.Warn("Failed to get authenticated reactivation link.");
                    }
                    else
                    {
                        serviceUrl = new Uri(ssoAuthenticatedUri);
                    }
                }
                catch (Exception e)
                {
                    Logger.Warn(e, "Failed to get authenticated reactivation link.");
                }
            }

            // Every path opens the link and cancels the dialog, whether or not signing succeeded.
            this._linkProcess.TryStart(serviceUrl.AbsoluteUri);
            this.CancelDialog();
        }

        /// <summary>
        /// Invoke the web service to opt out of associating the current device with a partner account.
        /// </summary>
        /// <param name="token">The cancellation token.</param>
        private async Task OptOut(CancellationToken token)
        {
            try
            {
                // The dialog closes only after opt-out succeeds. On failure the user is sent to
                // the unsigned reactivation page instead.
                await this._shopService.OptOutOfPartnerAccountAsync();
                this.CloseDialog();
            }
            catch (Exception e)
            {
                Logger.Error(e, "Unable to opt out of partner pricing.");
                await this.ReactivateAsync(null, null, null, token);
            }
        }
    }
}
