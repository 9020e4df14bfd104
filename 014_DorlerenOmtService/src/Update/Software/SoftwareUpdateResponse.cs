/*
 * Holds the result of a software update lookup: lists of updates, reinstalls and hunting audio
 * files, plus a timestamp. The constructor copies each input sequence into its own list and uses
 * an empty list for null. So the list properties never return null, and later changes to the
 * caller's sequences are not seen here.
 */
namespace Dorleren.Omt.Service.Update.Software
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class SoftwareUpdateResponse
    {
        readonly List<ISoftwareUpdate> m_updates;
        readonly List<ISoftwareUpdate> m_reinstalls;
        readonly DateTime m_timeStamp;
        readonly List<ISoftwareUpdate> m_huntingAudioFiles;

        /// <summary>
        /// Each property returns a read-only wrapper over the stored list, so callers cannot add or
        /// remove entries.
        /// </summary>
        public IList<ISoftwareUpdate> Updates => m_updates.AsReadOnly();

        public IList<ISoftwareUpdate> Reinstalls => m_reinstalls.AsReadOnly();

        public IList<ISoftwareUpdate> HuntingAudioFiles => m_huntingAudioFiles.AsReadOnly();

        public DateTime TimeStamp => m_timeStamp;

        public SoftwareUpdateResponse(IEnumerable<ISoftwareUpdate> softwares, IEnumerable<ISoftwareUpdate> reinstalls, IEnumerable<ISoftwareUpdate> huntingAudioFiles, DateTime timeStamp)
        {
            m_updates = (softwares != null) ? softwares.ToList() : new List<ISoftwareUpdate>();
            m_reinstalls = (reinstalls != null) ? reinstalls.ToList() : new List<ISoftwareUpdate>();
            m_huntingAudioFiles = (huntingAudioFiles != null) ? huntingAudioFiles.ToList() : new List<ISoftwareUpdate>();
            m_timeStamp = timeStamp;
        }
    }
}
