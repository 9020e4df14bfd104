/*
 * Combines message publishing with adding and removing subscription callback clients.
 */
namespace Dorleren.Omt.Service.Subscription
{
    public interface IInternalSubscriptionService : IMessagePublisher
    {
        void Subscribe(ISubscriptionServiceCallback client);

        void Unsubscribe(ISubscriptionServiceCallback client);
    }
}
