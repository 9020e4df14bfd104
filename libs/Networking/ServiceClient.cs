/*
 * Builds and sends each request of the clients derived from it. SendAsync makes a RestSharp
 * request with client headers, a bearer token, the query and a JSON body, sends it through a fresh
 * RestClient, and throws on failure. GetAsync and PostAsync then read the body into T. Subclasses
 * choose the base URL, supply the token through AccessToken and choose the exception type through
 * Error.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RestSharp;

namespace Networking
{
    /// <summary>
    /// The one way the clients talk to a service: a RestSharp request to a path under the
    /// service's base URL, the answer's JSON body read into the DTO, and an error status thrown as
    /// RestRequestException.
    /// </summary>
    public abstract class ServiceClient
    {
        private readonly string _baseUrl;
        private readonly ClientInfo _clientInfo;

        protected ServiceClient(string baseUrl, ClientInfo clientInfo)
        {
            _baseUrl = baseUrl;
            _clientInfo = clientInfo;
        }

        /// <summary>
        /// The bearer token sent with each request, or null to send none.
        /// </summary>
        protected virtual string AccessToken => null;

        protected async Task<T> GetAsync<T>(string resource, params (string Name, object Value)[] query)
        {
            var response = await SendAsync(Method.Get, resource, null, query).ConfigureAwait(false);
            return Read<T>(response);
        }

        protected async Task<T> PostAsync<T>(string resource, object body, params (string Name, object Value)[] query)
        {
            var response = await SendAsync(Method.Post, resource, body, query).ConfigureAwait(false);
            return Read<T>(response);
        }

        protected Task PutAsync(string resource, object body, params (string Name, object Value)[] query) =>
            SendAsync(Method.Put, resource, body, query);

        protected Task DeleteAsync(string resource, params (string Name, object Value)[] query) =>
            SendAsync(Method.Delete, resource, null, query);

        protected async Task<RestResponse> SendAsync(Method method, string resource, object body, (string Name, object Value)[] query, CancellationToken token = default)
        {
            var options = new RestClientOptions(_baseUrl);
            var request = new RestRequest(resource, method);
            // Without client info the request goes out with RestSharp's default user agent and no
            // X- headers. With it, an application named App at version 1.2 on Windows sends the
            // agent App/1.2 (Windows).
            if (_clientInfo != null)
            {
                options.UserAgent = $"{_clientInfo.ApplicationName}/{_clientInfo.Version} ({_clientInfo.Platform})";
                request.AddHeader("X-Client-Name", _clientInfo.ClientName ?? string.Empty);
                request.AddHeader("X-Installation-Id", _clientInfo.InstallationGuid.ToString());
                request.AddHeader("X-Session-Id", _clientInfo.SessionId.ToString());
                if (!string.IsNullOrEmpty(_clientInfo.CountryCode))
                {
                    request.AddHeader("X-Country-Code", _clientInfo.CountryCode);
                }
            }

            // AccessToken is read once per request, so a token renewed between calls is picked up
            // by the next call.
            var accessToken = AccessToken;
            if (accessToken != null)
            {
                request.AddHeader("Authorization", "Bearer " + accessToken);
            }

            foreach (var (name, value) in query ?? new (string, object)[0])
            {
                if (value != null)
                {
                    // Convert.ToString would give True or False for a bool, so bools are written
                    // as lowercase true and false. Other values use the invariant culture, so 1.5
                    // is never sent as 1,5.
                    request.AddQueryParameter(name, value is bool b ? (b ? "true" : "false") : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
                }
            }

            // A null body sends none, while any other object, even new { }, is serialized by
            // Newtonsoft as the JSON body.
            if (body != null)
            {
                request.AddStringBody(JsonConvert.SerializeObject(body), DataFormat.Json);
            }

            RestResponse response;
            using (var client = new RestClient(options))
            {
                response = await client.ExecuteAsync(request, token).ConfigureAwait(false);
            }

            // ExecuteAsync reports transport failures in the response instead of throwing. So a
            // response that did not complete, or a status of 400 or above, is turned here into the
            // exception that Error chooses.
            if (response.ResponseStatus != ResponseStatus.Completed || (int)response.StatusCode >= 400)
            {
                throw Error(response);
            }

            return response;
        }

        /// <summary>
        /// The exception that an error status from this client's service is thrown as.
        /// </summary>
        protected virtual RestRequestException Error(RestResponse response) => new RestRequestException(response);

        /// <summary>
        /// An empty or whitespace body gives default(T), which is null for reference and nullable
        /// types.
        /// </summary>
        private static T Read<T>(RestResponse response) =>
            string.IsNullOrWhiteSpace(response.Content) ? default : JsonConvert.DeserializeObject<T>(response.Content);
    }
}
