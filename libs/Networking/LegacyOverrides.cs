using System;
using System.Configuration;

namespace Networking
{
    /// <summary>
    /// The base URLs of the maker's services. Each one is read from the setting of its own name
    /// (an environment variable or appSettings key, e.g. OmtBaseUrl); else, when the setting
    /// ServicesBaseUrl (environment variable DORLEREN_SERVICES_URL) names one host, every service
    /// lives under it at its own path (e.g. http://127.0.0.1:8780/omt/); else the built-in
    /// address is used.
    /// </summary>
    public static class LegacyOverrides
    {
        public const string ServicesBaseUrlSetting = "ServicesBaseUrl";
        public const string ServicesBaseUrlVariable = "DORLEREN_SERVICES_URL";

        public static DorlerenEnvironment DorlerenEnvironment =>
            Enum.TryParse(Get(nameof(DorlerenEnvironment)), true, out DorlerenEnvironment environment) ? environment : DorlerenEnvironment.PROD;

        public static string OmtBaseUrl => GetUrl(nameof(OmtBaseUrl), "omt", "https://omt.service.example/");
        public static string SyncBaseUrl => GetUrl(nameof(SyncBaseUrl), "sync", "https://connectapi.service.example/");
        public static string ConnectBaseUrl => GetUrl(nameof(ConnectBaseUrl), "connect", "https://connect.service.example/");
        public static string ConnectIqStoreBaseUrl => GetUrl(nameof(ConnectIqStoreBaseUrl), "apps", "https://apps.service.example/");
        public static string ItServicesBaseUrl => GetUrl(nameof(ItServicesBaseUrl), "it", "https://services.service.example/");
        public static string WhiteLabelCheckoutBaseUrl => GetUrl(nameof(WhiteLabelCheckoutBaseUrl), "buy", "https://buy.service.example/");
        public static string MyDorlerenBaseUrl => GetUrl(nameof(MyDorlerenBaseUrl), "my", "https://my.service.example/");
        public static string DorlerenBaseUrl => GetUrl(nameof(DorlerenBaseUrl), "www", "https://www.service.example/");
        public static string SsoBaseUrl => GetUrl(nameof(SsoBaseUrl), "sso", "https://sso.service.example/");
        public static string GeolocationBaseUrl => GetUrl(nameof(GeolocationBaseUrl), "geolocation", "https://geolocation.service.example/");
        public static string GcsBaseUrl => GetUrl(nameof(GcsBaseUrl), "gcs", "https://gcs.service.example/");

        private static string GetUrl(string name, string path, string builtIn)
        {
            var value = Get(name);
            if (!string.IsNullOrWhiteSpace(value))
            {
                return value;
            }

            var root = Environment.GetEnvironmentVariable(ServicesBaseUrlVariable) ?? Get(ServicesBaseUrlSetting);
            return string.IsNullOrWhiteSpace(root) ? builtIn : root.TrimEnd('/') + "/" + path + "/";
        }

        private static string Get(string name) =>
            Environment.GetEnvironmentVariable(name) ?? ConfigurationManager.AppSettings[name];
    }
}
