/*
 * Exception for a failed HTTP status. Its message is the enum name, so NotFound gives "NotFound",
 * and a code without a name gives its number.
 */
using System.Net;
using System.Net.Http;

namespace Dorleren.Omt.Service.Util
{
    public class HttpUtilException : HttpRequestException
    {
        public HttpStatusCode StatusCode { get; }

        public HttpUtilException(HttpStatusCode statusCode) : base(statusCode.ToString())
        {
            this.StatusCode = statusCode;
        }
    }
}
