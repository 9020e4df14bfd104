namespace Networking.Omt.Dto.ShopService
{
    /// <summary>
    /// A country the shop sells in (IShopService.GetWhiteLabelCheckoutCountriesAsync).
    /// </summary>
    public class Country
    {
        public Country(string name, string locale)
        {
            Name = name;
            Locale = locale;
        }

        public string Name { get; set; }

        public string Locale { get; set; }
    }
}
