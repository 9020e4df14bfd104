/*
 * Sends each request with the account's OAuth token and, on a 401, trades the refresh token for a
 * new one and retries once. The refresh goes through the inner handler, so it does not pass back
 * through this handler. A failed refresh response is returned as it is. On success the new tokens
 * go into UpdatedAccount, a copy of the account with its other fields kept. The handler never
 * changes the account it was given, so callers read UpdatedAccount to keep the new tokens.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Service.Account;
using Dorleren.Omt.Service.Shared;
using Newtonsoft.Json.Linq;

namespace Dorleren.Omt.Shared.Net
{
    public class ITOAuthHttpHandler : DelegatingHandler
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        private readonly IAccount m_account;
        private readonly string m_clientId;

        /// <summary>
        /// Null until a refresh succeeds, and set again by each later refresh.
        /// </summary>
        public IAccount UpdatedAccount { get; private set; }

        public ITOAuthHttpHandler(HttpMessageHandler inner, string clientId, IAccount account)
            : base(inner)
        {
            if (string.IsNullOrWhiteSpace(clientId))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", "clientId");
            }
            if (account == null)
            {
                throw new ArgumentNullException("account");
            }

            m_account = account;
            // Upper-cased once here and sent as "DORLEREN_" plus the id, so "abc" goes out as
            // "DORLEREN_ABC".
            m_clientId = clientId.ToUpperInvariant();
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // Attach tokens from given account
            var authorizationHeaderValue = m_account.OAuthTokenType + " " + m_account.OAuthToken;
            // Token type, a space, then the token, so "Bearer" and "xyz" give "Bearer xyz".
            request.Headers.Add("Authorization", authorizationHeaderValue);

            // Send request
            var response = await base.SendAsync(request, cancellationToken);
            // Only a 401 starts a refresh. Any other status is returned unchanged at the end.
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                // Trying to refresh Token
                var refreshUri = new Uri(new Uri(Overrides.ITServicesBaseUrl), "/api/oauth/token");
                var tokenRequest = new HttpRequestMessage(HttpMethod.Post, refreshUri);

                // The refresh token is escaped because it sits inside a form body.
                tokenRequest.Content = new StringContent("grant_type=refresh_token&refresh_token=" + Uri.EscapeDataString(m_account.OAuthRefreshToken) + "&client_id=DORLEREN_" + m_clientId);
                tokenRequest.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                var refreshResponse = await new HttpClient(InnerHandler).SendAsync(tokenRequest, cancellationToken);
                if (!refreshResponse.IsSuccessStatusCode)
                {
                    // The caller gets the failed token response, not the original 401, and
                    // UpdatedAccount stays as it was.
                    return refreshResponse;
                }

                // Parse response to update Account
                dynamic oauthToken = JToken.Parse(await refreshResponse.Content.ReadAsStringAsync());

                // Local time plus expires_in seconds, so 3600 at 10:00 gives 11:00.
                DateTime expirationDate = DateTime.Now.Add(TimeSpan.FromSeconds((double)oauthToken.expires_in));
                UpdatedAccount = new Service.Account.Account(
                    m_account.CustomerGuid,
                    m_account.Email,
                    (string)oauthToken.access_token,
                    (string)oauthToken.refresh_token,
                    (string)oauthToken.token_type,
                    expirationDate,
                    m_account.Devices,
                    m_account.VesselName,
                    m_account.Country,
                    m_account.LastLogin);

                // Update Authentication
                authorizationHeaderValue = UpdatedAccount.OAuthTokenType + " " + UpdatedAccount.OAuthToken;
                // The old header goes first so the retry carries only the new token.
                request.Headers.Remove("Authorization");
                request.Headers.Add("Authorization", authorizationHeaderValue);
                // The retry's result is returned whatever its status, so a second 401 does not
                // start another refresh.
                return await base.SendAsync(request, cancellationToken);
            }
            return response;
        }
    }
}
