using System.Collections.Generic;

namespace Dorleren.Omt.Device.IO
{   
    /// <summary>
    /// Contains types of media and playlist files found on device.
    /// </summary>
    public class DeviceMediaContentTypes 
    {
        /// <summary>
        /// Extensions used by device to identify media files.
        /// </summary>
        public IEnumerable<string> MediaExtensions { get; }

        /// <summary>
        /// Extension used by device to identify playlist files.
        /// </summary>
        public IEnumerable<string> PlaylistExtensions { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceMediaContentTypes"/> class.
        /// </summary>
        /// <param name="mediaExtensions">Extensions used by device to identify music files.</param>
        /// <param name="playlistExtensions">Extensions used by device to identify playlist files.</param>
        public DeviceMediaContentTypes(
                IEnumerable<string> mediaExtensions,
                IEnumerable<string> playlistExtensions)
        {
            // Both sequences are stored as given, with no copy and no null check.
            MediaExtensions = mediaExtensions;
            PlaylistExtensions = playlistExtensions;
        }

        public void Deconstruct(out IEnumerable<string> mediaExtensions, out IEnumerable<string> playlistExtensions)
        {
            mediaExtensions = MediaExtensions;
            playlistExtensions = PlaylistExtensions;
        }
    }
}
