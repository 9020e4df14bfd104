/*
 * Backs the proxy page of the settings screen: the constructor fills the editable fields from the
 * stored application settings, and SaveSettingsAsync turns them back into a ProxySettings through
 * CreateProxyInfo. It then applies the result through the injected proxy helper and saves it in
 * the application settings. The stored URL is split into a server string without its port plus a
 * separate Port value, and CreateProxyInfo joins them again.
 */
using GalaSoft.MvvmLight;

namespace Dorleren.Omt.Express.UI.Settings
{
    using System;
    using System.Threading.Tasks;
    using Dorleren.Omt.Express.Properties;
    using Dorleren.Omt.Service.Configuration;
    using Dorleren.Omt.Service.Settings;
    using Dorleren.Omt.Shared.Net;
    using NLog;

    public class ProxyViewModel : ViewModelBase, ISettingsPage
    {
        private static readonly Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        private readonly IProxyHelper _proxyHelper;

        private ProxyOption _selectedProxyOption;

        public ProxyOption SelectedProxyOption
        {
            get => _selectedProxyOption;
            // MvvmLight's Set raises PropertyChanged only when the value actually changes.
            set => Set(ref _selectedProxyOption, value);
        }

        public string Server { get; set; }

        public int Port { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public string Title => Resources.Proxy;

        public ProxyViewModel(IProxyHelper proxyHelper)
        {
            _proxyHelper = proxyHelper;

            try
            {
                var appSettings = ApplicationSettings.Get();

                if (appSettings.ProxySettings == null)
                {
                    // With nothing stored, every field keeps its default and Port stays 0.
                    return;
                }

                SelectedProxyOption = appSettings.ProxySettings.ProxyOption;
                // The port is left out of this string because Port holds it separately, so the two
                // boxes don't both carry a port.
                Server = appSettings.ProxySettings.Url?.GetComponents(
                    UriComponents.Scheme | UriComponents.UserInfo | UriComponents.Host | UriComponents.Path | UriComponents.Query | UriComponents.Fragment,
                    UriFormat.UriEscaped);
                Port = appSettings.ProxySettings.Url?.Port ?? 0;
                Username = appSettings.ProxySettings.Username;
                Password = appSettings.ProxySettings.Password;
            }
            catch (Exception ex)
            {
                // A failure here is only logged, so any fields already assigned keep their loaded
                // values.
                Logger.Warn(ex, "Failed to load proxy configuration");
            }
        }

        public async Task SaveSettingsAsync()
        {
            var proxyInfo = CreateProxyInfo();

            // A null result means the manual entry could not form a URI, so neither the proxy nor
            // the stored settings change.
            if (proxyInfo != null)
            {
                _proxyHelper.SetProxy(ProxyInfo.CreateProxyInfo(proxyInfo.ProxyOption, proxyInfo.Url?.Host, proxyInfo.Url?.Port ?? 0, proxyInfo.Username, proxyInfo.Password));

                var appSettings = ApplicationSettings.Get();
                appSettings.ProxySettings = proxyInfo;
                appSettings.Save();
            }
        }

        public ProxySettings CreateProxyInfo()
        {
            if (SelectedProxyOption != ProxyOption.Manual)
            {
                // Non-manual options need no address or credentials, so only the option is kept.
                return new ProxySettings { ProxyOption = SelectedProxyOption };
            }

            UriBuilder uriBuilder;

            // Basically if the whole URI is not a valid URL, then we
            // assume the client has broken it out into separate boxes.
            // Try to figure out what's going on and compose something usefull.
            if (!Uri.TryCreate(Server, UriKind.Absolute, out Uri uri))
            {
                Logger.Info("Proxy is not an absolute address. Attempting to build as host.");
                uriBuilder = new UriBuilder { Host = Server };
            }
            else
            {
                uriBuilder = new UriBuilder(uri);
            }

            try
            {
                // A port of -1 makes the URI use its scheme's default port, for example 80 for
                // http.
                uriBuilder.Port = Port > 0 ? Port : -1;
                uri = uriBuilder.Uri;
            }
            catch (Exception)
            {
                Logger.Warn($"Proxy information is invalid ({Server} : {Port}). Not creating proxy info.");
                return null;
            }

            return new ProxySettings
            {
                ProxyOption = SelectedProxyOption,
                Url = uri,
                Username = Username,
                Password = Password
            };
        }
    }
}
