/*
 * Checks the configuration service and the migration of older settings through the program's
 * container. The static settings folder points at a unique temporary folder for each test instance
 * and is put back afterwards. The first test writes the startup and launch settings and reads them
 * back. The second places older settings files where the migration looks, runs it, and checks the
 * resulting proxy, launch, download schedule and auto-update settings. The constructor sets the
 * settings folder before building the container, and that order is required.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Autofac;
using Dorleren.Omt.Service.Configuration;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Migration;
using Dorleren.Omt.Service.Settings;
using Dorleren.Omt.Service.Shared;
using Dorleren.Omt.Service.Shared.Encryption;
using Dorleren.Omt.Service.Sync;
using Dorleren.Omt.Service.Update;
using Services;
using Tests.DeviceManagement;
using Tests.Networking;
using Tests.Service;
using Xunit;

namespace Tests.ServiceConfig
{
    /// <summary>
    /// The configuration service and the migration of the older core service's settings through the container as the
    /// program builds it; the settings are kept in a folder of the tests' own.
    /// </summary>
    [Collection(nameof(DeviceServiceTests.VirtualDevicesPath))]
    public class ConfigurationServiceTests : IClassFixture<StandInServerFixture>, IDisposable
    {
        /// <summary>
        /// Captured as the instance is created, before the constructor changes the static folder,
        /// so Dispose can put it back.
        /// </summary>
        private readonly string _previousSettingsFolder = SettingsBase.Folder;
        /// <summary>
        /// Unique per instance and not created here; only the migration test creates it.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "configuration-tests-" + Guid.NewGuid().ToString("N"));
        private readonly IContainer _container;

        public ConfigurationServiceTests(StandInServerFixture fixture)
        {
            // Set before BuildContainer, so the services built from the container use this folder
            // for their settings.
            SettingsBase.Folder = Path.Combine(_folder, "Settings");
            _container = ServiceContainerTests.BuildContainer();
        }

        public void Dispose()
        {
            _container.Dispose();
            // Putting it back matters because SettingsBase.Folder is static and shared by every
            // test in the process.
            SettingsBase.Folder = _previousSettingsFolder;
        }

        [Fact]
        public async Task TheStartupAndExpressLaunchSettingsSetAreReadBack()
        {
            var configuration = _container.Resolve<IConfigurationService>();
            // The defaults of a fresh folder: automatic start on, and the launch setting unset
            // (null).
            Assert.True((await configuration.GetStartupConfigurationAsync()).WillStartAutomatically);
            Assert.Null((await configuration.GetConfigurationSettingsAsync()).WillLaunchExpress);

            await configuration.SetStartupConfigurationAsync(new ServiceStartupRequest(false));
            await configuration.SetConfigurationSettingsAsync(new ConfigurationSettingsRequest { ShouldStartExpress = false });

            Assert.False((await configuration.GetStartupConfigurationAsync()).WillStartAutomatically);
            Assert.False((await configuration.GetConfigurationSettingsAsync()).WillLaunchExpress);
        }

        [Fact]
        public async Task TheOlderSettingsAreMigratedIntoTheDownloadScheduleProxyLaunchAndAutoUpdateSettings()
        {
            Directory.CreateDirectory(_folder);
            // The older program's auto-update choice lies in its folder of the machine's program data.
            var olderFolder = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Dorleren\Express")).FullName;
            // The older auto-update choice is 0.
            File.WriteAllText(Path.Combine(olderFolder, "autoinstall.config"), "0");
            // Older settings: day 0 with hours 2 and 3 set, and a manual proxy with a URL, port
            // and credentials.
            File.WriteAllText(Path.Combine(_folder, "core_service_settings.xml"),
                "<Settings><DownloadManager><DownloadSchedule><Day0>0011</Day0></DownloadSchedule><ProxySettings>" +
                "<UseSystemSettings>false</UseSystemSettings><Url>proxy.local</Url><Port>8080</Port><Username>u</Username><Password>p</Password>" +
                "</ProxySettings></DownloadManager></Settings>");
            var configuration = _container.Resolve<IConfigurationService>();
            var migration = new MigrationService(_container.Resolve<IDeviceService>(), _container.Resolve<ISyncService>(), _container.Resolve<IEncryptionService>(),
                configuration, _container.Resolve<IDownloadService>(), _container.Resolve<IUpdateService>(), _folder);

            await migration.MigrateExpressSettingsAsync();

            var settings = await configuration.GetConfigurationSettingsAsync();
            Assert.Equal(ProxyOption.Manual, settings.Proxy.SelectedOption);
            // The URL and port are combined into one URI with the http scheme and a trailing
            // slash.
            Assert.Equal(new Uri("http://proxy.local:8080/"), settings.Proxy.Url);
            Assert.True(settings.WillLaunchExpress);
            // Day0 is the first day of the user's week; hour n is bit n.
            var firstDay = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
            var schedule = ApplicationSettings.Get().BackgroundDownloadSchedule;
            // "0011" has 1 at positions 2 and 3, so bits 2 and 3 are set: 4 + 8 = 12, that is
            // 0b1100.
            Assert.Equal(0b1100, schedule[firstDay]);
            // The next day wraps with % 7 (for example 6 + 1 = 7 becomes 0) and had no entry, so
            // its mask is 0.
            Assert.Equal(0, schedule[(DayOfWeek)(((int)firstDay + 1) % 7)]);
            // The older 0 is carried into the current auto-update file, which lies outside the
            // test folder and so is deleted by hand.
            Assert.Equal("0", File.ReadAllText(SharedConstants.AutoUpdateConfigFile));
            File.Delete(SharedConstants.AutoUpdateConfigFile);
        }
    }
}
