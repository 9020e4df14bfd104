/*
 * Declares a one-way WCF operation taking a MessageContainer, so callers receive no reply or
 * fault.
 */
using System.ServiceModel;
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Subscription
{
    [ServiceContract]
    public interface IMessagePublisher
    {
        [OperationContract(IsOneWay = true)]
        void Publish(MessageContainer message);
    }
}
