/*
 * Serializable, read-only list of audio files returned from an enumeration.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Hunting
{
    /// <summary>
    /// Hunting audio query response.
    /// </summary>
    [DataContract]
    public class EnumerateAudioResponse
    {
        /// <summary>
        /// The private field, not the read-only property, is serialized under the contract name
        /// Files.
        /// </summary>
        [DataMember(Order = 0, Name = "Files")]
        private readonly List<AudioFile> m_files;

        public IReadOnlyList<AudioFile> Files
        {
            get { return m_files.AsReadOnly(); }
        }

        public EnumerateAudioResponse(IEnumerable<AudioFile> files)
        {
            // Null input gives an empty list; otherwise the sequence is copied, so later changes
            // to the source are not seen.
            m_files = files != null ? files.ToList() : Enumerable.Empty<AudioFile>().ToList();
        }
    }
}
