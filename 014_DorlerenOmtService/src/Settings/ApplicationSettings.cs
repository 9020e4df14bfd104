/*
 * Machine-wide application settings loaded through SettingsBase; defaults apply only when no
 * stored instance exists. The defaults are a new installation Guid, an entry in the download
 * schedule for every weekday, and an unaccepted EULA. ProxySettings is a separate holder for the
 * proxy option, the address and the credentials, and its init-only properties can be set only when
 * it is created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Service.Configuration;
using Services;

namespace Dorleren.Omt.Service.Settings
{
    public sealed class ApplicationSettings : SettingsBase
    {
        public Guid InstallationGuid { get; set; }

        public Dictionary<DayOfWeek, int> BackgroundDownloadSchedule { get; set; }

        public bool AcceptedInstallEULA { get; set; }

        public ProxySettings? ProxySettings { get; set; }

        public bool? LaunchExpress { get; set; }

        public ServiceStartMode ServiceStartMode { get; set; } = ServiceStartMode.Automatic;

        public static ApplicationSettings Get()
        {
            // Get return existing or new
            var obj = Get<ApplicationSettings>();

            if ( obj is not null )
                return obj;

            // A new default object is built on each call that finds nothing stored; it is returned
            // without being kept here.
            return new ApplicationSettings();
        }

        private ApplicationSettings()
        {
            // Because a fresh Guid is generated for every default instance, two calls to Get
            // return different InstallationGuid values until an instance is stored.
            InstallationGuid = Guid.NewGuid();
            // Maps each of the seven DayOfWeek values to the same value, 0xFFFFFF, which has its
            // low 24 bits set.
            BackgroundDownloadSchedule = Enum.GetValues(typeof(DayOfWeek))
                                            .OfType<DayOfWeek>()
                                            .ToDictionary(i => i, i => 0xFFFFFF);
            AcceptedInstallEULA = false;
        }
    }

    public sealed class ProxySettings
    {
        public ProxyOption ProxyOption { get; init; }
        public Uri         Url         { get; init; }
        public string      Username    { get; init; }
        public string      Password    { get; init; }
    }
}
