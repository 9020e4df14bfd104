/*
 * Base for every request type here. Subclasses declare a method, a base URL, a relative path and
 * optional headers. GetRequest builds the HttpRequestMessage from them, and TranslateResponse
 * turns the reply bytes into T.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace Dorleren.Omt.Service.Net
{
    public abstract class RequestBase<T> where T : class, new()
    {
        /// <summary>
        /// Shared instances reused by every subclass that wants JSON.
        /// </summary>
        protected static readonly MediaTypeWithQualityHeaderValue AcceptJson = new MediaTypeWithQualityHeaderValue("application/json");
        protected static readonly MediaTypeHeaderValue JsonContentType = new MediaTypeHeaderValue("application/json");

        protected abstract string BaseUrl { get; }
        protected abstract HttpMethod HttpMethod { get; }
        protected abstract string Url { get; }

        /// <summary>
        /// Marked JsonIgnore so the default body, which serializes the whole object, does not
        /// include it.
        /// </summary>
        [JsonIgnore]
        public virtual CacheLength CacheLength => CacheLength.None;

        [JsonIgnore]
        public virtual CacheType CacheType => CacheType.Memory;

        public virtual bool RequiresAuthentication => false;

        /// <summary>
        /// A null value means the matching step in GetRequest is skipped.
        /// </summary>
        protected virtual MediaTypeWithQualityHeaderValue AcceptHeader { get; }
        protected virtual Dictionary<string, string> AdditionalHeaders { get; }
        protected virtual MediaTypeHeaderValue ContentTypeHeader { get; }

        public virtual HttpRequestMessage GetRequest()
        {
            var url = new System.Uri(new System.Uri(BaseUrl), Url);
            var request = new HttpRequestMessage(HttpMethod, url);

            if (AcceptHeader != null)
            {
                request.Headers.Accept.Clear();
                request.Headers.Accept.Add(AcceptHeader);
            }

            // The getter is read twice here, and these go on request headers, so content headers
            // such as Content-Type cannot be added this way.
            if (AdditionalHeaders != null)
            {
                foreach (var header in AdditionalHeaders)
                {
                    request.Headers.Add(header.Key, header.Value);
                }
            }

            // A body is built only when a content type is declared. The type set here replaces
            // whatever type GetHttpContent's StringContent carried.
            if (ContentTypeHeader != null)
            {
                request.Content = GetHttpContent();
                request.Content.Headers.ContentType = ContentTypeHeader;
            }

            return request;
        }

        /// <summary>
        /// The default decodes UTF-8 and parses JSON with the shared settings; a body of "null"
        /// yields null.
        /// </summary>
        public virtual T TranslateResponse(byte[] response)
        {
            return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(response), DefaultJsonSerializerSettings.Settings);
        }

        /// <summary>
        /// Serializes the request itself with default settings, so subclasses mark URL-only or auth
        /// members JsonIgnore to keep them out.
        /// </summary>
        protected virtual HttpContent GetHttpContent()
        {
            return new StringContent(JsonConvert.SerializeObject(this));
        }
    }
}
