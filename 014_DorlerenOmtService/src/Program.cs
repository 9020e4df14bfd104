using System.ServiceProcess;
using NLog;

namespace Dorleren.Omt.Service
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            // With no arguments the service runs in "EXPRESS" mode; otherwise the first argument
            // picks the mode and any others are ignored.
            var serviceMode = args.Length == 0 ? "EXPRESS" : args[0];

            ServiceBase.Run(new DeviceInteractionService(serviceMode));   // Start as service
        }

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
    }
}
