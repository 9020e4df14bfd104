/*
 * Holds one primary locale and a read-only list of secondary locales, both fixed once constructed.
 */
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Update.Language;
using NLog;

namespace Dorleren.Omt.Service.Operation.Language
{
    public class Locales
    {
        private readonly string m_primaryLocale;

        private readonly IReadOnlyList<string> m_secondaryLocales;

        public string PrimaryLocale => m_primaryLocale;

        public IReadOnlyList<string> SecondaryLocales => m_secondaryLocales;

        public Locales()
        {
            // The default has a null primary locale and an empty secondary list, so
            // SecondaryLocales is never null.
            m_secondaryLocales = new List<string>().AsReadOnly();
        }

        public Locales(string primaryLocale, IEnumerable<string> secondaryLocales)
        {
            // A null secondary sequence becomes empty, and the values are copied into a new list,
            // so later changes to the caller's sequence don't show here.
            secondaryLocales = secondaryLocales ?? Enumerable.Empty<string>();
            m_primaryLocale = primaryLocale;
            m_secondaryLocales = secondaryLocales.ToList().AsReadOnly();
        }
    }
}
