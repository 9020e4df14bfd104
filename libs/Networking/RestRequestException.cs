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

namespace Networking
{
    /// <summary>
    /// A customer's request that the service refused because no customer is signed in.
    /// </summary>
    public class ITAuthorizationException : RestRequestException
    {
        public ITAuthorizationException(RestResponse response)
            : base(response)
        {
        }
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

namespace Networking.Connect
{
    /// <summary>
    /// Why Connect refused to register a device.
    /// </summary>
    public enum DeviceRegistrationError
    {
        ActiveSubscriptionError,
        ActiveSubscriptionErrorUnidentified
    }

    /// <summary>
    /// Connect refused to register the device for the reason in Error.
    /// </summary>
    public class DeviceRegistrationException : HttpRequestManagerException
    {
        public DeviceRegistrationException(RestResponse response, DeviceRegistrationError error)
            : base(response)
        {
            Error = error;
        }

        public DeviceRegistrationError Error { get; }
    }
}
