/*
 * Immutable IMessage announcing that a sync began for one device, which is all it holds.
 */
using Dorleren.Omt.Device.DataTypes;

// ReSharper disable once CheckNamespace
namespace Dorleren.Omt.Service.Subscription
{
    public class SyncStartedMessage : IMessage
    {
        public IDevice Device { get; }

        public SyncStartedMessage(IDevice device)
        {
            Device = device;
        }
    }
}
