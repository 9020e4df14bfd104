/*
 * Bundles the software updates and additional content of one language pack under a single update
 * key, and maps raw locale strings onto the locales that language packs support. The constructor
 * derives the key from the display name and the item count, and gathers the EULA list from the
 * software updates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static Dorleren.Omt.Service.Utility.UriExtensions;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Update.Software;
using Dorleren.Omt.Service.Update.Map;

namespace Dorleren.Omt.Service.Update.Language
{
    /// <summary>
    /// Composite list of all downloadable content for a language pack.
    /// </summary>
    public class LanguagePackUpdate : IUpdate
    {
        private readonly IUpdateKey m_updateKey;
        private readonly string m_displayName;
        private readonly List<Uri> m_eulaUrls;
        private readonly List<ISoftwareUpdate> m_softwareUpdates;
        private readonly List<IAdditionalContent> m_additions;

        public IUpdateKey UpdateKey { get { return m_updateKey; } }
        public string DisplayName { get { return m_displayName; } }
        public IReadOnlyList<Uri> EulaUrls { get { return m_eulaUrls.AsReadOnly(); } }
        public IReadOnlyList<ISoftwareUpdate> SoftwareUpdates { get { return m_softwareUpdates.AsReadOnly(); } }
        public IReadOnlyList<IAdditionalContent> Additions { get { return m_additions.AsReadOnly(); } }

        /// <summary>
        /// displayName must be non-null because it is upper-cased. Null update or addition
        /// sequences become empty lists.
        /// </summary>
        public LanguagePackUpdate(string displayName, IEnumerable<ISoftwareUpdate> softwareUpdates, IEnumerable<IAdditionalContent> additions)
        {
            softwareUpdates = softwareUpdates ?? Enumerable.Empty<ISoftwareUpdate>();
            m_softwareUpdates = softwareUpdates.ToList();
            additions = additions ?? Enumerable.Empty<IAdditionalContent>();
            m_additions = additions.ToList();

            // Example: displayName "de" with two software updates and one addition gives "DE.3",
            // and UpdateKey adds the type prefix, giving Id "LanguagePack.DE.3". Adding or
            // removing an item changes the key.
            var versionString = string.Format("{0}.{1}", displayName.ToUpper(), m_softwareUpdates.Count + m_additions.Count);
            m_updateKey = new UpdateKey(UpdateType.LanguagePack, versionString);

            // Only software updates contribute EULA links; additions add none here.
            m_eulaUrls = m_softwareUpdates.SelectMany(x => x.EulaUrls).ToList();
            m_displayName = displayName;
        }

        /// <summary>
        /// Normalizes a locale to one of the supported language pack locales, falling back
        /// to its two letter language code.
        ///
        /// Return null if locale is no valid, null or empty.
        /// </summary>
        /// <param name="locale">The locale to normalize.</param>
        /// <returns>The normalized locale or null if not normalizable.</returns>
        public static string NormalizeLocale(string locale)
        {
            if (!string.IsNullOrEmpty(locale))
            {
                // Hyphens become underscores and the lookup is lower-cased, but the returned
                // string keeps the caller's casing. "pt-BR" returns "pt_BR". "de-AT" misses the
                // full match and falls back to "de". "eng" returns null because its third
                // character is not an underscore. Plain "vi" returns null because only "vi_vn" is
                // listed.
                locale = locale.Replace('-', '_');

                if (s_locales.Contains(locale.ToLowerInvariant()))
                {
                    return locale;
                }

                if (locale.Length > 2 && locale[2] == '_')
                {
                    locale = locale.Substring(0, 2);
                    if (s_locales.Contains(locale.ToLowerInvariant()))
                    {
                        return locale;
                    }
                }
            }

            return null;
        }

        private static readonly HashSet<string> s_locales = new HashSet<string>() { "af", "ar", "bg", "ca", "cs", "da", "de", "el", "en", "es",
            "et", "fa", "fi", "fr", "he", "hr", "hu", "id", "is", "it", "ja", "ko", "lb", "lt", "lv", "ms", "nb", "nl",
            "nn", "no", "pl", "pt", "pt_br", "pt_pt", "ro", "ru", "sk", "sl", "sr", "sv", "th", "tr", "uk", "vi_vn",
            "zh_cn", "zh_tw" };
    }
}
