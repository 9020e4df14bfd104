using System;
using System.ServiceProcess;
using Autofac;
using Dorleren.Omt.Service.Shared;

namespace Dorleren.Omt.Service
{
    /// <summary>
    /// The Windows service that Program runs: it builds the service container as the program does
    /// and opens the WCF hosts of ServiceHostManager, whose endpoints come from App.config.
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
            var builder = ServiceMain.GetServiceContainer(Guid.NewGuid(), m_clientId);
            builder.RegisterType<ServiceHostManager>().SingleInstance();
            m_container = builder.Build();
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
