using System.ServiceModel;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Faults;
using Dorleren.Omt.Service.Update.Garage;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Service.Update.Software;

namespace Dorleren.Omt.Service.Subscription
{
    /// <summary>
    /// The known types let these concrete classes travel where the contract only declares their
    /// interfaces; a new implementation sent this way needs its own entry here.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(ISubscriptionServiceCallback))]
    [ServiceKnownType(typeof(Downloadable))]
    [ServiceKnownType(typeof(DownloadHosts))]
    [ServiceKnownType(typeof(GarageUpdate))]
    [ServiceKnownType(typeof(PreloadedMapUpdate))]
    [ServiceKnownType(typeof(SoftwareUpdate))]
    [ServiceKnownType(typeof(Update.UpdateKey))]
    [ServiceKnownType(typeof(DetailedDevice))]
    [ServiceKnownType(typeof(DorlerenDevice))]
    public interface ISubscriptionService : IMessagePublisher
    {
        /// <summary>
        /// Subscribe to the <see cref="ISubscriptionService"/>.  The caller should maintain a reference of any client subscribed instance
        /// passed to this function and call <see cref="Unsubscribe"/> when it no longer requires update information from the service.
        /// </summary>
        /// <param name="client">An <see cref="ISubscriptionServiceCallback"/> instance that the <see cref="ISubscriptionService"/> implementation can call.</param>
        [OperationContract(IsOneWay = false, IsInitiating=true)]
        [FaultContractAttribute(typeof(ServiceFault))]
        void Subscribe(ISubscriptionServiceCallback client);

        /// <summary>
        /// Unsubscribe from the <see cref="ISubscriptionService"/>.  This <paramref name="client"/> instance should match an instance passed to an
        /// earlier call to <see cref="Subscribe"/>. 
        /// </summary>
        /// <param name="client">An <see cref="ISubscriptionServiceCallback"/> instance.</param>
        [OperationContract(IsOneWay = false, IsInitiating = true)]        
        [FaultContractAttribute(typeof(ServiceFault))]
        void Unsubscribe(ISubscriptionServiceCallback client);
    }
}
