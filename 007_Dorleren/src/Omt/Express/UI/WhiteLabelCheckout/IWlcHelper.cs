using System.Collections.Generic;
using System.Threading.Tasks;
using Dorleren.Omt.Service.Device;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    /// <summary>
    /// The checkout's questions to the shop about maps the customer bought and has not yet tied to
    /// a device.
    /// </summary>
    public interface IWlcHelper
    {
        Task<IEnumerable<UnassociatedPurchasedMap>> GetUnassociatedProductsAsync(ICountry country, string customerId);

        Task ActivateMapAsync(IPurchasableItem purchasableMap, string customerId, ICountry country, IDetailedDevice device);
    }
}
