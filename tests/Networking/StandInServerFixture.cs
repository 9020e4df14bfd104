using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using Autofac;
using Microsoft.Extensions.Logging.Abstractions;
using Networking;

namespace Tests.Networking
{
    /// <summary>
    /// The stand-in server (stubs/WebServer's exe, started as the README says) on a free loopback
    /// port serving stubs/WebServer/data, the services' base URL setting pointed at it, and a
    /// container built as App builds it.
    /// </summary>
    public sealed class StandInServerFixture : IDisposable
    {
        /// <summary>
        /// The launched server process, owned by the fixture and killed in Dispose.
        /// </summary>
        private readonly Process _server;

        public StandInServerFixture()
        {
            // If neither search finds the data folder, folder is null and Path.Combine throws
            // ArgumentNullException on the next line.
            var folder = FindCheckout(Path.GetDirectoryName(new Uri(typeof(StandInServerFixture).Assembly.CodeBase).LocalPath))
                ?? FindCheckout(Environment.CurrentDirectory);

            DataFolder = Path.Combine(folder, "stubs", "WebServer", "data");
            // Port 0 lets the OS choose a free port; the probe is stopped right away so the server
            // process can bind that port itself.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            // Takes the first WebServer.exe found in any subfolder of bin; if there is none,
            // indexing [0] throws IndexOutOfRangeException.
            var exe = Directory.GetFiles(Path.Combine(folder, "stubs", "WebServer", "bin"), "WebServer.exe", SearchOption.AllDirectories)[0];
            // The Mono.Runtime type exists only under Mono, where the exe is passed to mono as its
            // first argument.
            var onMono = Type.GetType("Mono.Runtime") != null;
            // On Mono the arguments are the quoted exe path, the quoted data folder and the port;
            // elsewhere they are only the last two, e.g. "C:\repo\stubs\WebServer\data" 51234.
            _server = Process.Start(new ProcessStartInfo(onMono ? "mono" : exe, $"{(onMono ? $"\"{exe}\" " : "")}\"{DataFolder}\" {port}")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            });
            // Blocks until the server writes its first line, which serves as the ready signal;
            // this needs the redirected standard output.
            _server.StandardOutput.ReadLine();
            Environment.SetEnvironmentVariable(LegacyOverrides.ServicesBaseUrlVariable, $"http://127.0.0.1:{port}/");

            var builder = new ContainerBuilder();
            // GetInstance is asynchronous, and a constructor cannot await, so the task is waited
            // on synchronously; each fixture passes two fresh GUIDs.
            builder.RegisterModule(NetworkingModule.GetInstance(
                Guid.NewGuid(),
                Guid.NewGuid(),
                "EXPRESS",
                Assembly.GetExecutingAssembly().GetName().Version,
                "DORLEREN_EXPRESS",
                "EXPRESS_PC",
                NullLoggerFactory.Instance).GetAwaiter().GetResult());
            Container = builder.Build();
        }

        public string DataFolder { get; }


        public IContainer Container { get; }

        /// <summary>
        /// Climbs parent folders until one contains stubs/WebServer/data; returns null once
        /// Path.GetDirectoryName passes the root.
        /// </summary>
        private static string FindCheckout(string folder)
        {
            while (folder != null && !Directory.Exists(Path.Combine(folder, "stubs", "WebServer", "data")))
            {
                folder = Path.GetDirectoryName(folder);
            }

            return folder;
        }

        public void Dispose()
        {
            // The container is disposed while the server is still running, then the server is
            // killed and the variable is cleared.
            Container.Dispose();
            _server.Kill();
            _server.Dispose();
            Environment.SetEnvironmentVariable(LegacyOverrides.ServicesBaseUrlVariable, null);
        }
    }
}
