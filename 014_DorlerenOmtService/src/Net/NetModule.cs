using System.Net.Http;
using Autofac;
using Dorleren.Omt.Service.Util;

namespace Dorleren.Omt.Service.Net
{
    /// <summary>
    /// The HTTP of the service layer: one StandardHttpHandler, which names the client, its
    /// version and this installation's client id on every request, as the HttpMessageHandler that
    /// the HttpClient and the services use.
    /// </summary>
    public class NetModule : Module
    {
        private readonly string m_clientName;
        private readonly string m_sessionId;

        public NetModule(string clientName, string sessionId)
        {
            m_clientName = clientName;
            m_sessionId = sessionId;
        }

        protected override void Load(ContainerBuilder builder)
        {
            var version = typeof(NetModule).Assembly.GetName().Version.ToString();
            builder.Register(c => new StandardHttpHandler(m_clientName, $"Dorleren-{m_clientName}/{version}", version, ConsentUtil.GetClientIdAsync().Result, m_sessionId))
                .As<HttpMessageHandler>()
                .SingleInstance();
        }
    }
}
