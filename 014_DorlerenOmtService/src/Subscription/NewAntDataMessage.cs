/*
 * Message carrying a device reference, stored unchanged and without a null check.
 */
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Subscription {
    public class NewAntDataMessage : IMessage {
        public IDevice Device { get; }

        public NewAntDataMessage( IDevice device )
        {
            Device = device;
        }
    }
}
