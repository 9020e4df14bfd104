/*
 * Snapshots a checkout country record from the shop service into an immutable ICountry, copying
 * locale, name and store URL once at construction.
 */
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Shop;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    public sealed class Country : ICountry
    {
        private readonly bool m_isUnitedStatesLocale;
        private readonly string m_locale;
        private readonly string m_name;
        private readonly string m_storeUrl;

        #region Implementation of ICountry

        public bool IsUnitedStatesLocale
        {
            get { return m_isUnitedStatesLocale; }
        }

        public string Locale
        {
            get { return m_locale; }
        }

        public string Name
        {
            get { return m_name; }
        }

        public string StoreUrl
        {
            get { return m_storeUrl; }
        }

        #endregion

        public Country(WhiteLabelCheckoutCountry country)
        {
            // This is an exact, case-sensitive comparison: "en-US" gives true, while "en-us" or
            // "en-GB" gives false, and so does a null Locale.
            m_isUnitedStatesLocale = country.Locale == "en-US";
            m_locale = country.Locale;
            m_name = country.Name;
            m_storeUrl = country.StoreUrl;
        }
    }
}
