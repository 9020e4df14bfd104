/*
 * Makes two checks of the WCF path between the tray and the service. The first writes reply types
 * with a DataContractSerializer built for the reply type alone and reads them back, so a member
 * whose runtime type is not known to that contract makes the write throw. The second opens a
 * net.tcp host on a free loopback port and subscribes through a duplex channel whose callback is
 * the tray's handler. It then publishes an in-process message on the service side and waits for
 * the handler's event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Threading;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Express.Handlers;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Event;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Subscription;
using Tests.DeviceXmlUtil;
using Xunit;

namespace Tests.ServiceWcf
{
    /// <summary>
    /// What the tray gets from the service program over WCF: the replies of its calls, serialized as the hosts do
    /// (DataContractSerializer, with no known types but the types' own), and the messages of its subscription.
    /// </summary>
    public class WcfRepliesTests
    {
        /// <summary>
        /// One token is shared by every round trip, so each read-back value is compared with the
        /// same token.
        /// </summary>
        private static readonly OperationToken Token = new OperationToken(Guid.NewGuid(), OperationType.SoftwareUpdate, "3912345678");

        private static DorlerenDevice Device() => new DorlerenDevice(global::DeviceXmlUtil.Serializer.Deserialize(DeviceXmlSample.Xml), null, 1, 1,
            new MassStorageMountPoint(3912345678, "/", null, null));

        /// <summary>
        /// Writes the reply to a memory stream and reads it back with the same serializer. The
        /// stream is rewound first, because otherwise ReadObject would start reading at its end.
        /// </summary>
        private static T RoundTrip<T>(T reply)
        {
            var serializer = new DataContractSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, reply);
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }

        [Fact]
        public void TheTraysRepliesRoundTripWithTheirValues()
        {
            Assert.Equal(Token, RoundTrip(new GetOperationQueueStatusResponse(new[] { Token })).RunningOperations.Single());
            Assert.Equal(Token, RoundTrip(new StartOperationResponse(Token)).Token);

            // The statuses and devices travel in interface-typed collections, so these lines check
            // that the concrete types pass through the reply contracts and come back with their
            // values.
            var status = new ReadOnlyOperationStatus(Token, OperationType.SoftwareUpdate, "key", "Software Update", Phase.None, new IPhaseProgress[0], true, false, false);
            Assert.Equal("Software Update", RoundTrip(new GetAllOperationStatusesResponse(new IOperationStatus[] { status })).Statuses.Single().DisplayName);
            Assert.Equal(Token, RoundTrip(new GetOperationStatusesResponse(new List<IOperationStatus> { status })).OperationStatuses.Single().Token);

            var devices = RoundTrip(new GetDevicesResponse("list", new IDevice[] { Device() }));
            Assert.Equal("list", devices.DeviceListId);
            Assert.Equal(3912345678u, devices.Devices.Single().UnitID);

            Assert.True(RoundTrip(new SubmitLogsResponse(true)).HasLogsToSubmit);
        }

        [Fact]
        public void SubscribingOverWcfDeliversTheServicesMessageToTheCallersCallback()
        {
            // Port 0 lets the operating system pick a free port. The listener is stopped at once
            // so that the service host can bind to that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var address = $"net.tcp://localhost:{((IPEndPoint)listener.LocalEndpoint).Port}/Dorleren/SubscriptionService";
            listener.Stop();

            // Hosted as ServiceHostManager hosts it: one instance, on the service program's binding.
            var subService = new SubService();
            var service = new SubscriptionService(subService);
            var host = new ServiceHost(service);
            // The client's channel factory below reuses this binding, so both ends agree on
            // security mode None.
            var binding = new NetTcpBinding(SecurityMode.None);
            host.AddServiceEndpoint(typeof(ISubscriptionService), binding, address);
            host.Open();
            try
            {
                // The tray's handler is the callback of its duplex channel, as SubscriptionHandler.Start subscribes.
                var handler = new SubscriptionHandler();
                // The callback arrives on a WCF thread, so the test blocks on this event rather
                // than reading the captured device straight away.
                var received = new ManualResetEventSlim();
                IDevice syncing = null;
                handler.SyncStarted += (sender, e) => { syncing = e.Device; received.Set(); };
                var channel = new DuplexChannelFactory<ISubscriptionService>(new InstanceContext(handler), binding, address).CreateChannel();
                // The subscription is made before the message is published below, so the callback
                // is registered by the time it is sent.
                channel.Subscribe(null);

                // The service's own in-process message, handed on to the subscribers, with the device as the service holds it.
                var device = new DetailedDevice(Device(), new DeviceDetails(), new Capabilities(Device(), new BasicCapabilities(global::Networking.Omt.Dto.UnitService.MarketSegment.Fitness, true, MountType.MassStorage)));
                subService.Publish(new SyncStartedMessage(device));

                // The wait is bounded: if the callback never comes, Wait returns false after ten
                // seconds and the test fails rather than hangs.
                Assert.True(received.Wait(TimeSpan.FromSeconds(10)));
                Assert.Equal(3912345678u, syncing.UnitID);
            }
            finally
            {
                // Abort tears the host down at once, without waiting for the open duplex session
                // to close.
                host.Abort();
            }
        }
    }
}
