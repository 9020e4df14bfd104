namespace Dorleren.Omt.Service.WhiteLabelCheckout
{
    /// <summary>
    /// Definition of a country.
    /// </summary>
    public interface ICountry
    {
        /// <summary>
        /// Gets a value indicating whether this ICountry is united states locale
        /// </summary>
        ///
        /// <value>
        /// true if United States locale, false if not.
        /// </value>
        bool IsUnitedStatesLocale { get; }

        /// <summary>
        /// Gets the locale.
        /// </summary>
        ///
        /// <value>
        /// The locale.
        /// </value>
        string Locale { get; }

        /// <summary>
        /// Gets the name of the country.
        /// </summary>
        ///
        /// <value>
        /// The name of the country.
        /// </value>
        string Name { get; }
    }
}
