/*
 * Result of a write operation, carrying the AudioFile it reports; construction rejects a null
 * file.
 */
using System;

namespace Dorleren.Omt.Service.Hunting
{
    public class WriteAudioResponse
    {
        private readonly AudioFile m_audioFile;

        public AudioFile AudioFile
        {
            get { return m_audioFile; }
        }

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
