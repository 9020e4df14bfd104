/*
 * Builds the Autofac registrations for the service and moves ANT pass keys from a machine-wide
 * folder into a per-user folder. GetServiceContainer registers most services as shared single
 * instances reached through their interfaces. Operations, activators and small helpers get a new
 * instance on each resolve. Several factory delegates turn concrete types into interface-typed
 * factories. The builder is returned unbuilt, so the caller can still add registrations before
 * calling Build. MigrateAntPasskeys works out the per-user folder from the AppDomain name in the
 * same way as the AntManager registration, so both use one location.
 */
using Autofac;
using System;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Device.IO.DotNet;
using Dorleren.Omt.Device.IO.DotNet.Ant;
using Dorleren.Omt.Service.Operation.DataTypes;
using Dorleren.Omt.Service.Operation.FileTransfer;
using Dorleren.Omt.Service.Operation.Map.Build;
using Dorleren.Omt.Service.Util;
using Dorleren.Omt.Service.Account;
using Dorleren.Omt.Service.Analytics;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Download.Util;
using Dorleren.Omt.Service.Event;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Hunting;
using Dorleren.Omt.Service.Update.Cache;
using Dorleren.Omt.Service.Media;
using Dorleren.Omt.Service.Notifications;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.Software;
using Dorleren.Omt.Service.Operation.Sync;
using System.Reflection;
using Dorleren.Omt.Service.Consent;
using System.Security.Cryptography;
using System.IO;
using System.Text;
using Dorleren.Omt.Service.Marine;
using Dorleren.Omt.Service.Dlc;
using Dorleren.Omt.Service.Net;
using Dorleren.Omt.Service.Operation.Dlc;
using Dorleren.Omt.Service.Operation.Map;
using Dorleren.Omt.Service.Shared.IO;
using Dorleren.Omt.Service.Sync;
using System.Collections.Generic;
using System.Net.Http;
using Dorleren.Omt.Service.Subscription;
namespace Dorleren.Omt.Service
{
    public static class ServiceMain
    {
        /// <summary>
        /// sessionId (as a string) and clientId reach only NetModule; everything else here is
        /// independent of the arguments.
        /// </summary>
        public static ContainerBuilder GetServiceContainer(Guid sessionId, string clientId = "EXPRESS")
        {
            var builder = new ContainerBuilder();
            builder.RegisterType<SubService>()
                .AsImplementedInterfaces()
                .SingleInstance();
            // One subscription service hands SubService's messages on to its subscribers: the program's subscription
            // handler in process, the tray over the service program's WCF host.
            builder.RegisterType<SubscriptionService>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<SerializationHelper>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<FileUtil>().AsImplementedInterfaces().SingleInstance();
            // Without SingleInstance, Autofac's default applies: each resolve creates a new
            // FitParsingUtil.
            builder.RegisterType<FitParsingUtil>().AsImplementedInterfaces();
            builder.RegisterType<DownloadUtil>().AsImplementedInterfaces().SingleInstance();

            builder.RegisterType<MutableProgressProvider>().AsSelf();
            // Exposing FileDownloader as IStartable makes Autofac call its Start method when the
            // container is built; it is not registered as its own type.
            builder.RegisterType<FileDownloader>()
                .As<IFileDownloader>()
                .As<IStartable>()
                .SingleInstance();
            builder.RegisterType<DownloadService>()
                .AsImplementedInterfaces()
                .SingleInstance();
            // With no As clause MapBuildQueue is resolvable only by its concrete type, and that
            // one instance is shared.
            builder.RegisterType<MapBuildQueue>().SingleInstance();
            builder.RegisterType<ImageBuilder>().As<IImageBuilder>().SingleInstance();
            builder.RegisterType<DeviceIO>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<XmlHacksClient>().As<IXmlHacks>();
            // Registered as its concrete type only, with a new instance on each resolve.
            builder.RegisterType<Update.Connect.ConnectQueueClient>();
            // DeviceIO reaches devices through the agent factory; ANT devices through one ANT manager, whose pass keys
            // are where MigrateAntPasskeys puts them.
            var applicationName = Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName);
            builder.Register(c => new AntManager(applicationName,
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Dorleren", applicationName))).AsSelf().As<IAntManager>().SingleInstance();
            builder.RegisterType<DeviceAgentFactory>().As<IDeviceAgentFactory>().SingleInstance();
            var path = NonVol.GetProgramDataPath();
            // The TypedParameter fills any string constructor parameter of DeviceService with the
            // program data path.
            builder.RegisterType<DeviceService>().AsImplementedInterfaces().AsSelf().WithParameter(new TypedParameter(typeof(string), path)).SingleInstance();
            builder.RegisterType<Cache>().AsImplementedInterfaces();
            var dataPath = NonVol.GetProgramDataPath();
            builder.RegisterType<AccountService>().AsImplementedInterfaces()
                .AsSelf()
                .WithParameter(new TypedParameter(typeof(string), dataPath))
                .SingleInstance();
            builder.RegisterType<UpdateService>().AsImplementedInterfaces().SingleInstance();
            // OperationQueue and the helpers below are not single instances, so each consumer gets
            // its own.
            builder.RegisterType<OperationQueue>().AsImplementedInterfaces();
            builder.RegisterType<ObservableConcurrentQueue<IOperation>>().AsImplementedInterfaces();
            builder.RegisterType<FirmwareHelper>().AsImplementedInterfaces();
            builder.RegisterType<CacheCleaner>().AsImplementedInterfaces();
            builder.RegisterType<ComputerPowerUtil>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<OperationManager>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<OperationMonitor>().AsImplementedInterfaces().SingleInstance();

            builder.RegisterType<SafetyCameraActivator>();
            // Autofac's generated Func factory builds the concrete activator with the request as
            // its typed argument; wrapping it lets consumers ask for a factory that returns
            // IContentActivator.
            builder.Register< Func< SafetyCameraActivator.Request, IContentActivator>>(c =>
            {
                var factory = c.Resolve<Func<SafetyCameraActivator.Request, SafetyCameraActivator>>();
                return request => factory(request);
            });

            builder.RegisterType<GeneralActivator>();
            builder.Register<Func<GeneralActivator.Request, IContentActivator>>(c =>
            {
                var factory = c.Resolve<Func<GeneralActivator.Request, GeneralActivator>>();
                return request => factory(request);
            });
            
            builder.RegisterType<FirstPartyDlcActivator>();
            builder.Register<Func<FirstPartyDlcActivator.Request, IContentActivator>>(c =>
            {
                var factory = c.Resolve<Func<FirstPartyDlcActivator.Request, FirstPartyDlcActivator>>();
                return request => factory(request);
            });


            builder.RegisterType<HuntviewDlcActivator>();
            // Same wrapping with two arguments: the request and the content list are both passed
            // through to the HuntviewDlcActivator constructor.
            builder.Register<Func<ActivateHuntViewDlcRequest, IEnumerable<FirstPartyDlcContent>, IContentActivator>>(c =>
            {
                var factory = c.Resolve<Func<ActivateHuntViewDlcRequest, IEnumerable<FirstPartyDlcContent>, HuntviewDlcActivator>>();
                return (request, content) => factory(request, content);
            });

            var assembly = Assembly.GetExecutingAssembly();

            builder.RegisterType<HuntingService>().AsImplementedInterfaces().SingleInstance();

            builder.RegisterType<OperationService>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<DlcService>().AsImplementedInterfaces().SingleInstance();
            // Registers each concrete IOperation type in this assembly as itself, so the Func
            // factories below can build operations by concrete type.
            builder.RegisterAssemblyTypes(assembly)
                .Where(t => typeof(IOperation).IsAssignableFrom(t));

            builder.RegisterType<ReadFileOperation>().AsImplementedInterfaces();
            // Open generic registration, so ReadDataTypeFileOperation<T> resolves for any T.
            builder.RegisterGeneric(typeof(ReadDataTypeFileOperation<>));

            builder.Register(c =>
            {
                // The context passed to the lambda must not be kept after it returns; resolving
                // IComponentContext gives one the returned factory can keep using later.
                var outerContext = c.Resolve<IComponentContext>();

                var factory = outerContext.Resolve<Func<WriteFilesOperationRequest, WriteFilesOperation>>();

                // The delegate type fixes the registered service as
                // Func<WriteFilesOperationRequest, IOperation<bool>>.
                return new Func<WriteFilesOperationRequest, IOperation<bool>>(request => factory(request));
            });
            // As with FileDownloader, IStartable makes the sync service start when the container
            // is built.
            builder.RegisterType<SyncService>().AsImplementedInterfaces().As<IStartable>().SingleInstance();
            builder.RegisterType<EventService>().AsImplementedInterfaces();
            builder.RegisterType<FileIdParser>().AsImplementedInterfaces();

            builder.RegisterType<DeviceNotifier>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<NotificationService>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<SecureDataStore>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<MediaService>().AsImplementedInterfaces().SingleInstance();

            builder.RegisterType<ConsentService>().AsImplementedInterfaces();
            builder.RegisterType<Configuration.ConfigurationService>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<Shared.Encryption.EncryptionService>().AsImplementedInterfaces().SingleInstance();
            // Migrates what the older Express program left in its folder (GDXML, SSO, its settings file) once the container starts.
            builder.RegisterType<Migration.MigrationService>().AsImplementedInterfaces().SingleInstance()
                .WithParameter(new TypedParameter(typeof(string), Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Dorleren", "Express")));
         

            builder.RegisterModule(new NetModule(clientId, sessionId.ToString()));
            // The telemetry user id comes from the installation GUID setting, not from sessionId.
            builder.RegisterModule(new TelemetryModule { UserId = Properties.Settings.Default.InstallationGuid.ToString() });
            builder.RegisterModule<MapUpdateModule>();
            builder.RegisterModule<MarineModule>();
            

            // Every ConsentRule subclass in this assembly is registered as IConsentRule, so
            // resolving IEnumerable<IConsentRule> yields all of them.
            builder.RegisterAssemblyTypes(typeof(ServiceMain).Assembly).AssignableTo<ConsentRule>()
                .As<IConsentRule>();
            builder.RegisterType<ConsentRuleManager>().AsImplementedInterfaces();
            // disposeHandler false leaves the shared HttpMessageHandler alive if this client is
            // disposed. ConnectionClose sends "Connection: close" on each request, so connections
            // are not reused.
            builder.Register(i => new HttpClient(i.Resolve<HttpMessageHandler>(), false) { DefaultRequestHeaders = { ConnectionClose = true } }).As<HttpClient>().SingleInstance();

            builder.RegisterType<UploadUtil>();

            return builder;
        }

        /// <summary>
        /// Migrates all antkey.bins from the old location and filenames.
        /// This migrates from C:\ProgramData\Dorleren\CoreService\Passkeys (NonVol) to:
        /// C:\Users\{user}\AppData\Local\Dorleren\DorlerenExpress
        /// </summary>
        public static void MigrateAntPasskeys()
        {
            // The old location is the Passkeys folder under the program data path.
            var antKeysPath = Path.Combine(NonVol.GetProgramDataPath(), "Passkeys");
            // These bytes are the optional entropy for ProtectedData.Unprotect and must equal the
            // entropy used when the files were protected.
            byte[] key = Encoding.UTF8.GetBytes("ENTROPY_PLACEHOLDER");

            var applicationName = Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName);
            string localAppDataPath =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Dorleren", applicationName);
            // If the old folder does not exist there is nothing to migrate, and nothing is
            // deleted.
            if (Directory.Exists(antKeysPath))
            {
                foreach (var file in Directory.EnumerateFiles(antKeysPath))
                {
                    // Only file names that parse fully as uint are migrated; "12345" qualifies,
                    // while "12345.bin" or "abc" are skipped.
                    if (uint.TryParse(Path.GetFileName(file), out var ant))
                    {
                        // An exception for one file is swallowed and the loop moves on, so one
                        // unreadable key does not stop the others.
                        try
                        {
                            // LocalMachine scope decrypts with the machine key; the new file
                            // receives the unprotected bytes.
                            var data = ProtectedData.Unprotect(File.ReadAllBytes(file), key, DataProtectionScope.LocalMachine);
                            // ToString normalizes the parsed number, so a file named "007" ends up
                            // in a folder named "7".
                            var antPath = Path.Combine(localAppDataPath, ant.ToString());
                            Directory.CreateDirectory(antPath);
                            File.WriteAllBytes(Path.Combine(antPath, "antkey.bin"), data);
                        }
                        catch { }
                    }
                }
                // The recursive delete runs after the loop and removes the old folder along with
                // any skipped or failed files, so a later call finds nothing to migrate.
                Directory.Delete(antKeysPath, true);
            }
        }
    }

    
}
