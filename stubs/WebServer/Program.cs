// Stand-in for the maker's web servers: the exe that serves a data folder on 127.0.0.1 until
// Enter is pressed or the process is stopped.
using System;
using System.Threading;

namespace Stubs.WebServer
{
    public static class Program
    {
        /// <summary>
        /// WebServer.exe DATA_FOLDER [PORT]; the port is 8780 when none is given.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: WebServer.exe DATA_FOLDER [PORT]");
                return 2;
            }

            var port = args.Length > 1 ? int.Parse(args[1]) : 8780;
            using (var server = new StandInServer(args[0], port))
            {
                server.Start();
                Console.WriteLine($"Serving {args[0]} at {server.BaseUrl}; set DORLEREN_SERVICES_URL={server.BaseUrl}");
                if (Console.IsInputRedirected)
                {
                    Thread.Sleep(Timeout.Infinite);
                }

                Console.ReadLine();
            }

            return 0;
        }
    }
}
