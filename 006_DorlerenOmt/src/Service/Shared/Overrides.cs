using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using Dorleren.Omt.Util.Xml.Linq;
using Newtonsoft.Json;
using Microsoft.Win32;
using NLog;
using System.Linq;

namespace Dorleren.Omt.Service.Shared
{
	/// <summary>
	/// Overrides for the URLs used throughout the product set.
	///
	/// These values are filled in with default values but are able to be overridden
	/// by Dorleren engineers by adding overrides to the file $env:ProgramData/Dorleren/core_overrides.xml
	/// </summary>
	public static class Overrides
    {
        #region Private Fields
        private static readonly Logger Logger;
		private static readonly string OverridePath;
        private static readonly string DatacenterConfigPath;
        private static readonly Dictionary<string, string> XmlOverrides;
		private static readonly string[] GeolocationServers = { "https://geolocation.dorleren.com/", "https://geolocation.dorleren.cn/" };
		private static readonly string[] ServiceregistryServers = { "https://serviceregistry.dorleren.com/", "https://serviceregistry.dorleren.cn/" };

		/// <summary>
		/// Falls back to 7 days when the override is missing or not an integer; a value of 0 or a
		/// negative number is taken as given.
		/// </summary>
		private static int ExpireCacheDelay => int.TryParse(GetOverride(), out int value) == false ? 7 : value;
		private static string StaticCdnBaseUrl => GetOverride() ?? "https://static.garmincdn.com/";
        private static Dictionary<string, string> s_datacenterOverridesDict;
        private static DateTime? s_datacenterOverridesExpiration;
        private static string s_datacenterCountryCode;
        #endregion

        /// <summary>
        /// Returns when the datacenter overrides have finished being loaded. Prefer to
        /// use this to constructing your own Task because it won't cause deadlocks when
        /// the current thread uses this task and there are not available threads in the
        /// ThreadPool.
        /// </summary>
        public static Task LoadingTask { get; }

		#region Public Properties - DataCenter Based Overrides
		// DataCenter Based Overrides

		/// <summary>
		/// Base URL to OMT.
		/// </summary>
		public static string OmtBaseUrl => GetOverride() ?? "https://omt.dorleren.com/";

		/// <summary>
		/// Base URL to Sync Services.
		/// </summary>
		public static string SyncBaseUrl => GetOverride() ?? "https://connectapi.dorleren.com/";

		/// <summary>
		/// Base URL to Dorleren Connect.
		/// </summary>
		public static string ConnectBaseUrl => GetOverride() ?? "https://connect.dorleren.com/";

		/// <summary>
		/// Base URL to Dorleren Connect file upload.
		/// </summary>
		public static string ConnectUploadUrl => GetOverride() ?? string.Empty;

		/// <summary>
		/// Base URL to the Connect IQ store.
		/// </summary>
		public static string ConnectIqStoreBaseUrl => GetOverride() ?? "https://apps.dorleren.com/";

		/// <summary>
		/// Base URL to IT Services.
		/// </summary>
		public static string ITServicesBaseUrl => GetOverride() ?? "https://services.dorleren.com/";

		/// <summary>
		/// Base URL to WLC.
		/// </summary>
		public static string WhiteLabelCheckoutBaseUrl => GetOverride() ?? "https://buy.dorleren.com/";

		/// <summary>
		/// Base URL to MyDorleren.
		/// </summary>
		public static string MyDorlerenBaseUrl => GetOverride() ?? "https://my.dorleren.com";

		/// <summary>
		/// Base URL to the geolocation service.
		/// </summary>
		public static string GeolocationBaseUrl => GetOverride() ?? "https://geolocation.dorleren.com/";

		/// <summary>
		/// Django based Dorleren.com site base URL.
		/// </summary>
		public static string DorlerenBaseUrl => GetOverride() ?? "https://www.dorleren.com/";

		/// <summary>
		/// SSO Base URL
		/// </summary>
		public static string SsoBaseUrl
		{
			get
			{
				var value = GetOverride() ?? "https://sso.dorleren.com/";
				// Only an exact "sso/" suffix is detected, so a value with no trailing slash such
				// as ".../sso" gets "sso/" appended to it.
				return value.EndsWith("sso/") ? value : $"{value}sso/";
			}
		}
		#endregion

		#region Other Properties
		/// <summary>
		/// Should Fleet Express allow for partial results for MapManager. This
		/// works around a shortage of space to host applications for devices
		/// with large amounts for global maps.
		/// </summary>
		public static bool AllowPartialMapResults => bool.TryParse(GetOverride(), out bool val) && val;

		/// <summary>
		/// If the user forces us to use the smaller world map set instead of the detailed map
		/// sets, this returns true, regardless of any other settings in the Dorleren registry.
		///
		/// If we locally force a version via overrides, it will also return true.
		/// </summary>
		public static bool ForceInterrogator
		{
			get
			{
				// An override that parses as a boolean wins outright, including an explicit false,
				// and the registry is then never read.
				if (bool.TryParse(GetOverride(), out bool value))
				{
					return value;
				}

				// If we haven't found an override to force interrogator to be true, then check
				// the reg for the setting used for creating a desktop shortcut to the interrogator.
				try
				{
					var fleetKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Dorleren\Fleet");
					// A missing key or a missing value both compare as an empty string, so only
					// the string "1" yields true. A value stored as a non-string type throws on
					// the cast and lands in the catch.
					return (fleetKey != null ? (string)fleetKey.GetValue("ForceChooseSmallerRegion", string.Empty) : string.Empty) == "1";
				}
				catch (Exception e)
				{
					Logger.Warn("Error checking Fleet registry key", e);
				}

				// Reached only after a registry failure; the successful path returns from inside
				// the try.
				return false;
			}
		}

		/// <summary>
		/// There are scenarios where we deploy the Express installer but need it
		/// to not try and update itself via the autoupdate service.
		/// This value turns off the autoupdate functionality.
		/// </summary>
		public static bool SuppressAppUpdate => bool.TryParse(GetOverride(), out bool val) && val;
		#endregion

		#region Localization Properties
		/// <summary>
		/// Overrides the UICulture of the shell. The UICulture controls what resource catalogs
		/// are loaded. The resource catalogs will fallback to
		/// english (en) resources if unloadable.
		///
		/// If this value is empty, then the value will fallback to CurrentCulture.Name. This
		/// differed from the previous implementation because it would always fallback to english
		/// (en) in the case of not loadable languages.
		/// </summary>
		public static string UICulture => GetOverride() ?? string.Empty;

		/// <summary>
		/// Overrides the Culture of the shell. The Culture controls how the strings are formatted
		/// in terms of date, time, currency, etc. The underlying resource catalog use is
		/// dependant on the UICulture value.
		///
		/// If this value is empty, then the value will fallback to CurrentCulture.Name. This
		/// differed from the previous implementation because it would always fallback to english
		/// (en) in the case of not loadable languages.
		/// </summary>
		public static string Culture => GetOverride() ?? string.Empty;
		#endregion

		/// <summary>
		/// Should we enable/disable ant logging (The logging NLogAntLoggingProvider creates)
		/// </summary>
		public static bool EnableAntLogging => bool.TryParse(GetOverride(), out bool val) && val;

		/// <summary>
		/// CSS file for SSO
		/// </summary>
		public static string SsoCssUrl => GetOverride() ?? $"{StaticCdnBaseUrl}express/gauth-windows-1.0.min.css";

		/// <summary>
		/// CSS file for WLC
		/// </summary>
		public static string WlcCssUrl => GetOverride() ?? $"{StaticCdnBaseUrl}express/wlc-express-win.css";

        /// <summary>
        /// Gets the DataCenter country code based on the DataCenter that the tray agent is hitting.
        /// </summary>
        public static string DataCenterCountryCode => s_datacenterCountryCode ?? string.Empty;

        /// <summary>
        /// Gets the Zalnodor receipt URL to use for OTA.
        /// </summary>
        public static string ZalnodorReceiptUrl => GetZalnodorReceiptUrlOverride();

        /// <summary>
        /// The field order matters here. OverridePath and both dictionaries must be set before
        /// LoadingTask starts, because the update reads DatacenterConfigPath and, through
        /// ExpireCacheDelay, calls GetOverride, which touches XmlOverrides.
        /// </summary>
        static Overrides()
        {
            Logger = LogManager.GetCurrentClassLogger();
            var commonAppPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            OverridePath = Path.Combine(commonAppPath, "Dorleren", "core_overrides.xml");
            DatacenterConfigPath = Path.Combine(commonAppPath, "Dorleren", "datacenter.cfg");
            s_datacenterOverridesDict = new Dictionary<string, string>();
            XmlOverrides = new Dictionary<string, string>();
            LoadingTask = UpdateDatacenterOverridesAsync();
        }

        /// <summary>
        /// Cache order is the in-memory expiry first, then the base64 JSON file, then the remote
        /// service registry. A non-forced call does nothing while the cached expiry is still in the
        /// future.
        /// </summary>
        public static async Task UpdateDatacenterOverridesAsync(bool force = false)
        {
            // Runs on every GetOverride call, so this check is what keeps property reads from
            // hitting the file or the network until the cache expires.
            if (!force && DateTime.Now < (s_datacenterOverridesExpiration ?? DateTime.MinValue))
            {
                return;
            }

            DatacenterOverrides overridesDto = null;
            try
            {
                var fileInfo = new FileInfo(DatacenterConfigPath);
                if (fileInfo.Exists)
                {
                    var overrides = File.ReadAllText(DatacenterConfigPath);
                    // The file holds base64 of UTF-8 JSON; malformed content throws here and is
                    // only logged, and the code then falls through to the remote fetch.
                    var decoded = Convert.FromBase64String(overrides);
                    var str = Encoding.UTF8.GetString(decoded);
                    overridesDto = JsonConvert.DeserializeObject<DatacenterOverrides>(str);
                    s_datacenterOverridesExpiration = overridesDto.ExpirationTime;
                    s_datacenterOverridesDict = overridesDto.Overrides;
                    s_datacenterCountryCode = overridesDto.CountryCode;
                }

                // The file's expiry has just been applied, so a still-valid file skips the network
                // without a force.
                if (!force && DateTime.Now < (s_datacenterOverridesExpiration ?? DateTime.MinValue))
                {
                    return;
                }
            }
            catch (Exception e)
            {
                Logger.Warn("Failed to load datacenter overrides.", e);
            }

            try
            {
                Logger.Info("Modifying datacenter overrides.");
                // Reuses the cached country code so the geolocation lookup is skipped when the
                // file already had one.
                overridesDto = await RetrieveDatacenterOverrides(overridesDto?.CountryCode);
                // A successful fetch has already pushed the expiry days ahead. Reaching this block
                // means the fetch failed, so retries are throttled to once an hour and the
                // previous dictionary is persisted with that short expiry.
                if (DateTime.Now > (s_datacenterOverridesExpiration ?? DateTime.MinValue))
                {
                    s_datacenterOverridesExpiration = DateTime.Now.AddHours(1);
                    // Throws NullReferenceException only if overridesDto is null; the outer catch
                    // logs it.
                    overridesDto.ExpirationTime = (DateTime)s_datacenterOverridesExpiration;
                    overridesDto.Overrides = s_datacenterOverridesDict;

										Logger.Warn($"Failed to modify datacenter overrides. Will try again after {s_datacenterOverridesExpiration}.");
                    var str = JsonConvert.SerializeObject(overridesDto);
                    var bytes = Encoding.UTF8.GetBytes(str);
                    File.WriteAllText(DatacenterConfigPath, Convert.ToBase64String(bytes));
                }
            }
            catch (Exception e)
            {
                Logger.Warn("Failed to modify datacenter overrides.", e);
            }
        }

        /// <summary>
        /// Blank codes are ignored so that an existing country code is never cleared.
        /// </summary>
        public static async Task UpdateDataCenterCountryCodeAsync(string countryCode)
        {
            if (string.IsNullOrWhiteSpace(countryCode))
            {
                return;
            }

            s_datacenterCountryCode = countryCode;
            // The returned DTO is discarded; the fetch updates the static dictionary and the cache
            // file as side effects.
            await RetrieveDatacenterOverrides(countryCode);
        }

		/// <summary>
		/// Returns the override based on the callee property name.
		/// </summary>
		/// <param name="propertyName">Automatically detected property name of the calling property.</param>
		/// <returns>String override value, or null</returns>
		static string GetOverride([CallerMemberName] string propertyName = null)
        {
            // Both sources are refreshed before every lookup, so the XML file is re-read on each
            // property access.
            UpdateXmlOverrides();
            // Deliberately not awaited, so a lookup uses whatever dictionary is loaded at that
            // moment and never blocks.
            UpdateDatacenterOverridesAsync();

			// Local XML overrides take precedence over datacenter values for the same key; keys
			// are the calling property names.
			if (XmlOverrides.ContainsKey(propertyName))
			{
				return XmlOverrides[propertyName];
			}

            // The dictionary can be null when the cache file held no overrides.
            if (s_datacenterOverridesDict?.ContainsKey(propertyName) == true)
            {
                return s_datacenterOverridesDict[propertyName];
            }

			return null;
		}

        private static string GetZalnodorReceiptUrlOverride()
        {
            // Test and stage environments are inferred from substrings of the OMT base URL, and
            // the test check runs first.
            if (OmtBaseUrl.Contains("test"))
            {
                return "https://autoem-qa.dorleren.com/";
            }
            if (OmtBaseUrl.Contains("stage"))
            {
                return "https://autoem-stg.dorleren.com/";
            }
            return "https://zalnodor.dorleren.com/";
        }

        private class ServiceRegistry
        {
            public Propertysource[] Propertysources { get; set; }
        }

        private class Propertysource
        {
            [JsonProperty("source")]
            public Dictionary<string, string> DatacenterOverrides { get; set; }
        }

        private class DatacenterOverrides
        {
            public DateTime ExpirationTime { get; set; }
            public Dictionary<string, string> Overrides { get; set; }
            public string CountryCode { get; set; }
        }

        private class GeolocationCountry
        {
            [JsonProperty("country")]
            public string CountryCode { get; set; }
        }

        /// <summary>
        /// Tries each registry server in order, stopping at the first one that returns a non-empty
        /// dictionary. It returns a DTO with no Overrides when every server fails or when no
        /// country code is known.
        /// </summary>
        private static async Task<DatacenterOverrides> RetrieveDatacenterOverrides(string countryCode = null)
        {
            Logger.Info("Retrieving datacenter overrides.");
            var datacenterOverrides = new DatacenterOverrides
            {
                CountryCode = countryCode,
            };

            if (string.IsNullOrWhiteSpace(datacenterOverrides.CountryCode))
            {
                var remoteCountryCode = await GetDatacenterCountryCode();
                datacenterOverrides.CountryCode = remoteCountryCode;
                s_datacenterCountryCode = datacenterOverrides.CountryCode;
            }

            if (!string.IsNullOrWhiteSpace(datacenterOverrides.CountryCode))
            {
                foreach (var url in ServiceregistryServers)
                {
                    try
                    {
                        var overridesUri = new Uri(new Uri(url), $"baseUrlLocator/default,{datacenterOverrides.CountryCode}");
                        var request = new HttpRequestMessage(HttpMethod.Get, overridesUri);
                        var response = await new HttpClient().SendAsync(request);
                        var jsonResponse = await response.Content.ReadAsStringAsync();
                        var serviceRegistry = JsonConvert.DeserializeObject<ServiceRegistry>(jsonResponse);
                        // The shared dictionary is replaced only by a non-empty response, so an
                        // empty or failed reply keeps the overrides already loaded.
                        var fetchedOverrides = serviceRegistry?.Propertysources?.FirstOrDefault()?.DatacenterOverrides;

                        if (fetchedOverrides?.Count > 0)
                        {
                            s_datacenterOverridesDict = fetchedOverrides;
                            // The expiry is jittered to ExpireCacheDelay plus 1 to 7 days; with
                            // the default of 7 that gives 8 to 14 days. Random's upper bound is
                            // exclusive, so 8 is never drawn.
                            s_datacenterOverridesExpiration = DateTime.Now.AddDays(ExpireCacheDelay + new Random().Next(1, 8));

                            datacenterOverrides.ExpirationTime = (DateTime)s_datacenterOverridesExpiration;
                            datacenterOverrides.Overrides = s_datacenterOverridesDict;

                            var str = JsonConvert.SerializeObject(datacenterOverrides);
                            var bytes = Encoding.UTF8.GetBytes(str);
															System.IO.File.WriteAllText(DatacenterConfigPath, Convert.ToBase64String(bytes));
                            break;
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.Warn($"Failed retrieve a service registry from {url}.", e);
                    }
                }
            }

            return datacenterOverrides;
        }

        private static async Task<string> GetDatacenterCountryCode()
        {
            // Servers are tried in order; a blank country or an exception moves on to the next
            // one, and null is returned when none answer.
            foreach (var url in GeolocationServers)
            {
                try
                {
                    var overridesUri = new Uri(new Uri(url), "geolocation/whereami/akamai");
                    var request = new HttpRequestMessage(HttpMethod.Get, overridesUri);
                    var response = await new HttpClient().SendAsync(request);
                    var jsonResponse = await response.Content.ReadAsStringAsync();
                    var geolocation = JsonConvert.DeserializeObject<GeolocationCountry>(jsonResponse);
                    if (!string.IsNullOrWhiteSpace(geolocation?.CountryCode))
                    {
                        return geolocation.CountryCode;
                    }
                }
                catch (Exception e)
                {
                    Logger.Warn($"Failed to retrieve a geolocation from {url}.", e);
                }
            }

            return null;
        }

        /// <summary>
        /// A missing file clears all XML overrides. A parse error keeps the previous set, because
        /// the clear happens only after a complete parse.
        /// </summary>
        static void UpdateXmlOverrides()
        {
            try
            {
            if (File.Exists(OverridePath))
                {
                    XElement document;
                    // DTD processing is ignored and no resolver is set, so external entities in
                    // the file are never fetched.
                    using (var reader = XmlReader.Create(OverridePath, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
                    {
                        document = XElement.Load(reader);
                    }
                    var overrides = document.ElementAnyNS("overrides");
                    if (overrides == null)
                    {
                        Logger.Info("Overrides file exists, but doesn't contain any overrides.");
                        // This return skips the clear, so overrides loaded earlier stay in effect
                        // when the root has no overrides element.
                        return;
                    }

                    var parsedOverrides = new Dictionary<string, string>();

                    foreach (var element in overrides.ElementsAnyNS("override"))
                    {
                        var xKey = element.ElementAnyNS("key");
                        var xValue = element.ElementAnyNS("value");
                        var key = xKey?.Value;
                        var value = xValue?.Value;
                        // Entries with a blank key or value are skipped. A duplicate key keeps the
                        // last value in the file.
                        if (string.IsNullOrWhiteSpace(key) || string.IsNullOrWhiteSpace(value))
                        {
                            Logger.Info("Incomplete override found: key={0} value={1}", xKey, xValue);
                            continue;
                        }
                        parsedOverrides[key] = value;
                    }

                    // Parsing into a local dictionary first means a failure part-way through never
                    // leaves the shared dictionary half-filled.
                    XmlOverrides.Clear();
                    foreach (var kvp in parsedOverrides)
                    {
                        XmlOverrides[kvp.Key] = kvp.Value;
                    }
                }
                else
                {
                    XmlOverrides.Clear();
                }
            }
            catch (Exception ex)
            {
                Logger.Warn("Failed to load overrides file {0}", ex.Message);
            }
        }
    }
}
