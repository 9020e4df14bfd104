using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Dorleren.Omt.Util.Net.OAuth
{
    /// <summary>
    /// A signed-in user's OAuth token and secret, with the account they belong to.
    /// </summary>
    public sealed class OAuthData
    {
        public OAuthData(string token, string tokenSecret, string username, long userId)
        {
            Token = token;
            TokenSecret = tokenSecret;
            Username = username;
            UserId = userId;
        }

        public string Token { get; }

        public string TokenSecret { get; }

        public string Username { get; }

        public long UserId { get; }
    }

    /// <summary>
    /// A request that is sent signed with the user's OAuth token.
    /// </summary>
    public interface IOAuthRequest
    {
        OAuthData OAuthData { get; }
    }

    /// <summary>
    /// Builds the OAuth 1.0 HMAC-SHA1 signature and Authorization header of one request. The
    /// consumer key and secret come from the application settings OAuthConsumerKey and
    /// OAuthConsumerSecret.
    /// </summary>
    public class OAuthRequestBuilder
    {
        private readonly Uri _uri;
        private readonly string _token;
        private readonly string _tokenSecret;
        private readonly SortedDictionary<string, string> _oauthParameters;

        public OAuthRequestBuilder(Uri uri, string token = null, string tokenSecret = null)
        {
            _uri = uri;
            _token = token;
            _tokenSecret = tokenSecret;
            _oauthParameters = new SortedDictionary<string, string>(StringComparer.Ordinal)
            {
                ["oauth_consumer_key"] = ConfigurationManager.AppSettings["OAuthConsumerKey"] ?? string.Empty,
                ["oauth_nonce"] = Guid.NewGuid().ToString("N"),
                ["oauth_signature_method"] = "HMAC-SHA1",
                ["oauth_timestamp"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString(CultureInfo.InvariantCulture),
                ["oauth_version"] = "1.0"
            };
            if (!string.IsNullOrEmpty(token))
            {
                _oauthParameters["oauth_token"] = token;
            }
        }

        /// <summary>
        /// Signs a request whose form body carries the login URL and the sign-in ticket.
        /// </summary>
        public string GenerateSignatureWithTicket(string method, string loginUrl, string ticket) =>
            GenerateSignature(method, new[] { new KeyValuePair<string, string>("login-url", loginUrl), new KeyValuePair<string, string>("ticket", ticket) });

        /// <summary>
        /// Signs the request with the query parameters of its URI and the given form parameters.
        /// </summary>
        public string GenerateSignature(string method, IEnumerable<KeyValuePair<string, string>> formParameters)
        {
            var parameters = _oauthParameters
                .Concat(ParseQuery(_uri.Query))
                .Concat(formParameters ?? Enumerable.Empty<KeyValuePair<string, string>>())
                .Select(p => new KeyValuePair<string, string>(Encode(p.Key), Encode(p.Value)))
                .OrderBy(p => p.Key, StringComparer.Ordinal)
                .ThenBy(p => p.Value, StringComparer.Ordinal)
                .Select(p => $"{p.Key}={p.Value}");
            var baseUri = $"{_uri.Scheme}://{_uri.Authority}{_uri.AbsolutePath}".ToLowerInvariant();
            var signatureBase = $"{method.ToUpperInvariant()}&{Encode(baseUri)}&{Encode(string.Join("&", parameters))}";
            var key = $"{Encode(ConfigurationManager.AppSettings["OAuthConsumerSecret"] ?? string.Empty)}&{Encode(_tokenSecret ?? string.Empty)}";
            using (var hmac = new HMACSHA1(Encoding.ASCII.GetBytes(key)))
            {
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(signatureBase)));
            }
        }

        /// <summary>
        /// The Authorization header value: the OAuth parameters and the signature.
        /// </summary>
        public string GenerateHeader(string signature) =>
            "OAuth " + string.Join(", ", _oauthParameters
                .Concat(new[] { new KeyValuePair<string, string>("oauth_signature", signature) })
                .Select(p => $"{Encode(p.Key)}=\"{Encode(p.Value)}\""));

        /// <summary>
        /// Percent-encodes as OAuth 1.0 requires: all but the unreserved characters.
        /// </summary>
        public static string Encode(string value) => Uri.EscapeDataString(value ?? string.Empty)
            .Replace("!", "%21").Replace("*", "%2A").Replace("'", "%27").Replace("(", "%28").Replace(")", "%29");

        internal static IEnumerable<KeyValuePair<string, string>> ParseQuery(string query) =>
            (query ?? string.Empty).TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(pair => pair.Split(new[] { '=' }, 2))
                .Select(pair => new KeyValuePair<string, string>(Uri.UnescapeDataString(pair[0].Replace('+', ' ')), pair.Length > 1 ? Uri.UnescapeDataString(pair[1].Replace('+', ' ')) : string.Empty));
    }

    /// <summary>
    /// Signs each request it sends with the user's OAuth token.
    /// </summary>
    public class OAuthHandler : DelegatingHandler
    {
        private readonly OAuthData _oAuthData;

        public OAuthHandler(OAuthData oAuthData, HttpMessageHandler innerHandler)
            : base(innerHandler)
        {
            _oAuthData = oAuthData ?? throw new ArgumentNullException(nameof(oAuthData));
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var formParameters = Enumerable.Empty<KeyValuePair<string, string>>();
            if (request.Content?.Headers.ContentType?.MediaType == "application/x-www-form-urlencoded")
            {
                formParameters = OAuthRequestBuilder.ParseQuery(await request.Content.ReadAsStringAsync().ConfigureAwait(false)).ToList();
            }

            var builder = new OAuthRequestBuilder(request.RequestUri, _oAuthData.Token, _oAuthData.TokenSecret);
            var signature = builder.GenerateSignature(request.Method.Method, formParameters);
            request.Headers.Remove("Authorization");
            request.Headers.TryAddWithoutValidation("Authorization", builder.GenerateHeader(signature));
            return await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
        }
    }
}
