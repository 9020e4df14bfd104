/*
 * Message carrying only a customer Guid as a string, stored without parsing or validation.
 */
namespace Dorleren.Omt.Service.Subscription {
    public class AccountRemovedMessage : IMessage {
        public string CustomerGuid { get; }

        public AccountRemovedMessage( string customerGuid )
        {
            CustomerGuid = customerGuid;
        }
    }
}
