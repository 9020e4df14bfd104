using Dorleren.Omt.Service.Device;
using System.Collections.Generic;

namespace Dorleren.Omt.Service.Operation.FileTransfer
{
    /// <summary>
    /// Destination lists are null until a caller assigns them; the request sets no defaults.
    /// </summary>
    public class WriteFilesRequest
    {
        public IDetailedDevice Device { get; set; }
        public List<DownloadDestination> DownloadDestinations { get; set; }
        public List<DataDestination> DataDestinations { get; set; }
    }

    public class DriveInfoRequest
    {
        public IDetailedDevice Device { get; set; }
    }
}
