using System;
using System.Net;
using RestSharp;

namespace Networking
{
    /// <summary>
    /// Thrown by the service clients when a server answers with an error status; Response holds
    /// the whole answer (status, headers and body).
    /// </summary>
    public class RestRequestException : Exception
    {
        public RestRequestException(RestResponse response)
            : base($"{response.Request?.Method} {response.ResponseUri} failed: {(int)response.StatusCode} {response.StatusDescription}", response.ErrorException)
        {
            Response = response;
        }

        public RestResponse Response { get; }

        public HttpStatusCode StatusCode => Response.StatusCode;
    }
}

namespace Networking.Connect
{
    /// <summary>
    /// An error status from a Connect service.
    /// </summary>
    public class HttpRequestManagerException : RestRequestException
    {
        public HttpRequestManagerException(RestResponse response)
            : base(response)
        {
        }
    }
}
