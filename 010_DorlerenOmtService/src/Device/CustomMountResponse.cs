namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    /// Reports which storage the service remounted while handling a custom mount.
    /// </summary>
    public class CustomMountResponse
    {
        private readonly bool m_remountedVolume;
        private readonly bool m_remountedSd;

        /// <summary>
        /// Determines whether or not the service remounted the volume
        /// </summary>
        public bool RemountedVolume
        {
            get { return m_remountedVolume; }
        }

        /// <summary>
        /// Determines whether or not the service remounted the SD card
        /// </summary>
        public bool RemountedSd
        {
            get { return m_remountedSd; }
        }

        /// <summary>
        /// Initializes a new instance of a <see cref="CustomMountResponse"/>
        /// </summary>
        public CustomMountResponse(bool remountedVolume, bool remountedSd)
        {
            m_remountedVolume = remountedVolume;
            m_remountedSd = remountedSd;
        }
    }
}
