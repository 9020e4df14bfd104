/*
 * Message carrying a device with its available updates and purchasable products. The updates are
 * copied into a new list from any enumerable, while the products list is kept by reference, and
 * either one passed as null becomes an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Map;

namespace Dorleren.Omt.Service.Subscription {
    public class UpdateMessage : IMessage {
        public IDevice Device { get; }
        public IList<PurchasableProduct> PurchasableProducts { get; }
        public IList<IUpdate> Updates { get; }

        public UpdateMessage( IEnumerable<IUpdate> updates, IList<PurchasableProduct> products, IDevice device )
        {
            Device = device;
            PurchasableProducts = products ?? new List<PurchasableProduct>();
            Updates = updates?.ToList() ?? new List<IUpdate>();
        }
    }
}
