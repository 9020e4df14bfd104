namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    /// Custom mount response.
    /// </summary>
    public class CustomMountResponse
    {
        /// <summary>
        /// Whether the volume was remounted.
        /// </summary>
        private readonly bool m_remountedVolume;

        /// <summary>
        /// Whether the SD card was remounted.
        /// </summary>
        private readonly bool m_remountedSd;

        /// <summary>
        /// Whether the Volume was remounted.
        /// </summary>
        public bool RemountedVolume => m_remountedVolume;

        /// <summary>
        /// Whether the SD card was remounted.
        /// </summary>
        public bool RemountedSd => m_remountedSd;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="remountedVolume"></param>
        /// <param name="remountedSd"></param>
        public CustomMountResponse(
            bool remountedVolume,
            bool remountedSd)
        {
            // Each flag is fixed at construction; the response has no setters.
            m_remountedVolume = remountedVolume;
            m_remountedSd = remountedSd;
        }
    }
}
