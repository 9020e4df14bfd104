using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading.Tasks;
using Autofac;
using Dorleren.Omt.Express;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Repositories;
using Dorleren.Omt.Express.UI.DeviceHub;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Service.Device;
using Tests.DeviceManagement;
using Tests.DeviceXmlUtil;
using Tests.Networking;
using Xunit;

namespace Tests.Express
{
    /// <summary>
    /// The device hub and the screens a listed device opens, through the container that App builds (<see cref="AppContainer"/>), with a virtual device attached.
    /// Under Mono only the program's types that load without WPF are registered, and App's own WPF registrations are not
    /// made: the navigation opens no windows.
    /// </summary>
    [Collection(nameof(DeviceServiceTests.VirtualDevicesPath))]
    public partial class DeviceHubTests : IClassFixture<StandInServerFixture>, IDisposable
    {
        /// <summary>The unit that the stand-in server's data lists (units.json).</summary>
        private const uint HubUnit = 3987654321;

        private readonly IContainer _container;

        public DeviceHubTests(StandInServerFixture fixture)
        {
            // Local application data is read (and kept by Mono) from here on: the device tests' folder is set first.
            Assert.NotNull(DeviceServiceTests.VirtualDevicesPath);
            Type[] types;
            try
            {
                types = typeof(AppContainer).Assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types.Where(LoadsWithoutWpf).ToArray();
            }

            var builder = AppContainer.CreateBuilderAsync(Guid.NewGuid(), Dorleren.Omt.Service.Settings.ApplicationSettings.Get(),
                new global::Services.Analytics.AppInsightsAnalytics(Guid.NewGuid(), Guid.NewGuid()), types).GetAwaiter().GetResult();
            builder.RegisterInstance((INavigationService)new NoWindowNavigation().GetTransparentProxy());
            // The window that Windows sends device messages to does not exist here.
            builder.RegisterInstance<global::DeviceManagement.Detection.IWindowEventProvider>(new DeviceServiceTests.NoWindowEvents());
            _container = builder.Build();
        }

        public void Dispose()
        {
            _container.Dispose();
            foreach (var file in Directory.GetFiles(DeviceServiceTests.VirtualDevicesPath, "hub.*").Append(Path.Combine(DeviceServiceTests.VirtualDevicesPath, HubUnit + ".json")))
            {
                File.Delete(file);
            }
        }

        /// <summary>A type that names WPF in its fields is in the assembly's list but fails once it is laid out.</summary>
        private static bool LoadsWithoutWpf(Type type)
        {
            try
            {
                return type != null && (typeof(IDisposable).IsAssignableFrom(type) || true);
            }
            catch (TypeLoadException)
            {
                return false;
            }
        }

        /// <summary>Connects the listed unit as a virtual device and adds it to the device list, as adding a device does.</summary>
        private async Task<IClientDevice> AddAttachedDeviceAsync(IDeviceRepository repository)
        {
            await repository.AddDeviceAsync(new ClientDevice(await AttachAsync(), new DeviceSettings { RegistrationEmail = "owner@example.com" }));
            return (await repository.GetAllDevicesAsync()).Single(d => d.UnitId == HubUnit);
        }

        /// <summary>Connects the listed unit (or another of the given part number) as a virtual device, as the device service reads it.</summary>
        private async Task<IDetailedDevice> AttachAsync(uint unit = HubUnit, string partNumber = "006-B3113-00")
        {
            await _container.Resolve<global::DeviceManagement.IDeviceService>().StartAsync();
            // The unit is a Connect IQ watch (the stand-in lists apps for it).
            DeviceServiceTests.WriteVirtualDevice("hub", DeviceXmlSample.Xml.Replace("3912345678", unit.ToString()).Replace("006-B1234-00", partNumber)
                .Replace("</Extensions>", @"<IQAppExt xmlns=""http://www.dorleren.com/xmlschemas/IqExt/v1""><MaxApps>16</MaxApps></IQAppExt></Extensions>"), unit);
            var attached = await WaitForAttachedAsync(unit);
            Assert.NotNull(attached);
            return attached;
        }

        /// <summary>The unit's device once the service has attached it (null if it does not within five seconds).</summary>
        private async Task<IDetailedDevice> WaitForAttachedAsync(uint unit)
        {
            IDetailedDevice attached = null;
            for (var i = 0; i < 100 && attached == null; i++)
            {
                await Task.Delay(50);
                attached = await _container.Resolve<IDeviceService>().GetAttachedDeviceAsync(unit);
            }

            return attached;
        }

        /// <summary>The hub's item for a listed device, made in the device's scope as the hub makes it.</summary>
        private DeviceHubItemViewModel CreateHubItem(IClientDevice device) =>
            _container.BeginDeviceScope(device.Device).Resolve<Func<IClientDevice, DeviceHubItemViewModel>>()(device);

        [Fact]
        public async Task AnAttachedDeviceAddedToTheListIsListedInTheHubAndAnnounced()
        {
            var repository = _container.Resolve<IDeviceRepository>();
            var changes = new List<DevicesChangedEventArgs>();
            repository.DevicesChanged += (sender, args) => changes.Add(args);

            var listed = await AddAttachedDeviceAsync(repository);

            Assert.Equal("owner@example.com", listed.Settings.RegistrationEmail);
            // The tray reads the registration from the repository's data store (its sync error notification).
            var trayStore = await _container.Resolve<Dorleren.Omt.Service.Device.IDeviceService>().GetDataStoreAsync(new Dorleren.Omt.Service.Device.GetDataStoreRequest
                { Device = listed.Device, DataStoreId = "Dorleren.Omt.Express.Repositories.DeviceRepository" });
            Assert.Equal("owner@example.com", trayStore.DataStore.GetString("RegistrationEmail"));
            Assert.Equal(HubUnit, Assert.Single(changes).Find(HubUnit).UnitId);
            var item = CreateHubItem(listed);
            Assert.Equal(HubUnit.ToString(), item.ItemId);
            Assert.Equal(listed.Model, item.DisplayName);

            await repository.RemoveDeviceAsync(listed);
            Assert.DoesNotContain(await repository.GetAllDevicesAsync(), d => d.UnitId == HubUnit);
            Assert.Equal(HubUnit, Assert.Single(changes[1].RemovedDevices).UnitId);
        }

        /// <summary>
        /// The hub's and the main window's view models cannot be made under Mono (the hub's constructor lets WPF bind its
        /// list across threads; the main window's view model holds a WPF window state, so its class cannot be laid out and
        /// its constructor is named here), nor what opens the main window: every argument they take resolves.
        /// </summary>
        [Fact]
        public void TheArgumentsOfTheMainWindowTheHubTheTrayAndTheMessageHandlerResolve()
        {
            Assert.True(_container.IsRegistered<DeviceHubViewModel>());
            var mainWindowArguments = new[]
            {
                typeof(INavigationService), typeof(NavigationBarViewModel), typeof(Dorleren.Omt.Express.UI.Notification.NotificationViewModel),
                typeof(Dorleren.Omt.Express.Net.InternetManager), typeof(Dorleren.Omt.Express.UI.Notification.INotificationManager),
                typeof(IDeviceRepository), typeof(Dorleren.Omt.Service.Update.IUpdateService), typeof(Dorleren.Omt.Express.UI.Util.ILinkProcess),
                typeof(Dorleren.Omt.Express.UI.AddDevice.DeviceDetection.DeviceDetectionViewModel.Factory), typeof(Dorleren.Omt.Service.Subscription.ISubService),
                typeof(Dorleren.Omt.Service.Download.IDownloadService), typeof(global::Networking.DorlerenEnvironment), typeof(global::Services.ISubscriptionService),
                typeof(global::DeviceManagement.IDeviceService), typeof(global::Operations.DeviceHttpRequestOperation.Factory)
            };
            // App's tray icon and message handler, which it starts with the container, also take the main window's factory.
            var startedWithTheWindow = new[] { typeof(DeviceHubViewModel), typeof(MessageHandler), Type.GetType("Dorleren.Omt.Express.TrayManager, express", true) }
                .SelectMany(t => t.GetConstructors(BindingFlags.Public | BindingFlags.Instance).Single().GetParameters())
                .Select(p => p.ParameterType)
                .Where(t => t.Name != "Func`1" || t.GetGenericArguments()[0].Name != "MainWindow");
            foreach (var type in startedWithTheWindow.Concat(mainWindowArguments))
            {
                Assert.NotNull(_container.Resolve(type));
            }
        }

        [Fact]
        public async Task AHubItemFollowsTheUsbStateOfItsUnit()
        {
            var item = CreateHubItem(await AddAttachedDeviceAsync(_container.Resolve<IDeviceRepository>()));
            Assert.True(item.IsConnected);

            await DeviceServiceTests.DisconnectAsync("hub");
            for (var i = 0; i < 100 && item.IsConnected; i++)
            {
                await Task.Delay(50);
            }

            Assert.False(item.IsConnected);
            Assert.Equal(Dorleren.Omt.Express.Properties.Resources.UsbDisconnected, item.ConnectionStatusToolTip);
        }

        [Fact]
        public async Task AListedDeviceIsReadFromDiskWhenTheUnitServiceDoesNotAnswerForIt()
        {
            var repository = _container.Resolve<IDeviceRepository>();
            await AddAttachedDeviceAsync(repository);
            await DeviceServiceTests.DisconnectAsync("hub");
            for (var i = 0; i < 100 && (await _container.Resolve<IDeviceService>().GetAttachedDevicesAsync()).Any(d => d.UnitID == HubUnit); i++)
            {
                await Task.Delay(50);
            }

            // The unit service no longer answers (as with no network, or a unit it does not know).
            Environment.SetEnvironmentVariable("OmtBaseUrl", Environment.GetEnvironmentVariable(global::Networking.LegacyOverrides.ServicesBaseUrlVariable) + "gone/");
            try
            {
                var listed = (await repository.GetAllDevicesAsync()).Single(d => d.UnitId == HubUnit);
                Assert.Equal("owner@example.com", listed.Settings.RegistrationEmail);
                Assert.Equal("SI" + HubUnit, listed.Device.SerialNumber);
                Assert.False(listed.IsConnected());
            }
            finally
            {
                Environment.SetEnvironmentVariable("OmtBaseUrl", null);
            }
        }

        [Fact]
        public async Task TheUpdateCheckOfADeviceThatTakesNoDlcListsItsOtherUpdates()
        {
            var device = await AddAttachedDeviceAsync(_container.Resolve<IDeviceRepository>());
            Assert.Equal(DlcCategory.None, device.SupportedDlcCategories);

            var result = await _container.Resolve<Dorleren.Omt.Express.UI.DeviceDashboard.IUpdateChecker>().CheckForUpdatesAsync(
                new Dorleren.Omt.Express.UI.DeviceDashboard.UpdateCheckRequest(device, Dorleren.Omt.Service.Utility.RequestCacheLevel.NoCache, false), default);

            Assert.NotNull(result.SoftwareUpdateResponse);
            Assert.Empty(result.DlcUpdatesResponse.SafetyCameraUpdates);
        }

        [Fact]
        public async Task AnAddOnInstallTracksOneOperationForTheDevicesUnit()
        {
            var device = await AddAttachedDeviceAsync(_container.Resolve<IDeviceRepository>());
            // The install launcher calls the factory that it was given when an add-on install starts, after its own resolve has ended.
            var dlcInfo = _container.Resolve<Func<IClientDevice, Dorleren.Omt.Express.UI.Updates.DlcOperationInfo>>();

            var info = dlcInfo(device);

            Assert.NotNull(info);
            Assert.Same(info, dlcInfo(device));
        }

        [Fact]
        public async Task AWebInstallWithOnlyAnAddOnEndpointGivesTheDeviceItsAddOnDownloads()
        {
            // The unit whose part number dlc.json's safety cameras suit (units.json).
            var device = new ClientDevice(await AttachAsync(3987650003, "006-B5000-00"), new DeviceSettings());
            var endpoint = new Uri(new Uri(Environment.GetEnvironmentVariable(global::Networking.LegacyOverrides.ServicesBaseUrlVariable)), "web-install/dlc");

            var install = await _container.Resolve<Dorleren.Omt.Express.UI.Updates.WebInstall.WebInstallHelper>().GetDeviceInstallAsync(device, null, endpoint);

            var content = Assert.Single(Assert.Single(install.Update.DlcUpdates).Downloadables);
            Assert.Equal(new[] { "CustomPOI" }, content.DataTypes);
        }

        [Fact]
        public async Task TheNicknameGivenInTheAddDeviceWizardNamesTheAddedDevice()
        {
            var pending = _container.Resolve<PendingItem>();
            pending.Device = new ClientDevice(await AttachAsync(), new DeviceSettings());
            var step = (Dorleren.Omt.Express.UI.AddDevice.NicknameViewModel)_container.ResolveKeyed<Dorleren.Omt.Express.Wizard.Completable<bool>>(
                Dorleren.Omt.Express.UI.AddDevice.AddDeviceViewModel.StepNickname);
            step.NameEntryVM.Nickname = "Trail Buddy ";

            // The step's Next command (WPF's CommandManager does not run here), then the wizard's end adds the pending device.
            await (Task)step.GetType().GetMethod("SaveAsync", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(step, new object[] { default(System.Threading.CancellationToken) });
            var repository = _container.Resolve<IDeviceRepository>();
            await repository.AddDeviceAsync(pending.Device);

            Assert.Equal("Trail Buddy", (await repository.ReadDeviceAsync(HubUnit)).FriendlyName);
            pending.Device = null;
        }

        [Fact]
        public async Task AConnectIqAppListRefusedForWantOfASignInAsksForOne()
        {
            var device = await AddAttachedDeviceAsync(_container.Resolve<IDeviceRepository>());
            var scope = _container.BeginDeviceScope(device.Device);

            // The music apps tab's load: with no signed-in account the Connect IQ app services answer 401.
            await Assert.ThrowsAsync<Dorleren.Omt.Service.Faults.UnauthorizedException>(() => Dorleren.Omt.Express.UI.Store.ConnectIq.ManageAppsHelper.GetConnectIqItemsAsync(
                new Dorleren.Omt.Service.Operation.ConnnectIq.GetInstalledIqItemsResponse(null, null, null), device,
                scope.Resolve<global::Networking.ITServices.IAppServices>(), (item, installed) => null, scope.Resolve<System.Net.Http.HttpMessageHandler>()));
        }

        [Fact]
        public async Task AConnectDevicesWifiPageWithNoSignedInAccountAsksForAnAccount()
        {
            var device = await AddAttachedDeviceAsync(_container.Resolve<IDeviceRepository>());
            // The stand-in lists the unit as a Connect device (units.json) and signs no one in.
            _container.Resolve<ActiveItem>().Device = device;
            var scope = _container.BeginDeviceScope(device.Device);
            var page = scope.Resolve<Dorleren.Omt.Express.UI.Wifi.ManageWifiViewModel>();
            await page.WifiLoadingTask.Completion;

            // The page offers its sign-in and create-account commands instead of the device's networks.
            Assert.Equal(Dorleren.Omt.Express.UI.Wifi.ManageWifiState.NoAccount, page.State);

            // A ticket that the sign-in service refuses signs no one in.
            var exchanger = scope.Resolve<Dorleren.Omt.Express.UI.Sso.ConnectTicketExchanger>();
            Assert.Null(await exchanger.ExchangeTicketAsync(new global::Networking.OAuth.ServiceTicket("ST-refused", "https://sso.example/"), false));
            // Once the stand-in account is signed in for the unit (its sign-in page hands its ticket to the exchanger), the pages made for it are given it.
            var signIn = await exchanger.ExchangeTicketAsync(new global::Networking.OAuth.ServiceTicket("ST-stand-in-account", "https://sso.example/"), false);
            Assert.True(signIn.IsComplete);
            Assert.Equal("standin@example.com", scope.Resolve<global::Networking.Optional<global::Networking.Connect.Dto.UserProfileService.ConnectAccount>>().Value.Email);
            // The Wi-Fi page that the sign-in leads to, given the sign-in's Wi-Fi credentials, leaves the account prompt.
            page = scope.Resolve<Dorleren.Omt.Express.UI.Wifi.ManageWifiViewModel.AddWizardFactory>()(null, signIn.WifiOAuth, null, false);
            await page.WifiLoadingTask.Completion;
            Assert.NotEqual(Dorleren.Omt.Express.UI.Wifi.ManageWifiState.NoAccount, page.State);
        }

        [Fact]
        public async Task ManualProxySettingsSavedOnTheSettingsPageBecomeTheProxyOfOutgoingRequests()
        {
            var page = _container.Resolve<Dorleren.Omt.Express.UI.Settings.ProxyViewModel>();
            page.SelectedProxyOption = Dorleren.Omt.Service.Configuration.ProxyOption.Manual;
            page.Server = "proxy.example";
            page.Port = 8080;
            var before = System.Net.WebRequest.DefaultWebProxy;
            try
            {
                await page.SaveSettingsAsync();

                Assert.Equal(new Uri("http://proxy.example:8080/"), System.Net.WebRequest.DefaultWebProxy.GetProxy(new Uri("http://services.example/")));
                Assert.Equal(Dorleren.Omt.Service.Configuration.ProxyOption.Manual, Dorleren.Omt.Service.Settings.ApplicationSettings.Get().ProxySettings.ProxyOption);
            }
            finally
            {
                System.Net.WebRequest.DefaultWebProxy = before;
                var settings = Dorleren.Omt.Service.Settings.ApplicationSettings.Get();
                settings.ProxySettings = null;
                settings.Save();
            }
        }

        [Fact]
        public async Task ANewMarineCustomerSignedInOnTheAddVesselAccountStepCompletesItWithANewAccount()
        {
            // The stand-in account's customer (accounts.json), for whom no marine account is kept here yet.
            var customer = new Guid("5a7d3e10-0000-4000-8000-000000000001");
            var accounts = _container.Resolve<Dorleren.Omt.Service.Account.IAccountService>();
            if (await accounts.GetAccountAsync(new global::Networking.CustomerGuid(customer)) != null)
            {
                await accounts.RemoveAccountAsync(customer.ToString());
            }

            // The sign-in page hands the account's tickets to the widget, which exchanges them (closing its window needs WPF).
            var ticket = new global::Networking.OAuth.ServiceTicket("ST-stand-in-account", "https://sso.example/");
            var signIn = new NoWindowNavigation(widget =>
            {
                ((Task)widget.GetType().GetMethod("OnTicketsReceivedAsync", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(widget, new object[] { new[] { ticket, ticket } })).Wait();
                return ((Dorleren.Omt.Express.UI.Marine.MarineSsoWidgetViewModel)widget).Result;
            });
            var step = _container.Resolve<Dorleren.Omt.Express.UI.AddVessel.MarineAccountViewModel>(new TypedParameter(typeof(INavigationService), signIn.GetTransparentProxy()));
            await Task.Run(() => (Task)step.GetType().GetMethod("SignInAsync", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(step, new object[] { default(System.Threading.CancellationToken) }));

            Assert.True(step.IsCompleted);
            Assert.Equal(customer.ToString(), step.Account.CustomerGuid);
            Assert.False(step.VesselAlreadyExists);

            // The settings step that the wizard makes next for the account it passes on offers the shop's countries, the culture's chosen.
            _container.Resolve<PendingItem>().Account = step.Account;
            var settings = _container.Resolve<Func<global::Networking.CustomerGuid, Dorleren.Omt.Express.UI.AddVessel.AddVesselSettingsViewModel>>()(new global::Networking.CustomerGuid(customer));
            await settings.LoadCountriesTask.Completion;
            Assert.Equal("en-US", settings.SelectedCountry.Locale);
        }

        [Fact]
        public async Task AUnitReportedWithASupportedAndALegacyEntryIsNotListedAsUnsupported()
        {
            var provider = _container.Resolve<Dorleren.Omt.Express.UI.AddDevice.DeviceDetection.ViewProviders.UnsupportedDeviceViewProvider>();
            var listed = new TaskCompletionSource<IEnumerable<string>>();
            provider.ConnectedDevicesChanged += (sender, args) => listed.TrySetResult(args.Inserted.Select(m => m.Identifier).ToList());
            IDetailedDevice Reported(uint unitId, bool isLegacy, bool isSupported) => Answers.Of<IDetailedDevice>(
                ("UnitID", unitId), ("Capabilities", Answers.Of<ICapabilities>(("IsLegacyDevice", isLegacy), ("IsSupported", isSupported))));

            // Unit 11 is reported twice (as the service reports a device that also answers on the older link); unit 12 only as legacy.
            _container.Resolve<Dorleren.Omt.Service.Subscription.ISubService>().Publish(new Dorleren.Omt.Service.Subscription.DeviceChangedMessage(
                new List<IDetailedDevice> { Reported(11, true, false), Reported(12, true, false), Reported(11, false, true) }, null));

            Assert.Equal(new[] { "12" }, await listed.Task);
            provider.Dispose();
        }

        /// <summary>
        /// An object of an interface that answers the given members by name and its type's default to the others; an answer
        /// that is a function of the call's arguments is called (a throw is the call's).
        /// </summary>
        private sealed class Answers : RealProxy
        {
            private readonly Dictionary<string, object> _answers;

            private Answers(Type type, (string Name, object Value)[] answers)
                : base(type)
            {
                _answers = answers.ToDictionary(a => "get_" + a.Name, a => a.Value);
            }

            public static T Of<T>(params (string Name, object Value)[] answers) => (T)new Answers(typeof(T), answers).GetTransparentProxy();

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                var returnType = ((MethodInfo)call.MethodBase).ReturnType;
                try
                {
                    var result = _answers.TryGetValue(call.MethodName, out var answer) || _answers.TryGetValue("get_" + call.MethodName, out answer)
                        ? answer is Func<object[], object> function ? function(call.Args) : answer
                        : returnType.IsValueType && returnType != typeof(void) ? Activator.CreateInstance(returnType) : null;
                    return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
                }
                catch (Exception e)
                {
                    return new ReturnMessage(e, call);
                }
            }
        }

        [Fact]
        public async Task AMarineInstallStepReportsTheOutcomeOfItsOperationAlone()
        {
            // The marine update wizard's install step, as its factory makes it for the bulk software update operation.
            var step = _container.Resolve<Func<global::Operations.Operation, Dorleren.Omt.Express.UI.Operation.GenericProgressViewModel, Dorleren.Omt.Express.UI.Updates.Marine.WizardOperationProgressViewModel>>();

            var finished = new FinishedOperation(null);
            await finished.RunAsync();
            Assert.Equal(Dorleren.Omt.Express.Wizard.CompletionStatus.RanToCompletion, step(finished, null).Status);

            var failed = new FinishedOperation(new IOException("The card was removed."));
            await failed.RunAsync();
            Assert.Equal(Dorleren.Omt.Express.Wizard.CompletionStatus.Failed, step(failed, null).Status);
        }

        /// <summary>An operation that ends at once, with the given fault or none.</summary>
        private sealed class FinishedOperation : global::Operations.Operation
        {
            private readonly Exception _fault;

            public FinishedOperation(Exception fault) => _fault = fault;

            protected override Task ExecuteAsync() => _fault == null ? Task.CompletedTask : throw _fault;
        }

        /// <summary>The navigation that a view model asks for opens no window here: each call returns its type's default or, for a modal, the answer given.</summary>
        private sealed class NoWindowNavigation : RealProxy
        {
            private readonly Func<object, object> _showModal;

            public NoWindowNavigation(Func<object, object> showModal = null)
                : base(typeof(INavigationService))
            {
                _showModal = showModal;
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                var returnType = ((MethodInfo)call.MethodBase).ReturnType;
                var result = _showModal != null && call.MethodName == nameof(INavigationService.ShowModal) && call.ArgCount > 0 ? _showModal(call.Args[0])
                    : returnType == typeof(Task<bool>) ? Task.FromResult(false) : returnType.IsValueType && returnType != typeof(void) ? Activator.CreateInstance(returnType) : null;
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
