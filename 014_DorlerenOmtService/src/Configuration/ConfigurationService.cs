using Dorleren.Omt.Service.Settings;
using Dorleren.Omt.Service.Shared.IO;
using Dorleren.Omt.Service.Util;
using System.IO;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Configuration
{
    public static class ConfigurationService
    {
        private static readonly string ConfigurationSettingsLocation =
            Path.Combine(NonVol.GetProgramDataPath(), "configuration_settings.xml");

        /// <summary>
        /// Copies proxy settings from the old XML file into application settings, then deletes the
        /// file, so a successful migration happens once.
        /// </summary>
        public static void MigrateConfigurationSettings(ISerializationHelper serializer)
        {
            var oldProxy = GetProxyInfo(serializer);
            // No file, a failed read or no Proxy element leaves settings untouched and the file in
            // place.
            if (oldProxy == null)
                return;

            var settings = ApplicationSettings.Get();
            settings.ProxySettings = new ProxySettings()
            {
                ProxyOption = oldProxy.SelectedOption,
                Url = oldProxy.Url,
                Username = oldProxy.Username,
                Password = oldProxy.Password
            };
            // Saving comes before deleting: if Save throws, the old file remains for a later
            // attempt.
            settings.Save();

            File.Delete(ConfigurationSettingsLocation);
        }

        // we don't bother fixing any exceptions on this deserialization, as we need to leave the file on the system in case
        // the app crashed before Express was able to migrate these settings
        private static ProxyInfo GetProxyInfo(ISerializationHelper serializer)
        {
            if (!File.Exists(ConfigurationSettingsLocation))
                return null;

            if (serializer.TryDeserialize(ConfigurationSettingsLocation, out ConfigurationSettings settings))
                return settings.Proxy;

            return null;
        }

        [DataContract]
        private class ConfigurationSettings : IExtensibleDataObject
        {
            [DataMember(Order = 0, Name = "Proxy")]
            public ProxyInfo Proxy { get; set; }

            public ExtensionDataObject ExtensionData { get; set; }
        }
    }
}
