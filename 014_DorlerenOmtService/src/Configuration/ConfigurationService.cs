/*
 * Answers and applies the service's configuration calls by reading and writing shared settings
 * objects. Each setter fetches the current settings with Get, changes only the fields it owns and
 * calls Save, and each getter builds its response from fresh Get calls. Proxy data goes from
 * ProxyInfo on the wire to ProxySettings in the application settings through ToProxySettings, and
 * back through ProxyInfo.CreateProxyInfo. MigrateConfigurationSettings is a separate static path:
 * it moves a proxy from an older XML settings file into the application settings and then deletes
 * that file. One instance serves all calls and may run them concurrently, and it keeps no instance
 * fields.
 */
using Dorleren.Omt.Service.Settings;
using Dorleren.Omt.Service.Shared;
using Dorleren.Omt.Service.Shared.IO;
using Dorleren.Omt.Service.Util;
using Networking;
using NLog;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Threading.Tasks;

namespace Dorleren.Omt.Service.Configuration
{
    /// <summary>
    /// The configuration service: the settings it answers and takes are kept in the application
    /// settings (proxy, Express launch, service start), the networking settings (download speed)
    /// and the data center overrides (country code).
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class ConfigurationService : IConfigurationService
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Read only by the migration path; it sits in the program data folder and is deleted once
        /// its proxy has been moved.
        /// </summary>
        private static readonly string ConfigurationSettingsLocation =
            Path.Combine(NonVol.GetProgramDataPath(), "configuration_settings.xml");

        public Task<ConfigurationSettingsResponse> GetConfigurationSettingsAsync()
        {
            var settings = ApplicationSettings.Get();
            var proxy = settings.ProxySettings;
            // A missing proxy gives a null ProxyInfo; a proxy without a Url passes a null address
            // and port 0.
            var proxyInfo = proxy == null ? null : ProxyInfo.CreateProxyInfo(proxy.ProxyOption, proxy.Url?.AbsoluteUri, proxy.Url?.Port ?? 0, proxy.Username, proxy.Password);
            return Task.FromResult(new ConfigurationSettingsResponse(NetworkingSettings.Get().EstimatedDownloadSpeed, proxyInfo, Overrides.DataCenterCountryCode, settings.LaunchExpress));
        }

        /// <summary>
        /// Stores only the values the request holds.
        /// </summary>
        public async Task SetConfigurationSettingsAsync(ConfigurationSettingsRequest request)
        {
            // Each block writes only when its field is set, so a request that carries one value
            // leaves the others as stored.
            if (request.HistoricalDownloadSpeed.HasValue)
            {
                var networkingSettings = NetworkingSettings.Get();
                networkingSettings.EstimatedDownloadSpeed = request.HistoricalDownloadSpeed.Value;
                networkingSettings.Save();
            }

            // A null proxy means no change here; to clear a stored proxy, call
            // ConfigureServiceProxyAsync with a null proxy.
            if (request.Proxy != null)
                await ConfigureServiceProxyAsync(new ProxyInfoRequest(request.Proxy));

            if (request.ShouldStartExpress.HasValue)
            {
                var settings = ApplicationSettings.Get();
                settings.LaunchExpress = request.ShouldStartExpress;
                settings.Save();
            }

            // Unlike the steps above, this call is not guarded, so it runs on every request with
            // whatever country code the request holds.
            await Overrides.UpdateDataCenterCountryCodeAsync(request.DataCenterCountryCode);
        }

        public Task ConfigureServiceProxyAsync(ProxyInfoRequest request)
        {
            var settings = ApplicationSettings.Get();
            // A null proxy maps to null settings, which removes the stored proxy.
            settings.ProxySettings = ToProxySettings(request.Proxy);
            settings.Save();
            return Task.CompletedTask;
        }

        public Task<ServiceStartupResponse> GetStartupConfigurationAsync()
        {
            // Any start mode other than Automatic reports false.
            return Task.FromResult(new ServiceStartupResponse(ApplicationSettings.Get().ServiceStartMode == ServiceStartMode.Automatic));
        }

        public Task SetStartupConfigurationAsync(ServiceStartupRequest request)
        {
            var settings = ApplicationSettings.Get();
            settings.ServiceStartMode = request.ShouldStartAutomatically ? ServiceStartMode.Automatic : ServiceStartMode.Manual;
            settings.Save();
            return Task.CompletedTask;
        }

        public ServiceInfoResponse GetServiceInfo()
        {
            return new ServiceInfoResponse(ApplicationSettings.Get().InstallationGuid);
        }

        /// <summary>
        /// Ends the service process once the reply has gone out.
        /// </summary>
        public Task RequestShutdownAsync(ShutdownRequest request)
        {
            Logger.Info("Shutdown requested (force: {0}).", request.ForceShutdown);
            // The task is not awaited, so the reply goes out first and the process exits with code
            // 0 about one second later, whatever the force flag says.
            Task.Delay(TimeSpan.FromSeconds(1)).ContinueWith(t => System.Environment.Exit(0));
            return Task.CompletedTask;
        }

        private static ProxySettings ToProxySettings(ProxyInfo proxy)
        {
            return proxy == null ? null : new ProxySettings()
            {
                ProxyOption = proxy.SelectedOption,
                Url = proxy.Url,
                Username = proxy.Username,
                Password = proxy.Password
            };
        }

        public static void MigrateConfigurationSettings(ISerializationHelper serializer)
        {
            // Returns early when the old file is missing, unreadable or holds no proxy, and in
            // each of those cases the file is left in place.
            var oldProxy = GetProxyInfo(serializer);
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
            // Save runs before the delete, so if Save throws, the old file is still there for a
            // later run.
            settings.Save();

            File.Delete(ConfigurationSettingsLocation);
        }

        // we don't bother fixing any exceptions on this deserialization, as we need to leave the file on the system in case
        // the app crashed before Express was able to migrate these settings
        private static ProxyInfo GetProxyInfo(ISerializationHelper serializer)
        {
            if (!File.Exists(ConfigurationSettingsLocation))
                return null;

            // A false result from TryDeserialize gives null, just as a missing file does.
            if (serializer.TryDeserialize(ConfigurationSettingsLocation, out ConfigurationSettings settings))
                return settings.Proxy;

            return null;
        }

        /// <summary>
        /// Data contract for the old file; IExtensibleDataObject keeps members this class does not
        /// declare in ExtensionData instead of dropping them.
        /// </summary>
        [DataContract]
        private class ConfigurationSettings : IExtensibleDataObject
        {
            [DataMember(Order = 0, Name = "Proxy")]
            public ProxyInfo Proxy { get; set; }

            public ExtensionDataObject ExtensionData { get; set; }
        }
    }
}
