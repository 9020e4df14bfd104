/*
 * Result of an enumeration: the files are copied into a list at construction, with null becoming
 * empty, and Files hands out a read-only view of that list.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dorleren.Omt.Service.Hunting
{
    public class EnumerateAudioResponse
    {
        private readonly List<AudioFile> m_files;

        public IReadOnlyList<AudioFile> Files
        {
            get { return m_files.AsReadOnly(); }
        }

        public EnumerateAudioResponse(IEnumerable<AudioFile> files)
        {
            m_files = files != null 
                          ? files.ToList() 
                          : Enumerable.Empty<AudioFile>().ToList();
        }
    }
}
