/*
 * Callback contract used by ISubscriptionService; the service sends each MessageContainer to
 * clients one-way, awaiting no reply.
 */
using System.ServiceModel;
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Subscription
{
    public interface ISubscriptionServiceCallback
    {
        [OperationContract(IsOneWay = true)]
        void OnMessage(MessageContainer message);
    }
}
