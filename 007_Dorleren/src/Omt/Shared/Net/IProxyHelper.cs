/*
 * Applies the given proxy settings.
 */
using Dorleren.Omt.Service.Configuration;

namespace Dorleren.Omt.Shared.Net
{
    public interface IProxyHelper
    {
        void SetProxy(ProxyInfo proxyInfo);
    }
}
