using System;
using System.Threading.Tasks;

namespace Networking.OAuth
{
    /// <summary>
    /// Turns a web page address into one that opens signed in as the current customer.
    /// </summary>
    public interface ISsoRequests
    {
        Task<Uri> GetAutoLoginUrlAsync(string url);

        Task<Uri> GetAutoLoginForGcWebUrlAsync(string url);
    }

    public class SsoRequests : ServiceClient, ISsoRequests
    {
        private readonly string _accessToken;

        public SsoRequests(ClientInfo clientInfo, IAuthDataProvider authDataProvider, Optional<CustomerGuid> customerGuid)
            : base(LegacyOverrides.SsoBaseUrl, clientInfo)
        {
            _accessToken = authDataProvider.GetITAuth(customerGuid.Value)?.AccessToken;
        }

        protected override string AccessToken => _accessToken;

        public Task<Uri> GetAutoLoginUrlAsync(string url) => GetAutoLoginAsync("sso/autologin", url);

        public Task<Uri> GetAutoLoginForGcWebUrlAsync(string url) => GetAutoLoginAsync("sso/autologin/connect", url);

        /// <summary>
        /// With no customer signed in the page opens as it is.
        /// </summary>
        private async Task<Uri> GetAutoLoginAsync(string resource, string url)
        {
            if (_accessToken == null)
            {
                return new Uri(url);
            }

            var response = await PostAsync<AutoLoginResponse>(resource, new { url }).ConfigureAwait(false);
            return new Uri(response.Url);
        }

        private class AutoLoginResponse
        {
            public string Url { get; set; }
        }
    }
}
