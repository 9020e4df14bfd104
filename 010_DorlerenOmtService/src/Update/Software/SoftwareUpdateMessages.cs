/*
 * Defines the request for a device's software updates and the response that returns them in three
 * separate lists with a timestamp. The response copies each incoming sequence into its own list,
 * turns null into an empty list, and exposes only read-only wrappers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Utility;
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Update.Software
{
    public class SoftwareUpdateRequest
    {
        public IDevice Device { get; set; }
        public string Locale { get; set; }
        public RequestCacheLevel CacheLevel { get; set; }
    }

    /// <summary>
    /// Response with the list of updates available.
    /// </summary>
    [DataContract]
    [KnownType(typeof(SoftwareUpdate))]
    public class SoftwareUpdateResponse
    {
        /// <summary>
        /// The lists are typed by interface, so the KnownType attribute on the class lets the
        /// serializer write and read SoftwareUpdate elements.
        /// </summary>
        [DataMember(Order = 0, Name = "Updates")]
        private readonly List<ISoftwareUpdate> m_updates;
        /// <summary>
        /// Returned as IList, but the wrapper throws NotSupportedException on any change.
        /// </summary>
        public IList<ISoftwareUpdate> Updates { get { return m_updates.AsReadOnly(); } }

        [DataMember(Order = 1, Name = "Reinstalls")]
        private readonly List<ISoftwareUpdate> m_reinstalls;
        public IList<ISoftwareUpdate> Reinstalls { get { return m_reinstalls.AsReadOnly(); } }

        [DataMember(Order = 2, Name = "HuntingAudioFiles")]
        private readonly List<ISoftwareUpdate> m_huntingAudioFiles;
        public IList<ISoftwareUpdate> HuntingAudioFiles { get { return m_huntingAudioFiles.AsReadOnly(); } }

        [DataMember(Order = 3, Name = "TimeStamp")]
        private readonly System.DateTime m_timeStamp;
        public System.DateTime TimeStamp { get { return m_timeStamp; } }

        public SoftwareUpdateResponse(IEnumerable<ISoftwareUpdate> softwares, IEnumerable<ISoftwareUpdate> reinstalls, IEnumerable<ISoftwareUpdate> huntingAudioFiles, System.DateTime timeStamp)
        {
            // ToList copies the sequence, so later changes to the caller's collections do not
            // reach the response.
            m_updates = softwares != null ? softwares.ToList() : new List<ISoftwareUpdate>();
            m_reinstalls = reinstalls != null ? reinstalls.ToList() : new List<ISoftwareUpdate>();
            m_huntingAudioFiles = huntingAudioFiles != null ? huntingAudioFiles.ToList() : new List<ISoftwareUpdate>();
            m_timeStamp = timeStamp;
        }
    }
}
