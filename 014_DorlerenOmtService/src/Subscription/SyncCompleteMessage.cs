/*
 * Immutable IMessage reporting that a device sync finished, carrying the device, a success flag
 * and an optional error type.
 */
using Dorleren.Omt.Device.DataTypes;

// ReSharper disable once CheckNamespace
namespace Dorleren.Omt.Service.Subscription
{
    public class SyncCompleteMessage : IMessage
    {
        public IDevice Device { get; }
        public ErrorType? ErrorType { get; }
        public bool Success { get; }

        public SyncCompleteMessage(bool success, IDevice device, ErrorType? errorType = null)
        {
            Device = device;
            // Stays null when the caller omits errorType.
            ErrorType = errorType;
            Success = success;
        }
    }
}
