/*
 * Message wrapping one operation status, stored as given, for delivery to subscribers.
 */
using Dorleren.Omt.Service.Operation.Progress;

namespace Dorleren.Omt.Service.Subscription {
    public class OperationStatusMessage : IMessage {
        public IOperationStatus OperationStatus { get; }

        public OperationStatusMessage( IOperationStatus operationStatus )
        {
            OperationStatus = operationStatus;
        }
    }
}
