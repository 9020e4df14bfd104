using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Dorleren.Omt.Util.Xml.Linq;

namespace Dorleren.Omt.Util
{
    /// <summary>
    /// Utility for handling overrides of internal URLs to official Dorleren sites
    /// </summary>
    public static class Overrides
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// The path is fixed under the shared application data folder for all users, not under any
        /// one user's profile.
        /// </summary>
        private static readonly string OverridePath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Dorleren", "core_overrides.xml");
        /// <summary>
        /// This only changes inside UpdateOverrides, where it is either replaced whole or cleared.
        /// It starts empty, so the built-in values apply until a file is read.
        /// </summary>
        private static Dictionary<string, string> s_overrides = new Dictionary<string, string>();

        /// <summary>
        /// Get the OMT Base Url
        /// </summary>
        public static string OmtBaseUrl
        {
            get
            {
                Overrides.UpdateOverrides();
                // Every property re-reads the file, so an edit to the override file takes effect
                // on the next read without a restart. Reading several properties therefore reads
                // the file several times.
                return s_overrides.ContainsKey("OmtBaseUrl") ? s_overrides["OmtBaseUrl"] : "https://omt.vendor.example";
            }
        }

        /// <summary>
        /// Get the Sync base url
        /// </summary>
        public static string SyncBaseUrl
        {
            get
            {
                Overrides.UpdateOverrides();
                return s_overrides.ContainsKey("SyncBaseUrl") ? s_overrides["SyncBaseUrl"] : "https://connectapi.vendor.example";
            }
        }

        /// <summary>
        /// Get the Sso base url
        /// </summary>
        public static string SsoBaseUrl
        {
            get
            {
                Overrides.UpdateOverrides();
                return s_overrides.ContainsKey("SsoBaseUrl") ? s_overrides["SsoBaseUrl"] : "https://sso.vendor.example/sso/";
            }
        }

        /// <summary>
        /// Get the Connect base url
        /// </summary>
        public static string ConnectBaseUrl
        {
            get
            {
                Overrides.UpdateOverrides();
                return s_overrides.ContainsKey("ConnectBaseUrl") ? s_overrides["ConnectBaseUrl"] : "https://connect.vendor.example/";
            }
        }

        /// <summary>
        /// Get the Connect upload base url (for Desktop uploads only)
        /// </summary>
        public static string ConnectUploadUrl
        {
            get
            {
                Overrides.UpdateOverrides();
                // There is no built-in upload URL, so callers get an empty string unless the
                // override file sets one.
                return s_overrides.ContainsKey("ConnectUploadUrl") ? s_overrides["ConnectUploadUrl"] : string.Empty;
            }
        }

        /// <summary>
        /// Get the Connect IQ store base url
        /// </summary>
        public static string ConnectIqStoreBaseUrl
        {
            get
            {
                Overrides.UpdateOverrides();
                return s_overrides.ContainsKey("ConnectIqStoreBaseUrl") ? s_overrides["ConnectIqStoreBaseUrl"] : "https://apps.vendor.example/";
            }
        }

        /// <summary>
        /// Get the IT Services base url
        /// </summary>
        public static string ITServicesBaseUrl
        {
            get
            {
                Overrides.UpdateOverrides();
                return s_overrides.ContainsKey("ITServicesBaseUrl") ? s_overrides["ITServicesBaseUrl"] : "https://services.vendor.example/";
            }
        }

        /// <summary>
        /// Get the white label checkout (WLC) base url
        /// </summary>
        public static string WhiteLabelCheckoutBaseUrl
        {
            get
            {
                Overrides.UpdateOverrides();
                return s_overrides.ContainsKey("WhiteLabelCheckoutBaseUrl") ? s_overrides["WhiteLabelCheckoutBaseUrl"] : "https://buy.vendor.example/";
            }
        }

        /// <summary>
        /// Get the MyDorleren base url
        /// </summary>
        public static string MyDorlerenBaseUrl
        {
            get
            {
                Overrides.UpdateOverrides();
                return s_overrides.ContainsKey("MyDorlerenBaseUrl") ? s_overrides["MyDorlerenBaseUrl"] : "https://my.vendor.example";
            }
        }

        /// <summary>
        /// Get the flag to allow partial map results
        /// </summary>
        public static bool AllowPartialMapResults
        {
            get
            {
                Overrides.UpdateOverrides();
                bool result;
                // The flag is true only when the value parses as a boolean and is true. For
                // example "True" or "true" gives true, while "1", "yes" or "banana" gives false.
                // The other flags below follow the same rule.
                return s_overrides.ContainsKey("AllowPartialMapResults") ? bool.TryParse(s_overrides["AllowPartialMapResults"], out result) && result : false;
            }
        }

        /// <summary>
        /// Get the flag to force the interrogator
        /// </summary>
        public static bool ForceInterrogator
        {
            get
            {
                Overrides.UpdateOverrides();
                bool result;
                return s_overrides.ContainsKey("ForceInterrogator") ? bool.TryParse(s_overrides["ForceInterrogator"], out result) && result : false;
            }
        }

        /// <summary>
        /// Get the flag to suppress automatic application update handling
        /// </summary>
        public static bool SuppressAppUpdate
        {
            get
            {
                Overrides.UpdateOverrides();
                bool result;
                return s_overrides.ContainsKey("SuppressAppUpdate") ? bool.TryParse(s_overrides["SuppressAppUpdate"], out result) && result : false;
            }
        }

        /// <summary>
        /// Get the UI Culture override
        /// </summary>
        public static string UICulture
        {
            get
            {
                Overrides.UpdateOverrides();
                // An empty string means no override, which leaves the culture choice to the
                // caller.
                return s_overrides.ContainsKey("UICulture") ? s_overrides["UICulture"] : string.Empty;
            }
        }

        /// <summary>
        /// Get the Culture override
        /// </summary>
        public static string Culture
        {
            get
            {
                Overrides.UpdateOverrides();
                return s_overrides.ContainsKey("Culture") ? s_overrides["Culture"] : string.Empty;
            }
        }

        /// <summary>
        /// Get the flag for enabling ANT logging
        /// </summary>
        public static bool EnableAntLogging
        {
            get
            {
                Overrides.UpdateOverrides();
                bool result;
                return s_overrides.ContainsKey("EnableAntLogging") ? bool.TryParse(s_overrides["EnableAntLogging"], out result) && result : false;
            }
        }

        /// <summary>
        /// Get the Sso Embed CSS URL override
        /// </summary>
        public static string SsoCssUrl
        {
            get
            {
                Overrides.UpdateOverrides();
                return s_overrides.ContainsKey("SsoCssUrl") ? s_overrides["SsoCssUrl"] : "https://static.vendorcdn.example/express/gauth-windows-1.0.min.css";
            }
        }

        /// <summary>
        /// Get the WLC CSS URL override
        /// </summary>
        public static string WlcCssUrl
        {
            get
            {
                Overrides.UpdateOverrides();
                return s_overrides.ContainsKey("WlcCssUrl") ? s_overrides["WlcCssUrl"] : "https://static.vendorcdn.example/express/wlc-express-win.css";
            }
        }

        /// <summary>
        /// Update the overrides from the XML
        /// </summary>
        private static void UpdateOverrides()
        {
            try
            {
                if (File.Exists(OverridePath))
                {
                    // The file's root element must itself be named "overrides" in any namespace,
                    // or it must have an "overrides" child; otherwise the earlier overrides are
                    // kept unchanged.
                    XElement element = XElement.Load(OverridePath).ElementAnyNS("overrides");
                    if (element == null)
                    {
                        Overrides.Logger.Info("Overrides file exists, but doesn't contain any overrides.");
                        return;
                    }

                    // Refresh overrides
                    Dictionary<string, string> overrides = new Dictionary<string, string>();
                    foreach (XElement setting in element.ElementsAnyNS("override"))
                    {
                        XElement key = setting.ElementAnyNS("key");
                        XElement value = setting.ElementAnyNS("value");

                        string k = key?.Value;
                        string v = value?.Value;

                        // A key or value that is missing, empty or only whitespace skips that one
                        // entry; the rest of the file still applies. Values are used as written,
                        // with no trimming.
                        if (string.IsNullOrWhiteSpace(k) || string.IsNullOrWhiteSpace(v))
                        {
                            Overrides.Logger.Info("Incomplete override found: key={0} value={1}", key, value);
                        }
                        else
                        {
                            // A key that appears more than once keeps the value from its last
                            // element in the file. Keys match case-sensitively, so "omtbaseurl"
                            // does not override OmtBaseUrl.
                            overrides[k] = v;
                        }
                    }
                    // The new dictionary is built fully before it replaces the old one, so a read
                    // in progress never sees a half-filled set. If a later override element fails
                    // to parse, the exception is thrown before this swap, so the previous values
                    // stay.
                    Overrides.s_overrides = overrides;
                }
                else
                {
                    // When the file is missing, the overrides are cleared so every property falls
                    // back to its built-in value. When the file is present but unreadable, the
                    // catch below keeps the last values that loaded.
                    Overrides.s_overrides.Clear();
                }
            }
            catch (Exception ex)
            {
                // This is logged at Warn level and not rethrown, so a malformed file never stops a
                // property read; the caller gets the values from the last good load, or the
                // built-in values.
                Overrides.Logger.Warn("Failed to load overrides file {0}", ex.Message);
            }
        }
    }
}
