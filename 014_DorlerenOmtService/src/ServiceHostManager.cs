/*
 * Hosts sixteen service objects over WCF, one ServiceHost per object, and opens and closes them as
 * a group. The constructor wraps each given instance so that one object serves every call to its
 * host; no endpoints are added here. OpenAll makes the hosts available to clients and CloseAll
 * shuts them down, each as a plain sequence of calls, so an exception from one host stops the
 * sequence and leaves the remaining hosts untouched. Two conditionally compiled helpers adjust
 * host behaviors: one puts exception details into faults when RUN_AS_CONSOLE is defined, and one
 * publishes HTTP metadata in DEBUG builds.
 */
using System;
using System.Linq;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Description;
using Dorleren.Omt.Service.Account;
using Dorleren.Omt.Service.Configuration;
using Dorleren.Omt.Service.Consent;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Dlc;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Event;
using Dorleren.Omt.Service.Hunting;
using Dorleren.Omt.Service.Marine;
using Dorleren.Omt.Service.Media;
using Dorleren.Omt.Service.Migration;
using Dorleren.Omt.Service.Notifications;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Subscription;
using Dorleren.Omt.Service.Sync;
using Dorleren.Omt.Service.Update;
using NLog;

namespace Dorleren.Omt.Service
{
    public class ServiceHostManager
    {
        /// <summary>
        /// One host per service, created in the constructor and never replaced.
        /// </summary>
        private readonly ServiceHost m_updateService;
        private readonly ServiceHost m_downloadService;
        private readonly ServiceHost m_deviceService;
        private readonly ServiceHost m_syncService;
        private readonly ServiceHost m_operationService;
        private readonly ServiceHost m_migrationService;
        private readonly ServiceHost m_eventService;
        private readonly ServiceHost m_subscriptionService;
        private readonly ServiceHost m_configurationService;
        private readonly ServiceHost m_notificationService;
        private readonly ServiceHost m_huntingService;
        private readonly ServiceHost m_accountService;
        private readonly ServiceHost m_marineService;
        private readonly ServiceHost m_dlcService;
        private readonly ServiceHost m_mediaService;
        private readonly ServiceHost m_consentService;

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Each ServiceHost(object) call hosts the given instance as a singleton, so every request
        /// to that host reaches the same object. A null argument makes that constructor throw, and
        /// then no manager is built.
        /// </summary>
        public ServiceHostManager(IUpdateService updateService, IDownloadService downloadService, IDeviceService deviceService, ISyncService syncService, IOperationService operationService, IMigrationService migrationService, IEventService eventService, ISubscriptionService subscriptionService, IConfigurationService configurationService, INotificationService notificationService, IHuntingService huntingService, IAccountService accountService, IMarineService marineService, IDlcService dlcService, IMediaService mediaService, IConsentService consentService)
        {
            m_updateService = new ServiceHost(updateService);
            m_downloadService = new ServiceHost(downloadService);
            m_deviceService = new ServiceHost(deviceService);
            m_syncService = new ServiceHost(syncService);
            m_operationService = new ServiceHost(operationService);
            m_migrationService = new ServiceHost(migrationService);
            m_eventService = new ServiceHost(eventService);
            m_subscriptionService = new ServiceHost(subscriptionService);
            m_configurationService = new ServiceHost(configurationService);
            m_notificationService = new ServiceHost(notificationService);
            m_huntingService = new ServiceHost(huntingService);
            m_accountService = new ServiceHost(accountService);
            m_marineService = new ServiceHost(marineService);
            m_dlcService = new ServiceHost(dlcService);
            m_mediaService = new ServiceHost(mediaService);
            m_consentService = new ServiceHost(consentService);
        }

        /// <summary>
        /// Calls to this method are removed at compile time unless RUN_AS_CONSOLE is defined where
        /// they are made. Its behavior changes only take effect if it runs before the hosts are
        /// opened.
        /// </summary>
        [System.Diagnostics.Conditional("RUN_AS_CONSOLE")]
        private void ConfigureConsoleSettings()
        {
            TurnOnFaultDebug(m_updateService);
            TurnOnFaultDebug(m_downloadService);
            TurnOnFaultDebug(m_deviceService);
            TurnOnFaultDebug(m_syncService);
            TurnOnFaultDebug(m_operationService);
            TurnOnFaultDebug(m_migrationService);
            TurnOnFaultDebug(m_eventService);
            TurnOnFaultDebug(m_configurationService);
            TurnOnFaultDebug(m_subscriptionService);
            TurnOnFaultDebug(m_notificationService);
            TurnOnFaultDebug(m_dlcService);
            TurnOnFaultDebug(m_huntingService);
            TurnOnFaultDebug(m_accountService);
            TurnOnFaultDebug(m_marineService);
            TurnOnFaultDebug(m_mediaService);
            TurnOnFaultDebug(m_consentService);
        }

        /// <summary>
        /// Calls to this method are removed at compile time unless DEBUG is defined at the call
        /// site.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private static void EnableMetadataExchange(params ServiceHost[] hosts)
        {
            var userIdentity = WindowsIdentity.GetCurrent();
            // A null identity, or an Owner SID equal to the User SID, is treated as a
            // non-administrator; the method then logs and returns without changing any host.
            if (userIdentity == null || userIdentity.Owner == userIdentity.User)
            {
                Logger.Warn("Failed to enable metadata exchange. Current user is not an administrator.");
                return;
            }

            foreach (var host in hosts)
            {
                // Only the first endpoint serves as the address template; hosts with no endpoint
                // or no URI are skipped.
                var serviceEndpoint = host.Description.Endpoints.FirstOrDefault();

                if (serviceEndpoint?.Address?.Uri?.PathAndQuery == null)
                    continue;

                var metadataBaseAddress = new UriBuilder(serviceEndpoint.Address.Uri) { Scheme = Uri.UriSchemeHttp }.Uri;

                // Reuses the host's existing metadata behavior if it has one, otherwise creates
                // one, then enables HTTP GET at the derived address with WS-Policy 1.5 export.
                var behavior = host.Description.Behaviors.Find<ServiceMetadataBehavior>() ?? new ServiceMetadataBehavior();
                behavior.HttpGetEnabled = true;
                behavior.HttpGetUrl = metadataBaseAddress;
                behavior.MetadataExporter.PolicyVersion = PolicyVersion.Policy15;

                host.Description.Behaviors.Add(behavior);
                host.AddServiceEndpoint("IMetadataExchange", MetadataExchangeBindings.CreateMexHttpBinding(), metadataBaseAddress + "/mex");
            }
        }

        /// <summary>
        /// Opens the hosts in a fixed order that differs from CloseAll (subscription opens second).
        /// If one Open throws, the hosts after it stay unopened and the ones before it stay open.
        /// </summary>
        public void OpenAll()
        {
            m_updateService.Open();
            m_subscriptionService.Open();
            m_downloadService.Open();
            m_syncService.Open();
            m_deviceService.Open();
            m_operationService.Open();
            m_migrationService.Open();
            m_eventService.Open();
            m_configurationService.Open();
            m_notificationService.Open();
            m_huntingService.Open();
            m_accountService.Open();
            m_marineService.Open();
            m_dlcService.Open();
            m_mediaService.Open();
            m_consentService.Open();
        }

        /// <summary>
        /// Closes the hosts one after another; an exception from one Close leaves the hosts after
        /// it open.
        /// </summary>
        public void CloseAll()
        {
            m_updateService.Close();
            m_downloadService.Close();
            m_deviceService.Close();
            m_syncService.Close();
            m_operationService.Close();
            m_migrationService.Close();
            m_eventService.Close();
            m_subscriptionService.Close();
            m_configurationService.Close();
            m_notificationService.Close();
            m_huntingService.Close();
            m_accountService.Close();
            m_marineService.Close();
            m_dlcService.Close();
            m_mediaService.Close();
            m_consentService.Close();
        }

        /// <summary>
        /// Makes a host return exception details in faults. If the host has no
        /// ServiceDebugBehavior, one is added with the flag set; otherwise only the flag on the
        /// existing behavior is changed, and its other settings stay as they were.
        /// </summary>
        private static void TurnOnFaultDebug(ServiceHost host)
        {
            var debugBehavior = host.Description.Behaviors.Find<ServiceDebugBehavior>();

            if (debugBehavior == null)
            {
                host.Description.Behaviors.Add(new ServiceDebugBehavior { IncludeExceptionDetailInFaults = true });
                return;
            }

            if (debugBehavior.IncludeExceptionDetailInFaults == false)
                debugBehavior.IncludeExceptionDetailInFaults = true;
        }
    }
}
