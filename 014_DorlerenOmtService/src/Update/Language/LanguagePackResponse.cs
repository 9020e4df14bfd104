/*
 * Holds the language pack updates returned for a request together with the time stamp supplied
 * alongside them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorleren.Omt.Service.Update.Language
{
    public class LanguagePackResponse
    {
        private readonly List<LanguagePackUpdate> m_updates;
        private readonly DateTime m_timeStamp;
        
        
        public IReadOnlyList<LanguagePackUpdate> Updates => m_updates.AsReadOnly();
        public DateTime TimeStamp => m_timeStamp;

        public LanguagePackResponse( IEnumerable<LanguagePackUpdate> languagePacks, DateTime timeStamp )
        {
            // A null sequence becomes an empty list, so Updates is never null. ToList copies the
            // items, so later changes to the caller's sequence don't show through.
            languagePacks = languagePacks ?? Enumerable.Empty<LanguagePackUpdate>();
            m_updates   = languagePacks.ToList();
            m_timeStamp = timeStamp;
        }
    }
}
