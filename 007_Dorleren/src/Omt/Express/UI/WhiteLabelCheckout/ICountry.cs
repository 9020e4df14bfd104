using System;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    /// <summary>
    /// Represents a class that has details about a country.
    /// </summary>
    public interface ICountry : Service.WhiteLabelCheckout.ICountry
    {
        /// <summary>
        /// Gets a value indicating whether or not the country used the united states locale.
        /// </summary>
        Boolean IsUnitedStatesLocale { get; }

        /// <summary>
        /// Gets the locale for the country.
        /// </summary>
        String Locale { get; }

        /// <summary>
        /// Gets the name for the country.
        /// </summary>
        String Name { get; }

        /// <summary>
        /// Gets the store url for the country.
        /// </summary>
        String StoreUrl { get; }
    }
}
