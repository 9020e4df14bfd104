/*
 * Identifies an application by locale, name and version. Two keys built separately from the same
 * three strings compare equal and hash alike, so they find the same entry in a dictionary-backed
 * cache.
 */
namespace Dorleren.Omt.Service.Update.Cache
{
    public class ApplicationCacheKey
    {
        private readonly string m_appName;
        private readonly string m_appVersion;
        private readonly string m_locale;

        public string AppName => m_appName;

        public string AppVersion => m_appVersion;

        public string Locale => m_locale;

        public ApplicationCacheKey(string locale, string appName, string appVersion)
        {
            m_locale = locale;
            m_appName = appName;
            m_appVersion = appVersion;
        }

        protected bool Equals(ApplicationCacheKey other)
        {
            return string.Equals(m_locale, other.m_locale) && string.Equals(m_appName, other.m_appName) && string.Equals(m_appVersion, other.m_appVersion);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Exact runtime type match is required, so an instance of a subclass never equals an
            // instance of this class, even with the same strings.
            if (obj.GetType() != GetType()) return false;
            return Equals((ApplicationCacheKey)obj);
        }

        /// <summary>
        /// Starts from 1 and folds in each string with multiplier 31, as
        /// 31*(31*(31+h(locale))+h(name))+h(version). All three strings must be non-null here,
        /// although Equals accepts nulls through string.Equals.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 1;
            hash = 31 * hash + Locale.GetHashCode();
            hash = 31 * hash + AppName.GetHashCode();
            hash = 31 * hash + AppVersion.GetHashCode();
            return hash;
        }
    }
}
