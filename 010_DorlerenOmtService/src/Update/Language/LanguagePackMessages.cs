/*
 * Carries a request for language packs for one device and locale, and the response that lists the
 * matching LanguagePackUpdate items with a timestamp. Both classes hold their data in private
 * fields marked as data members, so the serializer fills those fields directly and the public
 * properties only read them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Service.Utility;

namespace Dorleren.Omt.Service.Update.Language
{
    /// <summary>
    /// The known types let the serializer handle the interface-typed Device field when it holds one
    /// of these two concrete device classes.
    /// </summary>
    [DataContract]
    [KnownType(typeof(DorlerenDevice))]
    [KnownType(typeof(Dorleren.Omt.Service.Device.DetailedDevice))]
    public class LanguagePackRequest
    {
        [DataMember(Order = 0, Name = "Device")]
        private readonly IDevice m_device;

        [DataMember(Order = 1, Name = "Locale")]
        private readonly string m_locale;

        [DataMember(Order = 2, Name = "CacheLevel")]
        private RequestCacheLevel m_cacheLevel;

        public IDevice Device { get { return m_device; } }

        public string Locale { get { return m_locale; } }

        public RequestCacheLevel CacheLevel { get { return m_cacheLevel; } }

        /// <summary>
        /// When no cache level is given, the request allows cached data.
        /// </summary>
        public LanguagePackRequest(IDevice device, string locale, RequestCacheLevel cacheLevel = RequestCacheLevel.AllowCache)
        {
            m_device = device;
            m_locale = locale;
            m_cacheLevel = cacheLevel;
        }
    }

    /// <summary>
    /// Contains the list of Language Pack updates available. There can be
    /// multiple in 1 response since the response can contain all languages base map
    /// languages and the update makes use of a proper locale filter.
    /// </summary>
    [DataContract]
    public class LanguagePackResponse
    {
        [DataMember(Order = 0, Name = "Updates")]
        private readonly List<LanguagePackUpdate> m_updates;
        public IReadOnlyList<LanguagePackUpdate> Updates { get { return m_updates.AsReadOnly(); } }

        [DataMember(Order = 1, Name = "TimeStamp")]
        private readonly DateTime m_timeStamp;
        public DateTime TimeStamp { get { return m_timeStamp; } }


        /// <summary>
        /// A null sequence becomes an empty list. The sequence is copied with ToList, so Updates
        /// never exposes the caller's collection, and its read-only wrapper cannot change the
        /// stored list.
        /// </summary>
        public LanguagePackResponse(IEnumerable<LanguagePackUpdate> languagePacks, DateTime timeStamp)
        {
            languagePacks = languagePacks ?? Enumerable.Empty<LanguagePackUpdate>();
            m_updates = languagePacks.ToList();
            m_timeStamp = timeStamp;
        }
    }
}
