using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Configuration
{
    /// <summary>
    /// Wraps proxy settings to save. The value is stored as given and may be null.
    /// </summary>
    [DataContract]
    public class ProxyInfoRequest
    {
        /// <summary>
        /// Proxy information
        /// </summary>
        [DataMember(Order = 0, Name = "Proxy")]
        private readonly ProxyInfo m_proxy;

        /// <summary>
        /// Gets the proxy information
        /// </summary>
        public ProxyInfo Proxy
        {
            get { return m_proxy; }
        }

        /// <summary>
        /// Constructor with the member data
        /// </summary>
        /// <param name="proxy"> Valid proxy info to save</param>
        public ProxyInfoRequest(ProxyInfo proxy)
        {
            // Not checked for null. CreateProxyInfo can return null for invalid manual settings.
            m_proxy = proxy;
        }
    }
}
