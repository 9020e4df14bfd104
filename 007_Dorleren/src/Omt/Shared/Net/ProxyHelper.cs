using System.Net;
using Dorleren.Omt.Service.Configuration;

namespace Dorleren.Omt.Shared.Net
{
    /// <summary>
    /// Applies the proxy settings as the default proxy of the process, which the HTTP handlers that set none of their own
    /// use: none when off, the system's when automatic, the given address (and login, if any) when manual.
    /// </summary>
    public class ProxyHelper : IProxyHelper
    {
        public void SetProxy(ProxyInfo proxyInfo)
        {
            switch (proxyInfo.SelectedOption)
            {
                case ProxyOption.Auto:
                    WebRequest.DefaultWebProxy = WebRequest.GetSystemWebProxy();
                    WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultCredentials;
                    break;

                case ProxyOption.Manual:
                    WebRequest.DefaultWebProxy = new WebProxy(proxyInfo.Url)
                    {
                        Credentials = proxyInfo.Username == null ? null : new NetworkCredential(proxyInfo.Username, proxyInfo.Password)
                    };
                    break;

                default:
                    WebRequest.DefaultWebProxy = null;
                    break;
            }
        }
    }
}
