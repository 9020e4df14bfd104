/*
 * Holds a primary locale and an ordered, read-only list of secondary locales.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dorleren.Omt.Service.Operation.Language
{
    public class Locales
    {
        private readonly string m_primaryLocale;
        private readonly IReadOnlyList<string> m_secondaryLocales;

        public string PrimaryLocale
        {
            get { return m_primaryLocale; }
        }

        public IReadOnlyList<string> SecondaryLocales
        {
            get { return m_secondaryLocales; }
        }

        /// <summary>
        /// Leaves the primary locale null but sets the secondary list to empty, not null.
        /// </summary>
        public Locales()
        {
            m_secondaryLocales = new List<string>().AsReadOnly();
        }

        public Locales(string primaryLocale, IEnumerable<string> secondaryLocales)
        {
            // A null sequence counts as empty, and the values are copied, so later changes to the
            // source do not show through.
            secondaryLocales = secondaryLocales ?? Enumerable.Empty<string>();

            m_primaryLocale = primaryLocale;
            m_secondaryLocales = secondaryLocales.ToList().AsReadOnly();
        }

    }
}
