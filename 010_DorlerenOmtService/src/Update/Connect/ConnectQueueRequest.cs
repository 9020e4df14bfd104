using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Util.Net.OAuth;

namespace Dorleren.Omt.Service.Update.Connect
{
    /// <summary>
    /// Record profiling a Connect Queue Request.
    /// </summary>
    public class ConnectQueueRequest
    {
        /// <summary>
        /// Device and credentials for one queue request.
        /// </summary>
        public IDevice Device { get; set; }
        public OAuthData OAuth { get; set; }
    }
}
