using System;
using System.Runtime.Serialization;
using NLog;

namespace Dorleren.Omt.Service.Configuration
{
    /// <summary>
    /// Properties of a proxy access to the internet<br/>
    ///  - Option chosen
    ///  - URL
    ///  - Username
    ///  - Password<br/>
    /// </summary>
    [DataContract]
    public class ProxyInfo
    {
        /// <summary>
        /// Option chosen (AUTO/OFF/MANUAL)
        /// </summary>
        [DataMember(Order = 0, Name = "SelectedOption")]
        private readonly ProxyOption m_selectedOption;

        /// <summary>
        /// URL of the server that hosts the logic used to determine connection method
        /// </summary>
        [DataMember(Order = 1, Name = "Url")]
        private readonly Uri m_url;

        /// <summary>
        /// Username for MANUAL proxy option
        /// </summary>
        [DataMember(Order = 3, Name = "Username")]
        private readonly string m_username;

        /// <summary>
        /// Password for MANUAL proxy option
        /// </summary>
        [DataMember(Order = 4, Name = "Password")]
        private readonly string m_password;

        /// <summary>
        /// Static logger shared by all instances and used only by CreateProxyInfo.
        /// </summary>
        private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Gets the ProxyOption chosen by the user
        /// </summary>
        public ProxyOption SelectedOption
        {
            get { return m_selectedOption; }
        }

        /// <summary>
        /// Gets Url used with chosen proxy option
        /// </summary>
        public Uri Url
        {
            get { return m_url; }
        }

        /// <summary>
        /// Gets Username
        /// </summary>
        public string Username
        {
            get { return m_username; }
        }

        /// <summary>
        /// Gets Password
        /// </summary> 
        public string Password
        {
            get { return m_password; }
        }

        /// <summary>
        /// Creates a valid instance of ProxyInfo.
        /// </summary>
        /// <param name="option">Proxy option to use</param>
        /// <param name="address">Proxy URL to use (optional)</param>
        /// <param name="port">Proxy url port to use (optional)</param>
        /// <param name="username">ProxyUsername to use (optional)</param>
        /// <param name="password">ProxyPassword to use (optional)</param>
        /// <returns>If valid, an instance of ProxyInfo, else, null</returns>
        public static ProxyInfo CreateProxyInfo(ProxyOption option, string address, int port, string username, string password)
        {
            // Each option yields a ProxyInfo holding only the fields that option uses. Only Manual
            // can return null.
            ProxyInfo proxy;
            switch (option)
            {
                case ProxyOption.Auto:
                    // Auto ignores address, port and credentials and stores none of them.
                    proxy = new ProxyInfo(option, null, null, null);
                    break;

                case ProxyOption.Manual:
                    // Create the Url for the manual proxy
                    Uri url;
                    UriBuilder builder;
                    // A value that is not an absolute URI, such as "proxy.local", is retried as a
                    // bare host name. UriBuilder then supplies its default scheme.
                    if (!Uri.TryCreate(address, UriKind.Absolute, out url))
                    {
                        Logger.Info("Proxy is not an absolute address. Attempting to build as host.");

                        // If the address wasn't an absolute address, then we'll have to re-try as building a URI
                        builder = new UriBuilder();
                        builder.Host = address;
                    }
                    else
                    {
                        builder = new UriBuilder(url);
                    }

                    try
                    {
                        // A port of zero or less keeps the port from the address, or the
                        // default port for the scheme. For example, "proxy.local" with 8080 gives
                        // a URI with host proxy.local and port 8080.
                        if (port > 0)
                        {
                            builder.Port = port;
                        }
                        // The Port setter or building the Uri throws when the host or port is
                        // invalid. That case returns null instead of a ProxyInfo, so callers must
                        // check the result.
                        url = builder.Uri;
                    }
                    catch (Exception)
                    {
                        Logger.Warn("Proxy information is invalid ({0} : {1}). Not creating proxy info.", address, port);
                        return null;
                    }

                    // Credentials are stored only for Manual, and exactly as given, including
                    // null.
                    proxy = new ProxyInfo(ProxyOption.Manual, url, username, password);
                    break;

                default:
                    // Any option other than Auto or Manual is stored as Off, with no URL or
                    // credentials.
                    proxy = new ProxyInfo(ProxyOption.Off, null, null, null);
                    break;
            }

            return proxy;
        }

        /// <summary>
        /// Private constructor. Use CreateProxy instead.
        /// </summary>
        /// <param name="selectedOption">ProxyOption</param>
        /// <param name="url">Url used in the proxy option</param>
        /// <param name="username">Username for Manual option</param>
        /// <param name="password">Password for Manual option</param>
        private ProxyInfo(ProxyOption selectedOption, Uri url, string username, string password)
        {
            m_selectedOption = selectedOption;
            m_url = url;
            m_username = username;
            m_password = password;
        }
    }
}
