/*
 * Describes a country by locale and display name as a serializable object that keeps unknown
 * members in ExtensionData.
 */
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.WhiteLabelCheckout
{
    [DataContract]
    public sealed class Country : ICountry, IExtensibleDataObject
    {
        private const string UnitedStatesLocale = "en-US";

        [DataMember(Order = 0, Name = "Locale")]
        private readonly string m_locale;

        [DataMember(Order = 1, Name = "Name")]
        private readonly string m_name;

        public string Locale { get { return m_locale; } }

        public string Name { get { return m_name; } }

        /// <summary>
        /// This is an exact, case-sensitive match, so "en-us", "en_US" or a null locale give false.
        /// </summary>
        public bool IsUnitedStatesLocale { get { return m_locale == UnitedStatesLocale; } }

        #region Extra
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion

        public Country(string locale, string name)
        {
            m_locale = locale;
            m_name = name;
        }

    }
}
