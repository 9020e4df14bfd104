/*
 * Bundles the inputs for a language pack lookup: the device, the locale and a cache level that
 * defaults to AllowCache. The constructor sets all three, and the class exposes them only through
 * read-only properties.
 */
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Utility;

namespace Dorleren.Omt.Service.Update.Language
{
    public class LanguagePackRequest
    {
        private readonly IDevice           m_device;
        private readonly string            m_locale;
        private          RequestCacheLevel m_cacheLevel;
        
        public IDevice           Device     => m_device;
        public string            Locale     => m_locale;
        public RequestCacheLevel CacheLevel => m_cacheLevel;
        public LanguagePackRequest( IDevice device, string locale, RequestCacheLevel cacheLevel = RequestCacheLevel.AllowCache ) 
        {
            m_device = device;
            m_locale = locale;
            m_cacheLevel = cacheLevel;
        }
    }
}
