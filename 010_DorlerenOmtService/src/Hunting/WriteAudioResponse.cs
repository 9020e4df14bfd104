/*
 * Serializable result of an audio write, holding the written audio file, which must not be null.
 */
using System;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Hunting
{
    /// <summary>
    /// Response result for write audio request.
    /// </summary>
    [DataContract]
    public class WriteAudioResponse
    {
        [DataMember(Order = 0, Name = "AudioFile")]
        private readonly AudioFile m_audioFile;
        public AudioFile AudioFile
        {
            get { return m_audioFile; }
        }

        /// <summary>
        /// Rejecting null here means every instance built through this constructor has a non-null
        /// AudioFile.
        /// </summary>
        public WriteAudioResponse(AudioFile audioFile)
        {
            if (audioFile == null)
            {
                throw new ArgumentNullException("audioFile");
            }
            m_audioFile = audioFile;
        }
    }
}
