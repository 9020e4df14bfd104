/*
 * Autofac module that wires the networking clients. GetInstance builds the ClientInfo, logs the
 * environment and OMT address in use, and returns the module already complete. Load registers that
 * ClientInfo, the environment and one shared AuthManager, then each service client. Clients are
 * built anew on each resolve, Autofac's default, and read their base URL and token then.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Autofac;
using Microsoft.Extensions.Logging;
using Networking.Connect;
using Networking.ConnectIqStore;
using Networking.GcsApi;
using Networking.Geolocation;
using Networking.ITServices;
using Networking.OAuth;
using Networking.Omt;
using Networking.SyncServices;

namespace Networking
{
    /// <summary>
    /// Registers the service clients. Clients that act for one unit or customer take a UnitId or
    /// CustomerGuid, given through Func&lt;UnitId, T&gt; or registered in the resolving scope.
    /// </summary>
    public class NetworkingModule : Module
    {
        /// <summary>
        /// One static client for all downloads; the infinite timeout stops long transfers being cut
        /// off at HttpClient's default of 100 seconds.
        /// </summary>
        private static readonly HttpClient DownloadClient = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        private readonly ClientInfo _clientInfo;

        /// <summary>
        /// Private, so instances come only from GetInstance.
        /// </summary>
        private NetworkingModule(ClientInfo clientInfo)
        {
            _clientInfo = clientInfo;
        }

        /// <summary>
        /// Completes synchronously through Task.FromResult; with a null loggerFactory nothing is
        /// logged.
        /// </summary>
        public static Task<NetworkingModule> GetInstance(Guid installationGuid, Guid sessionId, string clientName, Version version, string applicationName, string platform, ILoggerFactory loggerFactory, string countryCode = null)
        {
            var clientInfo = new ClientInfo(installationGuid, sessionId, clientName, version, applicationName, platform, countryCode);
            loggerFactory?.CreateLogger<NetworkingModule>().LogInformation("Services of {Environment} at {OmtBaseUrl}", LegacyOverrides.DorlerenEnvironment, LegacyOverrides.OmtBaseUrl);
            return Task.FromResult(new NetworkingModule(clientInfo));
        }

        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterInstance(_clientInfo);
            // The lambda re-reads the setting on every resolve, so a changed environment variable
            // is seen by later resolves.
            builder.Register(c => LegacyOverrides.DorlerenEnvironment).As<DorlerenEnvironment>();
            // SingleInstance makes both interfaces resolve to the same AuthManager, so sign-ins
            // stored through IAuthManager are what every client reads through IAuthDataProvider.
            builder.RegisterType<AuthManager>().As<IAuthManager>().As<IAuthDataProvider>().SingleInstance();
            // Open generic registration, so Optional<T> can be resolved for any T, such as
            // Optional<CustomerGuid>.
            builder.RegisterGeneric(typeof(Optional<>));
            // The Connect account signed in for the unit of the scope, if any (the ticket exchange adds it to the auth manager).
            builder.Register(c => new Optional<Connect.Dto.UserProfileService.ConnectAccount>(c.Resolve<IAuthDataProvider>().GetConnectAccount(c.ResolveOptional<UnitId>())));
            builder.RegisterType<TicketExchanger>().As<ITicketExchanger>();
            builder.RegisterType<SsoRequests>().As<ISsoRequests>();
            // Each resolve makes a new DownloadManager, but all of them share the one static
            // HttpClient.
            builder.Register(c => new DownloadManager.DownloadManager(DownloadClient)).As<DownloadManager.IDownloadManager>();

            builder.RegisterType<UnitService>().As<IUnitService>();
            builder.RegisterType<DeviceSoftware>().As<IDeviceSoftware>();
            builder.RegisterType<ShopService>().As<IShopService>();
            builder.RegisterType<MarineChartService>().As<IMarineChartService>();
            builder.RegisterType<OmtDlcService>().As<IDlcService>();
            builder.RegisterType<ApplicationService>().As<IApplicationService>();
            builder.RegisterType<Vouchers>().As<IVouchers>();
            builder.RegisterType<MarineAccountService>().As<IMarineAccountService>();
            builder.RegisterType<UniversalMaps>().As<IUniversalMaps>();
            builder.RegisterType<MapUpdateService>().As<IMapUpdateService>();
            builder.RegisterType<MarineSubscriptionService>().As<IMarineSubscriptionService>();
            builder.RegisterType<SdCardUpdateService>().As<ISdCardUpdateService>();
            builder.RegisterType<Gemini>().As<IGemini>();
            builder.RegisterType<GarageService>().As<IGarageService>();
            builder.RegisterType<AppConfigService>().As<IAppConfig>();
            builder.RegisterType<UploadConfigService>().As<IUploadConfigService>();

            builder.RegisterType<UserProfileService>().As<IUserProfileService>();
            builder.RegisterType<ConnectDeviceService>().As<Connect.IDeviceService>();
            builder.RegisterType<UserService>().As<IUserService>();
            builder.RegisterType<ConsentClient>().As<IConsentClient>();
            builder.RegisterType<ActivitySearchService>().As<IActivitySearchService>();
            builder.RegisterType<DeviceBackupService>().As<IDeviceBackupService>();
            builder.RegisterType<Ghs.GhsAccountService>().As<Ghs.IAccountService>();
            // One type under two interfaces with default lifetime, so resolving each interface
            // gives a separate SyncServicesClient object.
            builder.RegisterType<SyncServicesClient>().As<ISyncUploadService>().As<ISyncDownloadService>();

            builder.RegisterType<AppServices>().As<IAppServices>();
            builder.RegisterType<CustomerBusinessService>().As<ICustomerBusinessService>();
            builder.RegisterType<AccountProcessService>().As<IAccountProcessService>();
            builder.RegisterType<GeolocationRequests>().As<IGeolocationRequests>();
            builder.RegisterType<WebtoolsService>().As<IWebtoolsService>();
            builder.RegisterType<Ephemeris>().As<IEphemeris>();
            builder.RegisterType<AppSettingsService>().As<IAppSettingsService>();
        }
    }
}
