using System.ServiceModel;
using System.Windows;
using Dorleren.Omt.Express.TrayApi;

namespace Dorleren.Omt.Express.TrayApplication
{
    /// <summary>
    /// The tray program: hosts the tray API, whose endpoint App.config names, for the tray window
    /// to listen to, then opens the window.
    /// </summary>
    public partial class App : Application
    {
        private ServiceHost m_trayHost;

        public TrayCommunicationService TrayCommunicationService { get; } = new TrayCommunicationService();

        protected override void OnStartup(StartupEventArgs e)
        {
            m_trayHost = new ServiceHost(TrayCommunicationService);
            m_trayHost.Open();
            base.OnStartup(e);
        }

        protected override void OnExit(ExitEventArgs e)
        {
            m_trayHost?.Close();
            base.OnExit(e);
        }
    }
}
