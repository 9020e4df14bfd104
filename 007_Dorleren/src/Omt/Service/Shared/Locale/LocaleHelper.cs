using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Dorleren.Omt.Service.Shared.Locale
{
    /// <summary>
    /// Helper class with a single static function to normalize and return the current locale.
    /// </summary>
    public static class LocaleHelper
    {
        /// <summary>
        /// Obtain and normalize the current culture. The normalization process is refined in GetDorlerenLocale(string
        /// locale) function.
        /// </summary>
        /// <returns>
        /// Normalized locale string.
        /// </returns>
        public static string GetDorlerenLocale()
        {
            return GetDorlerenLocale(CultureInfo.CurrentCulture.Name);
        }

        /// <summary>
        /// Convert the provided locale string to be the in the format needed by Dorleren map server: XX_YY, where XX is
        /// lanaguage and YY is region code.
        /// </summary>
        /// <param name="locale"></param>
        /// <returns></returns>
        public static string GetDorlerenLocale(string locale)
        {
            if (locale == null)
            {
                return null;
            }

            var dorlerenLocale = locale;
            // A bare three-letter Windows language name, for example "ENU", is looked up to find a
            // culture with a region, such as "en-US"; anything already holding a separator is left
            // as is.
            if (!locale.Contains("-") && !locale.Contains("_"))
            {
                // culture name does not contain the LanguageSubTag, let's loop through the cultures
                // and find one whose three letter Windows language name is the locale and whose name has a region
                var cultureInfo = CultureInfo.GetCultures(CultureTypes.AllCultures).Where(x => x.ThreeLetterWindowsLanguageName.Equals(locale)).FirstOrDefault(x => x.Name.Contains("-"));
                if (cultureInfo != null)
                {
                    // If no culture matches, the input is returned unchanged apart from the
                    // separator swap below.
                    dorlerenLocale = cultureInfo.Name;
                }
            }

            // The server expects underscores, so "en-US" becomes "en_US"; letter case is kept.
            dorlerenLocale = dorlerenLocale.Replace("-", "_");
            return dorlerenLocale;
        }

        /// <summary>
        /// Normalize locale string.
        /// </summary>
        /// <param name="fullLocale">Full locale name, may contain region.</param>
        /// <returns>Normalized locale name</returns>
        public static string NormalizeLocale(string fullLocale)
        {
            if (fullLocale != null)
            {
                // Lower-casing and swapping the separator match the table keys, so "pt-BR" becomes
                // "pt_br".
                fullLocale = fullLocale.Replace('-', '_').ToLowerInvariant();
                if (LocaleDisplayNames.ContainsKey(fullLocale))
                {
                    return fullLocale;
                }

                // Falls back to the two-letter language, so "de_at" becomes "de"; a language
                // absent from the table, or a null input, gives null.
                if (fullLocale.Length > 2 && fullLocale[2] == '_')
                {
                    fullLocale = fullLocale.Substring(0, 2);
                    if (LocaleDisplayNames.ContainsKey(fullLocale))
                    {
                        return fullLocale;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the locale's display name.
        /// </summary>
        public static string GetLocaleDisplayName(string locale)
        {
            // Throws on a null locale; an unknown locale is returned lower-cased as its own
            // display name.
            locale = locale.ToLowerInvariant();
            if (!LocaleDisplayNames.TryGetValue(locale, out string result))
            {
                result = locale;
            }

            return result;
        }

        /// <summary>
        /// List of all locales supported by Express, with their localized display name.
        /// Entries with "culture neutral" TWO-LETTER ISO 639-1 Codes must be supported by Edge devices and Dorleren Maps.
        /// Make sure to always update the Localization project whenever adding new locales to Express.
        /// </summary>
        private static readonly Dictionary<string, string> LocaleDisplayNames = new Dictionary<string, string>
        {
            { "af", "Afrikaans" },
            { "ar", "\u0627\u0644\u0639\u0631\u0628\u064a\u0629" }, // العربية
            { "bg", "\u0431\u044a\u043b\u0433\u0430\u0440\u0441\u043a\u0438" }, // български
            { "ca", "Català" },
            { "cs", "Česky" },
            { "da", "Dansk" },
            { "de", "Deutsch" },
            { "el", "\u0395\u03bb\u03bb\u03b7\u03bd\u03b9\u03ba\u03ac" }, // Ελληνικά
            { "en", "English" },
            { "es", "Español" },
            { "et", "Eesti" },
            { "fa", "\u0641\u0627\u0631\u0633\u06cc" }, // فارسی
            { "fi", "Suomi" },
            { "fr", "Français" },
            { "he", "\u05e2\u05d1\u05e8\u05d9\u05ea" }, // עברית
            { "hr", "Hrvatski" },
            { "hu", "Magyar" },
            { "id", "Bahasa Indonesia" },
            { "is", "Íslenska" },
            { "it", "Italiano" },
            { "ja", "\u65e5\u672c\u8a9e" }, // 日本語
            { "ko", "\ud55c\uad6d\uc5b4" }, // 한국어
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
            { "ru", "\u0420\u0443\u0441\u0441\u043a\u0438\u0439" }, // Pусский
            { "sk", "Slovenčina" },
            { "sl", "Slovenski" },
            { "sr", "\u0441\u0440\u043f\u0441\u043a\u0438" }, // Cрпски
            { "sv", "Svenska" },
            { "th", "\u0e44\u0e17\u0e22" }, // ไทย
            { "tr", "Türkçe" },
            { "vi_vn", "Vietnamese" },
            { "zh_cn", "简体中文" },
            { "zh_tw", "繁體中文" },
        };
    }
}
