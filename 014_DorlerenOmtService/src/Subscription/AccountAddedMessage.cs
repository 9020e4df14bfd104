/*
 * Message carrying the added account, set once at construction with no null check.
 */
using Dorleren.Omt.Service.Account;

namespace Dorleren.Omt.Service.Subscription {
    public class AccountAddedMessage : IMessage {
        public IAccount Account { get; }

        public AccountAddedMessage( IAccount account )
        {
            Account = account;
        }
    }
}
