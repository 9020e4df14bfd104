/*
 * Caller-facing input for a media operation: target device, media index, default media folders and
 * iTunes library XML location, all settable.
 */
using System.Collections.Generic;
using Dorleren.Omt.Service.Device;


namespace Dorleren.Omt.Service.Operation.Media
{
    public class MediaUpdateRequest
    {
        public IDetailedDevice Device { get; set; }


        public Service.Media.MediaIndex Media { get; set; }


        public List<string> DefaultMediaFolders { get; set; }


        public string ITunesLibraryXmlLocation { get; set; }
    }
}
