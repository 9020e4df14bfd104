/*
 * Holds the inputs for IQ update requests and IQ item requests: the device, the locale and the
 * OAuth data.
 */
using System.Runtime.Serialization;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Util.Net.OAuth;

namespace Dorleren.Omt.Service.Update.ConnectIq
{
    [DataContract]
    public class IqUpdatesRequest
    {
        public IDevice Device { get; set; }
        public string Locale { get; set; }
        /// <summary>
        /// Only OAuth is a data member, so data-contract serialization writes neither Device nor
        /// Locale.
        /// </summary>
        [DataMember(Order = 1, Name = "OAuth")]
        public OAuthData OAuth { get; set; }
    }

    /// <summary>
    /// Record profiling an IQ items request.
    /// </summary>
    public class IqItemsRequest
    {
        public IDevice Device { get; set; }
        public OAuthData OAuth { get; set; }
        public string Locale { get; set; }
    }
}
