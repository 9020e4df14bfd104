/*
 * General message carrying one string value, stored as given.
 */
namespace Dorleren.Omt.Service.Subscription {
    public class Message : IMessage {
        public string Value { get; }

        public Message( string value )
        {
            Value = value;
        }
    }
}
