/*
 * Central place for service endpoints and the data center country code. Most URLs forward to
 * Networking.LegacyOverrides and two style sheet URLs are fixed. The country code comes from a
 * Base64-encoded JSON file under the common application data folder. It is read from disk on every
 * access, and the file is deleted when it can't be parsed.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Dorleren.Omt.Service.Shared
{
    public static class Overrides
    {
        private static readonly string DatacenterConfigPath = Path.Combine(
            System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData),
            "Dorleren", "datacenter.cfg");

        /// <summary>
        /// These forwarding getters read LegacyOverrides on every access rather than caching, so
        /// they follow any change made there.
        /// </summary>
        public static Networking.DorlerenEnvironment DorlerenEnvironment => Networking.LegacyOverrides.DorlerenEnvironment;
        public static string WlcCssUrl => "https://static.vendorcdn.example/express/wlc-express-win.css";
        public static string SsoCssUrl => "https://static.vendorcdn.example/express/gauth-windows-1.0.min.css";
        public static string SyncBaseUrl => Networking.LegacyOverrides.SyncBaseUrl;
        public static string ConnectBaseUrl => Networking.LegacyOverrides.ConnectBaseUrl;
        public static string ConnectIqStoreBaseUrl => Networking.LegacyOverrides.ConnectIqStoreBaseUrl;
        public static string ITServicesBaseUrl => Networking.LegacyOverrides.ItServicesBaseUrl;
        public static string WhiteLabelCheckoutBaseUrl => Networking.LegacyOverrides.WhiteLabelCheckoutBaseUrl;
        public static string MyDorlerenBaseUrl => Networking.LegacyOverrides.MyDorlerenBaseUrl;
        public static string DorlerenBaseUrl => Networking.LegacyOverrides.DorlerenBaseUrl;
        public static string SsoBaseUrl => Networking.LegacyOverrides.SsoBaseUrl;

        public static string DataCenterCountryCode
        {
            get
            {
                // Read path: Base64 text, then UTF-8 JSON, then CountryCode. A missing file gives
                // null with no further disk access.
                FileInfo datacenterConfigFile = new FileInfo(DatacenterConfigPath);
                if (datacenterConfigFile.Exists)
                {
                    try
                    {
                        string value = File.ReadAllText(DatacenterConfigPath);
                        byte[] json = Convert.FromBase64String(value);
                        var datacenterOverrides = JsonConvert.DeserializeObject<DatacenterOverrides>(Encoding.UTF8.GetString(json));
                        return datacenterOverrides.CountryCode;
                    }
                    catch
                    {
                    }

                    // Reached only when a step in the try threw, including a JSON null that makes
                    // the CountryCode read throw; the bad file is removed and null is returned, so
                    // later reads see no file.
                    try
                    {
                        datacenterConfigFile.Delete();
                    }
                    catch
                    {
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Shape of the decoded file; only CountryCode is returned by this class.
        /// </summary>
        private class DatacenterOverrides
        {
            public string CountryCode { get; set; }

            public DateTime ExpirationTime { get; set; }

            public Dictionary<string, string> Overrides { get; set; }
        }

        /// <summary>
        /// Removes the data center file if present; failures such as a locked file are ignored.
        /// </summary>
        public static void DeleteOldDatacenterConfigFile()
        {
            if (File.Exists(DatacenterConfigPath))
            {
                try
                {
                    File.Delete(DatacenterConfigPath);
                }
                catch
                {
                }
            }
        }
    }
}
