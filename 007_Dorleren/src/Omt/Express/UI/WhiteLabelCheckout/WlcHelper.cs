using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dorleren.Omt.Service.Device;
using Networking.Omt;
using ProductDetails = Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Shop.ProductDetails;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    /// <summary>
    /// Asks the shop service, for the signed-in customer, which products are bought but tied to no
    /// device, and ties a bought map to the device.
    /// </summary>
    public class WlcHelper : IWlcHelper
    {
        private readonly IShopService m_shopService;

        public WlcHelper(IShopService shopService)
        {
            m_shopService = shopService ?? throw new ArgumentNullException(nameof(shopService));
        }

        public async Task<IEnumerable<UnassociatedPurchasedMap>> GetUnassociatedProductsAsync(ICountry country, string customerId)
        {
            var products = await m_shopService.GetPurchasedUnassociatedProductDetailsAsync(country.Locale);
            return products.Select(p => new UnassociatedPurchasedMap(new ProductDetails { PartNumber = p.PartNumber, Name = p.Name })).ToList();
        }

        public Task ActivateMapAsync(IPurchasableItem purchasableMap, string customerId, ICountry country, IDetailedDevice device) =>
            m_shopService.AssociatePurchaseToUnitAsync(device.UnitID, purchasableMap.PartNumber);
    }
}
