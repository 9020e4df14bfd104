/*
 * Resolves service URLs and settings by looking up the calling property's name in three layers: a
 * local XML overrides file, a datacenter dictionary, and properties of Networking.LegacyOverrides.
 * The XML file is read again on every lookup. The datacenter dictionary comes from a service
 * registry for the country found by geolocation, and is cached on disk as base64-encoded JSON.
 * Each property calls GetOverride, which refreshes both sources and returns the first match, or
 * null so the property falls back to its default. The static constructor starts the first
 * datacenter load and exposes it as LoadingTask; later refreshes run only after the cached
 * expiration has passed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using Dorleren.Omt.Util.Xml.Linq;
using Microsoft.Win32;
using NLog;
using NLog.Fluent;
using Newtonsoft.Json;

namespace Dorleren.Omt.Service.Shared
{
    public static class Overrides
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private static readonly string OverridePath;
        private static readonly string DatacenterConfigPath;
        /// <summary>
        /// Tried in order; the first server that returns a non-blank country code wins.
        /// </summary>
        private static readonly string[] GeolocationServers = {
            "https://geolocation.service.example/",
            "https://geolocation.service-cn.example/",
        };
        /// <summary>
        /// Tried in order; the first server whose reply holds at least one override wins, and the
        /// rest are skipped.
        /// </summary>
        private static readonly string[] ServiceregistryServers = {
            "https://serviceregistry.service.example/",
            "https://serviceregistry.service-cn.example/",
        };

        /// <summary>
        /// The paths and dictionaries must be assigned before the load starts, because
        /// UpdateDatacenterOverridesAsync reads DatacenterConfigPath and falls back to
        /// s_datacenterOverridesDict.
        /// </summary>
        static Overrides()
        {
            var specialFolderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
            OverridePath = Path.Combine(specialFolderPath, "Dorleren", "core_overrides.xml");
            DatacenterConfigPath = Path.Combine(specialFolderPath, "Dorleren", "datacenter.cfg");
            s_datacenterOverridesDict = new Dictionary<string, string>();
            XmlOverrides = new Dictionary<string, string>();
            LoadingTask = UpdateDatacenterOverridesAsync();
        }

        /// <summary>
        /// Shape of the service registry reply; only the first property source is used.
        /// </summary>
        private class ServiceRegistry
        {
            public Propertysource[] Propertysources { get; set; }
        }

        /// <summary>
        /// Maps the JSON "source" object to the flat key-to-URL dictionary that GetOverride
        /// searches.
        /// </summary>
        private class Propertysource
        {
            [JsonProperty("source")]
            public Dictionary<string, string> DatacenterOverrides { get; set; }
        }

        /// <summary>
        /// Shape of the record persisted in the datacenter config file, so a restart can reuse the
        /// overrides until ExpirationTime.
        /// </summary>
        private class DatacenterOverrides
        {
            public string CountryCode { get; set; }
            public DateTime ExpirationTime { get; set; }
            public Dictionary<string, string> Overrides { get; set; }
        }

        private class GeolocationCountry
        {
            [JsonProperty("country")]
            public string CountryCode { get; set; }
        }

        private static string StaticCdnBaseUrl => GetOverride() ?? "https://static.cdn-service.example/";

        /// <summary>
        /// Base number of days a fetched dictionary stays cached; RetrieveDatacenterOverrides adds
        /// 1 to 7 random days to it.
        /// </summary>
        private static int ExpireCacheDelay =>
            int.TryParse(GetOverride(), out var value)
                ? value
                : 7;

        public static Task LoadingTask { get; }

        /// <summary>
        /// A null expiration compares as not-yet-reached, so the first call always goes past this
        /// check and loads from disk or the network.
        /// </summary>
        public static async Task UpdateDatacenterOverridesAsync(bool force = false)
        {
            if (!force && DateTime.Now < s_datacenterOverridesExpiration)
            {
                return;
            }

            DatacenterOverrides storedOverridesInfo = null;
            try
            {
                var fi = new FileInfo(DatacenterConfigPath);
                if (fi.Exists)
                {
                    // The file holds base64 text of UTF-8 JSON, the same format written by
                    // RetrieveDatacenterOverrides and by the retry branch below.
                    var base64EncodedBytes = Convert.FromBase64String(File.ReadAllText(DatacenterConfigPath));
                    var json = Encoding.UTF8.GetString(base64EncodedBytes);
                    storedOverridesInfo = JsonConvert.DeserializeObject<DatacenterOverrides>(json);
                    s_datacenterOverridesExpiration = storedOverridesInfo.ExpirationTime;
                    s_datacenterOverridesDict = storedOverridesInfo.Overrides;
                    s_datacenterCountryCode = storedOverridesInfo.CountryCode;
                }

                // A file whose expiration is still ahead satisfies the request without a network
                // call, unless force is set.
                if (!force && DateTime.Now < s_datacenterOverridesExpiration)
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Logger.Warn(ex, "Failed to load datacenter overrides.");
            }

            try
            {
                Logger.Info("Modifying datacenter overrides.");
                // Passing the stored country code skips geolocation when the file already recorded
                // one.
                storedOverridesInfo = await RetrieveDatacenterOverrides(storedOverridesInfo?.CountryCode);

                // The expiration is still in the past only when no registry server supplied
                // overrides. A null expiration becomes DateTime.MinValue here, so it also counts
                // as failed.
                if (DateTime.Now > s_datacenterOverridesExpiration.GetValueOrDefault())
                {
                    // Schedules the next attempt one hour out and persists the dictionary already
                    // held, so the retry delay survives a restart.
                    s_datacenterOverridesExpiration = DateTime.Now.AddHours(1);
                    storedOverridesInfo.ExpirationTime = s_datacenterOverridesExpiration.Value;
                    storedOverridesInfo.Overrides = s_datacenterOverridesDict;

                    Logger.Warn($"Failed to modify datacenter overrides. Will try again after {s_datacenterOverridesExpiration}.");
                    var json = JsonConvert.SerializeObject(storedOverridesInfo);
                    var plainTextBytes = Encoding.UTF8.GetBytes(json);
                    File.WriteAllText(DatacenterConfigPath, Convert.ToBase64String(plainTextBytes));
                }
            }
            catch (Exception ex)
            {
                Logger.Warn(ex, "Failed to modify datacenter overrides.");
            }
        }

        /// <summary>
        /// A blank code is ignored, keeping the previous country. Otherwise the new code is stored
        /// first, so DataCenterCountryCode reflects it even when every registry server fails.
        /// </summary>
        public static async Task UpdateDataCenterCountryCodeAsync(string countryCode)
        {
            if (string.IsNullOrWhiteSpace(countryCode))
            {
                return;
            }

            s_datacenterCountryCode = countryCode;
            await RetrieveDatacenterOverrides(countryCode);
        }

        /// <summary>
        /// Passes "Environment" explicitly because the caller's name would be DorlerenEnvironment.
        /// An unknown or missing value yields Production.
        /// </summary>
        public static DorlerenEnvironment DorlerenEnvironment => Enum.TryParse(GetOverride("Environment"), out DorlerenEnvironment dorlerenEnvironment) ? dorlerenEnvironment : DorlerenEnvironment.Production;
        public static string OmtBaseUrl => GetOverride() ?? "https://omt.service.example/";
        public static string SyncBaseUrl => GetOverride() ?? "https://connectapi.service.example/";
        public static string ConnectBaseUrl => GetOverride() ?? "https://connect.service.example/";
        public static string ConnectUploadUrl => GetOverride() ?? string.Empty;
        public static string ConnectIqStoreBaseUrl => GetOverride() ?? "https://apps.service.example/";
        public static string ITServicesBaseUrl => GetOverride() ?? "https://services.service.example/";
        public static string WhiteLabelCheckoutBaseUrl => GetOverride() ?? "https://buy.service.example/";
        public static string MyDorlerenBaseUrl => GetOverride() ?? "https://my.service.example";

        public static string GeolocationBaseUrl => GetOverride() ?? "https://geolocation.service.example/";

        public static string DorlerenBaseUrl => GetOverride() ?? "https://www.service.example/";

        public static string GcsBaseUrl => GetOverride() ?? "https://api.gcs.service.example/";

        /// <summary>
        /// Appends "sso/" unless the value already ends with it, so a configured "…/" becomes
        /// "…/sso/".
        /// </summary>
        public static string SsoBaseUrl
        {
            get
            {
                var url = GetOverride() ?? "https://sso.service.example/";
                return url.EndsWith("sso/") ? url : url + "sso/";
            }
        }

        public static bool AllowPartialMapResults
        {
            get
            {
                // A missing or unparsable value leaves the out variable false. bool.TryParse
                // accepts "true" and "false" in any letter case.
                bool.TryParse(GetOverride(), out var allowPartialMapResults);
                return allowPartialMapResults;
            }
        }

        /// <summary>
        /// A parsable override takes priority over the registry. Otherwise only the string "1" in
        /// the registry value turns this on; a missing key or value yields false.
        /// </summary>
        public static bool ForceInterrogator
        {
            get
            {
                if (bool.TryParse(GetOverride(), out var forceInterrogator))
                {
                    return forceInterrogator;
                }

                try
                {
                    // Any exception from opening or reading the key is caught below and yields
                    // false. That includes a value that is not a string, which fails the cast.
                    var regKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Dorleren\Fleet");

                    string regValue = (string)(regKey?.GetValue("ForceChooseSmallerRegion", string.Empty) ?? string.Empty);

                    return regValue == "1";
                }
                catch (Exception exception)
                {
                    Logger.Warn(exception, "Error checking Fleet registry key");

                    return false;
                }
            }
        }

        public static bool SuppressAppUpdate
        {
            get
            {
                bool.TryParse(GetOverride(), out var suppressAppUpdate);
                return suppressAppUpdate;
            }
        }

        public static string UICulture => GetOverride() ?? string.Empty;

        public static string Culture => GetOverride() ?? string.Empty;

        public static bool EnableAntLogging
        {
            get
            {
                bool.TryParse(GetOverride(), out var enableAntLogging);
                return enableAntLogging;
            }
        }

        /// <summary>
        /// An override for this exact property replaces the whole URL; otherwise the CDN base,
        /// itself overridable, gets the fixed path appended.
        /// </summary>
        public static string SsoCssUrl => GetOverride() ?? (StaticCdnBaseUrl + "express/gauth-windows-1.0.min.css");

        public static string WlcCssUrl => GetOverride() ?? (StaticCdnBaseUrl + "express/wlc-express-win.css");

        /// <summary>
        /// Empty until a country code has been loaded from the file, found by geolocation, or set
        /// through UpdateDataCenterCountryCodeAsync.
        /// </summary>
        public static string DataCenterCountryCode => s_datacenterCountryCode ?? string.Empty;

        /// <summary>
        /// Removes the datacenter config file; failures such as a locked file are swallowed.
        /// </summary>
        public static void DeleteOldDatacenterConfigFile()
        {
            try
            {
                File.Delete(DatacenterConfigPath);
            }
            catch
            {
            }
        }

        /// <summary>
        /// propertyName is filled by the compiler with the calling member's name, for example
        /// OmtBaseUrl. This is why the override keys match property names.
        /// </summary>
        private static string GetOverride([CallerMemberName] string propertyName = null)
        {
            UpdateXmlOverrides();
            // The task is not awaited: the lookup below uses whatever dictionary is in place at
            // this moment, and a refresh that finishes later affects only later lookups.
            UpdateDatacenterOverridesAsync();

            // XML entries take priority over datacenter entries for the same key.
            if (XmlOverrides.ContainsKey(propertyName))
            {
                return XmlOverrides[propertyName];
            }

            if (s_datacenterOverridesDict?.ContainsKey(propertyName) ?? false)
            {
                return s_datacenterOverridesDict[propertyName];
            }

            // Else the URL that the networking library reads from its settings (DORLEREN_SERVICES_URL / ServicesBaseUrl).
            return typeof(Networking.LegacyOverrides).GetProperty(propertyName, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase)?.GetValue(null) as string;
        }

        public static string ZalnodorReceiptUrl => GetZalnodorReceiptUrlOverride();

        /// <summary>
        /// Picks a receipt endpoint from substrings of OmtBaseUrl. The checks are case-sensitive
        /// and "test" is checked first, so a URL containing both "test" and "stage" gets the first
        /// endpoint.
        /// </summary>
        private static string GetZalnodorReceiptUrlOverride()
        {
            if (OmtBaseUrl.Contains("test"))
            {
                return "https://autoem-qa.service.example/";
            }

            if (OmtBaseUrl.Contains("stage"))
            {
                return "https://autoem-stg.service.example/";
            }

            return "https://partner-receipts.service.example/";
        }

        public static string StaticBaseUrl => GetOverride() ?? "https://static.service.example/";

        /// <summary>
        /// Returns a record with the country code used; Overrides and ExpirationTime stay unset
        /// when every server fails or returns nothing.
        /// </summary>
        private static async Task<DatacenterOverrides> RetrieveDatacenterOverrides(string countryCode = null)
        {
            Logger.Info("Retrieving datacenter overrides.");

            var overridesInfo = new DatacenterOverrides
            {
                CountryCode = countryCode
            };

            if (string.IsNullOrWhiteSpace(overridesInfo.CountryCode))
            {
                overridesInfo.CountryCode = await GetDatacenterCountryCode();
                // Stores the geolocated code, or null when geolocation fails, in which case no
                // registry request is made.
                s_datacenterCountryCode = overridesInfo.CountryCode;
            }

            if (!string.IsNullOrWhiteSpace(overridesInfo.CountryCode))
            {
                foreach (var server in ServiceregistryServers)
                {
                    try
                    {
                        // Because the server URLs end in "/", the relative path is appended; for
                        // example, country "US" gives baseUrlLocator/default,US under that server.
                        var uri = new Uri(new Uri(server), "baseUrlLocator/default," + overridesInfo.CountryCode);
                        var request = new HttpRequestMessage(HttpMethod.Get, uri);
                        var client = new HttpClient();

                        var response = await client.SendAsync(request);
                        var json = await response.Content.ReadAsStringAsync();
                        var serviceRegistryInfo = JsonConvert.DeserializeObject<ServiceRegistry>(json);
                        // Only a non-empty reply replaces the shared dictionary, so an empty or
                        // failed one keeps the overrides already loaded.
                        var fetchedOverrides = serviceRegistryInfo?.Propertysources?.FirstOrDefault()?.DatacenterOverrides;

                        if (fetchedOverrides?.Count > 0)
                        {
                            s_datacenterOverridesDict = fetchedOverrides;
                            // With the default delay of 7, the expiration falls 8 to 14 days from
                            // now, since Random.Next(1, 8) returns 1 through 7. This spreads out
                            // refetches.
                            s_datacenterOverridesExpiration = DateTime.Now.AddDays(ExpireCacheDelay + new Random().Next(1, 8));
                            overridesInfo.ExpirationTime = s_datacenterOverridesExpiration.Value;
                            overridesInfo.Overrides = s_datacenterOverridesDict;
                            var json2 = JsonConvert.SerializeObject(overridesInfo);
                            var plainTextBytes = Encoding.UTF8.GetBytes(json2);
                            File.WriteAllText(DatacenterConfigPath, Convert.ToBase64String(plainTextBytes));
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure, including an HTTP error body that does not deserialize,
                        // moves on to the next server.
                        Logger.Warn(ex, $"Failed retrieve a service registry from {server}.");
                    }
                }
            }

            return overridesInfo;
        }

        private static async Task<string> GetDatacenterCountryCode()
        {
            foreach (var server in GeolocationServers)
            {
                try
                {
                    var uri = new Uri(new Uri(server), "geolocation/whereami/akamai");
                    var request = new HttpRequestMessage(HttpMethod.Get, uri);
                    var client = new HttpClient();
                    var response = await client.SendAsync(request);
                    var json = await response.Content.ReadAsStringAsync();
                    var geoLocationInfo = JsonConvert.DeserializeObject<GeolocationCountry>(json);
                    if (!string.IsNullOrWhiteSpace(geoLocationInfo?.CountryCode))
                    {
                        return geoLocationInfo.CountryCode;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Warn(ex, $"Failed to retrieve a geolocation from {server}.");
                }
            }

            // Null means every geolocation server failed or returned a blank country.
            return null;
        }

        /// <summary>
        /// A missing file clears the entries. A file without an overrides element returns early and
        /// keeps the previous entries.
        /// </summary>
        private static void UpdateXmlOverrides()
        {
            try
            {
                if (File.Exists(OverridePath))
                {
                    var overridesElement = XElement.Load(OverridePath).ElementAnyNS("overrides");

                    if (overridesElement == null)
                    {
                        Logger.Info("Overrides file exists, but doesn't contain any overrides.");
                        return;
                    }

                    // Builds the new set first so that a load or parse exception leaves the
                    // current entries untouched. For a repeated key, the last entry wins.
                    var newOverrides = new Dictionary<string, string>();
                    foreach (var overrideElement in overridesElement.ElementsAnyNS("override"))
                    {
                        var keyElement = overrideElement.ElementAnyNS("key");
                        var valueElement = overrideElement.ElementAnyNS("value");
                        var key = keyElement?.Value;
                        var value = valueElement?.Value;
                        if (string.IsNullOrWhiteSpace(key) || string.IsNullOrWhiteSpace(value))
                        {
                            Logger.Info("Incomplete override found: key={0} value={1}", keyElement, valueElement);
                            continue;
                        }

                        newOverrides[key] = value;
                    }

                    // Cleared and refilled in place because the field is readonly.
                    XmlOverrides.Clear();
                    foreach (var overrideItem in newOverrides)
                    {
                        XmlOverrides[overrideItem.Key] = overrideItem.Value;
                    }

                    return;
                }

                XmlOverrides.Clear();
            }
            catch (Exception ex)
            {
                Logger.Warn("Failed to load overrides file {0}", ex.Message);
            }
        }

        /// <summary>
        /// Filled only by UpdateXmlOverrides.
        /// </summary>
        private static readonly Dictionary<string, string> XmlOverrides;

        private static Dictionary<string, string> s_datacenterOverridesDict;
        /// <summary>
        /// Null until a file or fetch sets it. UpdateDatacenterOverridesAsync compares it against
        /// DateTime.Now to decide whether to refresh.
        /// </summary>
        private static DateTime? s_datacenterOverridesExpiration;
        private static string s_datacenterCountryCode;
    }
}
