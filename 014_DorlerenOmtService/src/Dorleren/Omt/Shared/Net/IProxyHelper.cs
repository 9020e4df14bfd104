/*
 * Declares one operation that applies the given proxy settings.
 */
using Dorleren.Omt.Service.Settings;

namespace Dorleren.Omt.Shared.Net
{
    public interface IProxyHelper
    {
        void SetProxy(ProxySettings proxySettings);
    }
}
