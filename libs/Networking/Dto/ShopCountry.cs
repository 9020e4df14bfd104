namespace Networking.Omt.Dto.ShopService
{
    /// <summary>
    /// A country the shop sells in (IShopService.GetWhiteLabelCheckoutCountriesAsync).
    /// </summary>
    public class Country
    {
        public string Name { get; set; }

        public string Locale { get; set; }
    }
}
