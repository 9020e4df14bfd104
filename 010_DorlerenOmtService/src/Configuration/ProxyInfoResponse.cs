namespace Dorleren.Omt.Service.Configuration
{
    /// <summary>
    /// Wraps proxy settings returned to the caller. The value may be null.
    /// </summary>
    public class ProxyInfoResponse
    {
        /// <summary>
        /// Proxy information
        /// </summary>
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
        /// <param name="proxy">Proxyinfo</param>
        public ProxyInfoResponse(ProxyInfo proxy)
        {
            m_proxy = proxy;
        }
    }
}
