/*
 * Builds SSO login URLs, checks HTTP responses for authorization failures, and extracts file names
 * from URLs. GetSsoLoginUrlAsync posts a token to the SSO service, reads a login token from the
 * JSON reply and composes a browser URL from it, and GetConnectUrl uses it for Connect. The
 * EnsureAuthorized overloads, for HttpClient and RestSharp responses, tell a clock mismatch apart
 * from a plain rejection by comparing the server's Date header with local time.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

using Dorleren.Omt.Service.Faults;
using Dorleren.Omt.Service.Net;

using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

using RestSharp;

namespace Dorleren.Omt.Service.Shared.Net
{
    public static class NetUtil
    {
        public const String ClientExpress = "DorlerenExpress";
        public const String ClientExpressMarine = "DorlerenExpressMarine";
        /// <summary>
        /// Server and local clocks may differ by up to this much before a 401 or 403 is blamed on
        /// the computer's time.
        /// </summary>
        private static readonly TimeSpan AllowedServerTimeDifference = TimeSpan.FromMinutes(59);

        public static async Task<String> GetSsoLoginUrlAsync(HttpClient client, SsoLoginDto ssoDto, CancellationToken token, Boolean isConnectOAuth = false)
        {
            // Web login URL
            var serviceLink = $"sso/requestToken?version=4&appid={ssoDto.DorlerenClientName}&service={Uri.EscapeDataString(ssoDto.Link)}";
            // Uri resolves serviceLink against the base, so the base's path must end with a slash
            // for its last segment to be kept.
            var requestUri = new Uri(new Uri(Overrides.SsoBaseUrl), serviceLink);
            var requestMessage = new HttpRequestMessage(HttpMethod.Post, requestUri);
            // Connect OAuth tokens go in a differently named form field; the customer GUID is sent
            // either way.
            var typeParamName = isConnectOAuth ? "connectAccessToken" : "accesstoken";
            requestMessage.Content = new StringContent($"{typeParamName}={ssoDto.AccessToken}&customerGUID={ssoDto.CustomerGuid}");
            requestMessage.Content.Headers.ContentType =
                System.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/x-www-form-urlencoded");

            var response = await client.SendAsync(requestMessage, token);
            // Non-success status codes throw HttpRequestException before the body is read.
            response.EnsureSuccessStatusCode();

            // Every occurrence of the service link is removed from the body before it is parsed as
            // JSON.
            var content = (await response.Content.ReadAsStringAsync()).Replace(ssoDto.Link, String.Empty);

            var serializeOptions = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None, Error = DefaultJsonSerializerSettings.ErrorHandler };
            var webLoginResponse = JsonConvert.DeserializeObject<WebLoginResponse>(content, serializeOptions);
            // A blank login token means no login URL can be built, so null is returned.
            if (String.IsNullOrWhiteSpace(webLoginResponse.LoginToken))
            {
                return null;
            }

            // Login Token URL
            return Overrides.SsoBaseUrl + "sso/login?generateExtraServiceTicket=true&logintoken=" + webLoginResponse.LoginToken + "&service=" + Uri.EscapeDataString(ssoDto.Link) + "&reauth=true";
        }

        /// <summary>
        /// The browser login URL into Connect for the account that the client's handler signs its
        /// requests with.
        /// </summary>
        public static async Task<Uri> GetConnectUrl(HttpClient client)
        {
            // AccessToken and CustomerGuid are left unset, so both form fields go out empty; if no
            // login token comes back, the inner call returns null and the Uri constructor throws.
            var ssoDto = new SsoLoginDto { Link = Overrides.ConnectBaseUrl, DorlerenClientName = ClientExpress };
            return new Uri(await GetSsoLoginUrlAsync(client, ssoDto, CancellationToken.None, true));
        }

        public static void EnsureAuthorized(this HttpResponseMessage response)
        {
            // Only 401 and 403 are handled; any other status returns without further checks.
            if (response.StatusCode == HttpStatusCode.Unauthorized || response.StatusCode == HttpStatusCode.Forbidden)
            {
                // Example: server Date 10:00 UTC and local 11:30 UTC differ by 90 minutes, over
                // the 59 allowed, so the clock is blamed; with no Date header the rejection is a
                // plain UnauthorizedException.
                if (response.Headers.Date != null && (response.Headers.Date - DateTimeOffset.UtcNow).Value.Duration() > AllowedServerTimeDifference)
                {
                    throw new ComputerTimeException();
                }
                throw new UnauthorizedException(MigrationStatus.NotMigrated);
            }
        }

        public static void EnsureAuthorized(this RestResponse response)
        {
            if (response.StatusCode != HttpStatusCode.Unauthorized && response.StatusCode != HttpStatusCode.Forbidden)
            {
                return;
            }

            // RestSharp exposes headers as name/value pairs, so Date is found by exact name and
            // parsed; a missing or unparsable value falls through to UnauthorizedException.
            var dateValue = response.Headers
                .FirstOrDefault(x => x.Name == "Date")?.Value;
            if (dateValue != null && DateTimeOffset.TryParse(dateValue, out var dateValueAsTime))
            {
                if ((dateValueAsTime - DateTimeOffset.UtcNow).Duration() > AllowedServerTimeDifference)
                {
                    throw new ComputerTimeException();
                }
            }

            throw new UnauthorizedException(MigrationStatus.NotMigrated);
        }

        public static String GetFilenameFromUrl(this String url)
        {
            if (String.IsNullOrWhiteSpace(url))
            {
                return url;
            }

            // Splitting at '?' first keeps slashes inside the query from moving the start.
            var startIndex = url.Split('?')[0].LastIndexOf("/")+1;
            var endIndex = url.IndexOf("?");

            //if there is no parameter use the rest of the string
            if (endIndex == -1 || endIndex > url.Length)
            {
                endIndex = url.Length;
            }

            return url.Substring(startIndex, endIndex - startIndex);
        }

        public class WebTokenResponse
        {
            [JsonProperty("webToken")]
            public String WebToken { get; set; }
        }

        public class WebLoginResponse
        {
            [JsonProperty("logintoken")]
            public String LoginToken { get; set; }

            [JsonProperty("username")]
            public String UserName { get; set; }

            [JsonProperty("service")]
            public String Service { get; set; }
        }

        public class SsoLoginDto
        {
            public String Link { get; set; }

            public String AccessToken { get; set; }

            public String CustomerGuid { get; set; }

            public String DorlerenClientName { get; set; }
        }
    }
}
