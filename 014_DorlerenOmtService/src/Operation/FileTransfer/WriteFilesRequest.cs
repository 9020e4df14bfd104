/*
 * Settable input for writing to a device: the device, plus lists of download destinations and
 * in-memory data destinations; WriteFitSettingsOperation fills only DataDestinations.
 */
#region Using Directives

using System.Collections.Generic;
using Dorleren.Omt.Service.Device;

#endregion

namespace Dorleren.Omt.Service.Operation.FileTransfer
{
    public class WriteFilesRequest
    {
        public IDetailedDevice Device { get; set; }
        public List<DownloadDestination> DownloadDestinations { get; set; }
        public List<DataDestination> DataDestinations { get; set; }
    }
}
