/*
 * Identifies a language pack by unit id and locale. Keys are equal when both values match and the
 * runtime types are identical.
 */
namespace Dorleren.Omt.Service.Update.Cache
{
    using System;
    using System.Net.Http;

    using Dorleren.Omt.Service.Utility;

    public class LanguagePackCacheKey
    {
        private readonly long m_unitId;
        private readonly string m_locale;

        public long UnitId => m_unitId;

        public string Locale => m_locale;

        public LanguagePackCacheKey(long unitId, string locale)
        {
            m_unitId = unitId;
            m_locale = locale;
        }

        protected bool Equals(LanguagePackCacheKey other)
        {
            // string.Equals treats two null locales as equal, and the hash below matches this by
            // mapping a null locale to 0.
            return m_unitId == other.m_unitId && string.Equals(m_locale, other.m_locale);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((LanguagePackCacheKey)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The unit id hash is multiplied by 397 before XOR with the locale hash. Unchecked
                // lets that product wrap instead of throwing in a checked build.
                return (m_unitId.GetHashCode() * 397) ^ (m_locale != null ? m_locale.GetHashCode() : 0);
            }
        }
    }
}
