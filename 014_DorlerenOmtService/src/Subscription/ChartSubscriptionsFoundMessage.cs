/*
 * Message wrapping one ChartSubscription value, which is stored exactly as given and may be null.
 */
using Networking.Omt.Dto.MarineSubscriptionService;

namespace Dorleren.Omt.Service.Subscription {
    public class ChartSubscriptionsFoundMessage : IMessage {
        public ChartSubscription ChartSubscriptions { get; }

        public ChartSubscriptionsFoundMessage( ChartSubscription chartSubscriptions )
        {
            ChartSubscriptions = chartSubscriptions;
        }
    }
}
