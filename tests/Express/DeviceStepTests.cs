using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.AddDevice.DeviceDetection;
using Dorleren.Omt.Express.UI.DeviceDashboard;
using Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities;
using Dorleren.Omt.Express.UI.Marine;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Updates.Software;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.DataTypes;
using Networking.Omt;
using Networking.Omt.Dto.MarineAccountService;
using Networking.Omt.Dto.MarineChartService;
using Tests.DeviceXmlUtil;
using Xunit;

namespace Tests.Express
{
    /// <summary>
    /// Steps that a listed device or card takes from the hub (a card's registration, the dashboard's credential check, the
    /// utilities tab, the restart after a software update), with the calls to the device or the web services that their
    /// outcome turns on answered by <see cref="Answers"/>, or with a mass storage device. A view model whose constructor
    /// names WPF types is made without it (<see cref="WithFields"/>).
    /// </summary>
    public partial class DeviceHubTests
    {
        [Fact]
        public async Task AChartCardThatTheServerReportsAlreadyRegisteredIsShownAsNotRegistered()
        {
            _container.Resolve<ActiveItem>().Account = Answers.Of<Dorleren.Omt.Service.Account.IAccount>(("CustomerGuid", Guid.NewGuid().ToString()));
            var banners = new List<NotificationBanner>();
            var notifications = Answers.Of<INotificationManager>(("AddNotification", (Func<object[], object>)(args => { banners.Add((NotificationBanner)args[0]); return null; })));
            var accounts = Answers.Of<IMarineAccountService>(("RegisterCardsToCustomerAsync",
                Task.FromResult(new[] { new CardRegistration { Gma = "GMA-1", StatusCode = RegistrationStatus.AlreadyRegistered } })));
            object modal = null;
            var card = _container.Resolve<MarineChartViewModel>(
                new TypedParameter(typeof(GmaContent), new GmaContent { Gma = "GMA-1", Identifier = "chart-1", Name = "Coastal chart" }),
                new TypedParameter(typeof(INavigationService), new NoWindowNavigation(m => { modal = m; return true; }).GetTransparentProxy()),
                new TypedParameter(typeof(INotificationManager), notifications),
                new TypedParameter(typeof(Func<global::Networking.CustomerGuid, IMarineAccountService>), (Func<global::Networking.CustomerGuid, IMarineAccountService>)(c => accounts)));

            // The Add command's method (WPF's CommandManager does not run here).
            await (Task)typeof(MarineChartViewModel).GetMethod("AddChartAsync", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(card, new object[] { default(CancellationToken) });

            Assert.Equal(Resources.MarineCardRegistrationFailedAlreadyRegistered, Assert.IsType<ItemsViewModel>(modal).Body);
            Assert.DoesNotContain(banners, b => b.NotificationDisplayType == NotificationDisplayType.Success);
        }

        [Fact]
        public async Task AConnectedDeviceWhoseSetupFileAsksForCredentialsThatItDoesNotHoldIsPromptedForThem()
        {
            // The listed unit as a mass storage device whose ConnectConfig data type holds the setup file it writes and the
            // credentials file written to it; the setup file asks for credentials, and none were written.
            var drive = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "drive-" + Guid.NewGuid().ToString("N"), "Dorleren", "ConnectConfig")).Parent.Parent.FullName;
            string ConfigFile(string baseName, string direction) =>
                $"<File><Specification><Identifier>BIN</Identifier></Specification><Location><Path>Dorleren/ConnectConfig</Path><BaseName>{baseName}</BaseName>" +
                $"<FileExtension>BIN</FileExtension></Location><TransferDirection>{direction}</TransferDirection></File>";
            File.WriteAllText(Path.Combine(drive, "Dorleren", "DorlerenDevice.xml"), DeviceXmlSample.Xml.Replace("3912345678", HubUnit.ToString()).Replace("006-B1234-00", "006-B3113-00")
                .Replace("<UpdateFile>", "<DataType><Name>ConnectConfig</Name>" + ConfigFile("SETUP", "OutputFromUnit") + ConfigFile("OAUTH", "InputToUnit") + "</DataType><UpdateFile>"));
            using (var setup = new MemoryStream())
            {
                ProtoBuf.Serializer.Serialize(setup, new WBL.Proto.Oauth.SetupDevice { NeedsCredentials = true });
                File.WriteAllBytes(Path.Combine(drive, "Dorleren", "ConnectConfig", "SETUP.BIN"), Dorleren.Omt.Service.Util.TEA.Encrypt(setup.ToArray(), HubUnit));
            }

            var service = (global::DeviceManagement.DeviceService)_container.Resolve<global::DeviceManagement.IDeviceService>();
            await service.StartAsync();
            var usb = Activator.CreateInstance(service.GetType().Assembly.GetType("DeviceManagement.Ums.UmsDevice", true), drive, "WATCH",
                $"USB#VID_091E&PID_0003#{HubUnit}", global::DeviceManagement.DeviceType.UMS, DateTime.Now);
            await (Task)service.GetType().GetMethod("HandleDeviceConnectionAsync", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, new[] { usb });
            var device = new ClientDevice(await WaitForAttachedAsync(HubUnit), new DeviceSettings());
            var scope = _container.BeginDeviceScope(device.Device);
            var modals = new List<object>();
            var dashboard = WithFields<DeviceDashboardViewModel>(("_operationService", scope.Resolve<IOperationService>()),
                ("_navigationService", new NoWindowNavigation(m => { lock (modals) modals.Add(m); return false; }).GetTransparentProxy()),
                ("_readSetupDeviceDataTypeOpFunc", scope.Resolve<Func<ReadDataTypeFileRequest, ReadDataTypeFileOperation<WBL.Proto.Oauth.SetupDevice>>>()),
                ("_readDataDataTypeOpFunc", scope.Resolve<Func<ReadDataTypeFileRequest, ReadDataTypeFileOperation<WBL.Proto.Oauth.Data>>>()),
                ("_lteNoConnectAccountVmFunc", scope.Resolve<Func<IClientDevice, LteNoConnectAccountViewModel>>()));

            await (Task)typeof(DeviceDashboardViewModel).GetMethod("SendCredentialsToDeviceAsync", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dashboard, new object[] { device });

            lock (modals)
            {
                Assert.Contains(modals, m => m is LteNoConnectAccountViewModel);
            }
        }

        [Fact]
        public async Task AUtilitiesTabWhoseDriveInfoCannotStartReportsNoFault()
        {
            var device = await AddAttachedDeviceAsync(_container.Resolve<Dorleren.Omt.Express.Repositories.IDeviceRepository>());
            // The device is gone just as the tab asks for its drive info.
            var operations = Answers.Of<IOperationService>(("StartGetDriveInfo", (Func<object[], object>)(args => throw new IOException("Device is not connected"))));
            var tab = WithFields<UtilitiesTabViewModel>(("m_device", device), ("m_operationService", operations));
            var faults = new FaultsKept();
            var before = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(faults);
            try
            {
                // What the tab's constructor and a change of the device list start.
                typeof(UtilitiesTabViewModel).GetMethod("CalculateFreeSpaceAsync", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tab, null);
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(before);
            }

            Assert.Empty(faults.Faults);
        }

        [Fact]
        public async Task AnAutomaticRestartWhoseDeviceIsRemovedDuringTheEjectWaitsForItsReturn()
        {
            var unit = Answers.Of<IDetailedDevice>(("UnitID", HubUnit));
            Task Changed(RestartDeviceViewModel step, IList<IDetailedDevice> inserted, IList<Dorleren.Omt.Device.DataTypes.IDeviceInfo> removed) =>
                (Task)typeof(RestartDeviceViewModel).GetMethod("OnDeviceChangedMessageAsync", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(step, new object[] { new Dorleren.Omt.Service.Subscription.DeviceChangedMessage(inserted, removed) });
            RestartDeviceViewModel restart = null;
            // The device goes away while the eject call is still awaited.
            var devices = Answers.Of<IDeviceService>(("GetAttachedDeviceAsync", Task.FromResult(unit)),
                ("EjectAsync", (Func<object[], object>)(args => Changed(restart, null, new[] { unit }).ContinueWith(t => true))));
            restart = WithFields<RestartDeviceViewModel>(("<Device>k__BackingField", Answers.Of<IClientDevice>(("UnitId", HubUnit), ("Device", unit), ("Capabilities", Answers.Of<ICapabilities>()))),
                ("<IsAutomaticRestart>k__BackingField", true), ("m_deviceService", devices));

            var run = (Task)typeof(RestartDeviceViewModel).GetMethod("OnRunAsync", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(restart, new object[] { default(CancellationToken) });
            // It comes back once it has restarted.
            for (var i = 0; i < 40 && !run.IsCompleted; i++)
            {
                await Task.Delay(100);
                await Changed(restart, new[] { unit }, null);
            }

            Assert.True(run.IsCompleted);
        }

        /// <summary>A view model whose constructor names WPF types, made without it and given the fields that the job under test reads.</summary>
        private static T WithFields<T>(params (string Name, object Value)[] fields)
        {
            var made = (T)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(T));
            foreach (var (name, value) in fields)
            {
                typeof(T).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(made, value);
            }

            return made;
        }

        /// <summary>A synchronization context that runs what is posted to it at once and keeps what that throws, as the window's dispatcher reports an unhandled fault.</summary>
        private sealed class FaultsKept : SynchronizationContext
        {
            public List<Exception> Faults { get; } = new List<Exception>();

            public override void Post(SendOrPostCallback d, object state)
            {
                try
                {
                    d(state);
                }
                catch (Exception e)
                {
                    lock (Faults)
                    {
                        Faults.Add(e);
                    }
                }
            }
        }
    }
}
