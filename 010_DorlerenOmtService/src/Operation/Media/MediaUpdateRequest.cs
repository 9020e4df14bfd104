using System.Collections.Generic;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Media;

namespace Dorleren.Omt.Service.Operation.Media
{
    /// <summary>
    /// Represents a request to do a mass media update operation on an OMT device.
    /// </summary>
    public class MediaUpdateRequest
    {
        /// <summary>
        /// The media index must hold both the current and the previous commit.
        /// </summary>
        public IDetailedDevice Device { get; set; }

        /// <summary>
        /// The media index that was committed to (both this and previous).
        /// </summary>
        public MediaIndex Media { get; set; }

        /// <summary>
        /// The default media folders on a computer (Only Apple uses this. It will
        /// be ignored for Windows operations). We need this as an option because
        /// Apple uses a privileged exception for some reason and our process crashes
        /// when we attempt it.
        /// </summary>
        public List<string> DefaultMediaFolders { get; set; }

        /// <summary>
        /// The location of the Apple iTunes library xml file, generally found in
        /// /Users/{usename}/Music/iTunes/iTunes Media Library.xml.
        /// Should only be used on Apple.
        /// </summary>
        public string ITunesLibraryXmlLocation { get; set; }
    }
}
