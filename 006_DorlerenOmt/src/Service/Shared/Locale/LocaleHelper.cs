using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace Dorleren.Omt.Service.Shared.Locale
{
    public static class LocaleHelper
    {
        public static string GetDorlerenLocale()
        {
            return GetDorlerenLocale(CultureInfo.CurrentCulture.Name);
        }

        /// <summary>The locale of the current culture, or of the current UI culture when uiCulture is true.</summary>
        public static string GetDorlerenLocale(bool uiCulture) => GetDorlerenLocale((uiCulture ? CultureInfo.CurrentUICulture : CultureInfo.CurrentCulture).Name);

        /// <summary>
        /// Converts .NET XX-YY locale to Dorleren's XX_YY format.
        /// Example: "en-US" to "en_US"
        /// </summary>
        public static string GetDorlerenLocale(this string locale)
        {
            if ( locale == null )
                return null;

            // A null input returns null. Names that are already delimited pass through, apart from
            // the dash-to-underscore swap.
            var dorlerenLocale = locale;
            // Only an undelimited name is treated as a Windows three-letter code; the match is
            // case-sensitive. An unknown code passes through unchanged. For example, "ENU" may
            // resolve to "en-US" and then become "en_US".
            if ( !locale.Contains( "-" ) && !locale.Contains( "_" ) )
            {
                // If the locale is passed in providing a 3-letter language code, look up the full name,
                // and then convert to locale name that we can handle.
                var culture = CultureInfo.GetCultures( CultureTypes.AllCultures )
                    .Where( x => x.ThreeLetterWindowsLanguageName.Equals( locale ) )
                    .FirstOrDefault( x => x.Name.Contains( "-" ) );
                if ( culture != null )
                    dorlerenLocale = culture.Name;
            }
            dorlerenLocale = dorlerenLocale.Replace( "-", "_" );

            return dorlerenLocale;
        }

        public static string NormalizeLocale( string fullLocale )
        {
            if ( fullLocale != null )
            {
                // Tries the full lowercase form first, then the two-letter language prefix; for
                // example, "pt-BR" gives "pt_br" and "de-AT" gives "de". Returns null when neither
                // form matches.
                fullLocale = fullLocale.Replace( '-', '_' ).ToLowerInvariant();
                if ( LocaleDisplayNames.ContainsKey( fullLocale ) )
                    return fullLocale;

                if ( fullLocale.Length > 2 && fullLocale[2] == '_' )
                {
                    fullLocale = fullLocale.Substring( 0, 2 );
                    if ( LocaleDisplayNames.ContainsKey( fullLocale ) )
                        return fullLocale;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns what gets displayed within the UI, or the Dorleren Connect Web portal for this locale.
        ///
        /// For languages that are not found within the dictionary, the language argument is returned.
        /// </summary>
        public static string GetLocaleDisplayName( this string locale )
        {
            // Throws on null. Input should already be normalized, since "pt-BR" with a dash is not
            // a key and would be returned as is.
            locale = locale.ToLowerInvariant();

            if (!LocaleDisplayNames.TryGetValue(locale, out var localeDisplayName))
            {
                localeDisplayName = locale;
            }

            return localeDisplayName;
        }

        private static readonly Dictionary<string, string> LocaleDisplayNames = new Dictionary<string, string>
        {
            { "af", "Afrikaans" },
            { "ar", "العربية" },
            { "bg", "български" },
            { "ca", "Català" },
            { "cs", "Česky" },
            { "da", "Dansk" },
            { "de", "Deutsch" },
            { "el", "Ελληνικά" },
            { "en", "English" },
            { "es", "Español" },
            { "et", "Eesti" },
            { "fa", "فارسی" },
            { "fi", "Suomi" },
            { "fr", "Français" },
            { "he", "עברית" },
            { "hr", "Hrvatski" },
            { "hu", "Magyar" },
            { "id", "Bahasa Indonesia" },
            { "is", "Íslenska" },
            { "it", "Italiano" },
            { "ja", "日本語" },
            { "ko", "한국어" },
            { "lb", "Lëtzebuergesch" },
            { "lt", "Lietuvių" },
            { "lv", "Latviešu" },
            { "ms", "Bahasa Melayu" },
            { "nb", "Norsk Bokmål" },
            { "nl", "Nederlands" },
            { "nn", "Norsk Bokmål" },
            { "no", "Norsk" },
            { "pl", "Polski" },
            { "pt", "Português (Portugal)" },
            { "pt_br", "Português (Brasil)" },
            { "pt_pt", "Português (Portugal)" },
            { "ro", "Română" },
            { "ru", "Pусский" },
            { "sk", "Slovenčina" },
            { "sl", "Slovenski" },
            { "sr", "Cрпски" },
            { "sv", "Svenska" },
            { "th", "ไทย" },
            { "tr", "Türkçe" },
            { "vi_vn", "Vietnamese" },
            { "zh_cn", "简体中文" },
            { "zh_tw", "繁體中文" }
        };
    }
}
