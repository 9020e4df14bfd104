using System;
using System.Reflection;
using System.ServiceProcess;
using Autofac;
using Dorleren.Omt.Service.Settings;
using Dorleren.Omt.Service.Shared;
using Microsoft.Extensions.Logging;
using Networking;
using NLog.Extensions.Logging;
using Services.Analytics;

namespace Dorleren.Omt.Service
{
    /// <summary>
    /// The Windows service that Program runs: it builds the service container as the program does
    /// (ServiceMain's registrations, the subscription service among them, and the networking module) and opens
    /// the WCF hosts of ServiceHostManager, whose endpoints come from App.config.
    /// </summary>
    public class DeviceInteractionService : ServiceBase
    {
        private readonly string m_clientId;
        private IContainer m_container;
        private ServiceHostManager m_hosts;

        public DeviceInteractionService(string clientId)
        {
            m_clientId = clientId;
            ServiceName = SharedConstants.WindowsServiceName;
        }

        protected override void OnStart(string[] args)
        {
            var sessionId = Guid.NewGuid();
            var builder = ServiceMain.GetServiceContainer(sessionId, m_clientId);
            var loggerFactory = LoggerFactory.Create(i => i.AddNLog());
            var appSetting = SettingsManager.GetAsync<ApplicationSettings>().Result;
            builder.RegisterModule(NetworkingModule.GetInstance(appSetting.InstallationGuid, sessionId, m_clientId, Assembly.GetExecutingAssembly().GetName().Version,
                "DORLEREN_EXPRESS", "EXPRESS_PC", loggerFactory, Overrides.DataCenterCountryCode).Result);
            // The device libraries' registrations, as App adds them beside ServiceMain's.
            builder.RegisterInstance(loggerFactory);
            builder.RegisterInstance(new AppInsightsAnalytics(appSetting.InstallationGuid, sessionId)).As<AnalyticsApi.IAnalyticsProvider>();
            builder.RegisterType<global::DeviceManagement.DeviceService>().As<global::DeviceManagement.IDeviceService>().As<global::DeviceManagement.Ant.IAntDeviceService>().SingleInstance();
            builder.RegisterType<global::Services.SubscriptionService>().As<global::Services.ISubscriptionService>().SingleInstance();
            builder.RegisterType<ServiceHostManager>().SingleInstance();
            m_container = builder.Build();
            m_container.Resolve<global::DeviceManagement.IDeviceService>().StartAsync();
            m_hosts = m_container.Resolve<ServiceHostManager>();
            m_hosts.OpenAll();
        }

        protected override void OnStop()
        {
            m_hosts?.CloseAll();
            m_container?.Dispose();
        }
    }
}
