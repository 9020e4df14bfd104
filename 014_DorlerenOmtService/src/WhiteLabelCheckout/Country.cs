using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.WhiteLabelCheckout
{
    /// <summary>
    /// Represents a country.
    /// </summary>
    [DataContract]
    public sealed class Country : ICountry, IExtensibleDataObject
    {
        /// <summary>
        /// The comparison is ordinal and case-sensitive, so "en-us" does not count as the United
        /// States locale.
        /// </summary>
        private const string UnitedStatesLocale = "en-US";

        /// <summary>
        /// Gets the locale.
        /// </summary>
        [DataMember(Order = 0, Name = nameof(Locale))]
        private readonly string m_locale;

        /// <summary>
        /// Gets the name.
        /// </summary>
        [DataMember(Order = 1, Name = nameof(Name))]
        private readonly string m_name;

        /// <inheritdoc />
        public string Locale => m_locale;

        /// <inheritdoc />
        public string Name => m_name;

        /// <inheritdoc />
        public bool IsUnitedStatesLocale => m_locale == UnitedStatesLocale;

        /// <inheritdoc />
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Initializes the instance.
        /// </summary>
        /// <param name="locale">The locale.</param>
        /// <param name="name">The name.</param>
        public Country(string locale, string name)
        {
            m_locale = locale;
            m_name = name;
        }
    }
}
