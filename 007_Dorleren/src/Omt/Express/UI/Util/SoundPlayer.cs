using System;
using NLog;

namespace Dorleren.Omt.Express.UI.Util
{
    /// <summary>
    /// Plays one wave file on the computer, such as a hunting sound before it is sent to a device.
    /// </summary>
    public class SoundPlayer : ISoundPlayer
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly System.Media.SoundPlayer m_player;

        public SoundPlayer(string soundLocation)
        {
            m_player = new System.Media.SoundPlayer(soundLocation);
        }

        /// <summary>Returns false when the file can't be read or played.</summary>
        public bool TryPlay()
        {
            try
            {
                m_player.Play();
                return true;
            }
            catch (Exception ex)
            {
                Logger.Warn(ex, "Unable to play sound {0}", m_player.SoundLocation);
                return false;
            }
        }

        public void Stop() => m_player.Stop();
    }
}
