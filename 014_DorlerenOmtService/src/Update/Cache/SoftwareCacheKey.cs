/*
 * Identifies a software lookup by unit id, the device description XML string and locale. Two keys
 * match only when all three are equal. The XML is compared as an exact string, so any textual
 * difference gives a separate key.
 */
namespace Dorleren.Omt.Service.Update.Cache
{
    public class SoftwareCacheKey
    {
        private readonly long m_unitId;
        private readonly string m_deviceXml;
        private readonly string m_locale;

        public long UnitId => m_unitId;

        public string DeviceXml => m_deviceXml;

        public string Locale => m_locale;

        public SoftwareCacheKey(long unitId, string deviceXml, string locale)
        {
            m_unitId = unitId;
            m_deviceXml = deviceXml;
            m_locale = locale;
        }

        public override int GetHashCode()
        {
            const int prime = 31;
            int result = 1;
            result = (prime * result) + UnitId.GetHashCode();
            // Computes 31*(31*(31+h(unitId))+h(xml))+h(locale). DeviceXml and Locale must both be
            // non-null, or hashing cannot proceed.
            result = (prime * result) + DeviceXml.GetHashCode();
            result = (prime * result) + Locale.GetHashCode();
            return result;
        }

        public bool Equals(SoftwareCacheKey other)
        {
            if (other == null)
            {
                return false;
            }

            // The == operator on strings compares by value, so equal text from different instances
            // matches.
            return UnitId == other.UnitId && DeviceXml == other.DeviceXml && Locale == other.Locale;
        }

        public override bool Equals(object obj)
        {
            // The as cast turns foreign types into null, which the typed overload reports as not
            // equal.
            return Equals(obj as SoftwareCacheKey);
        }
    }
}
