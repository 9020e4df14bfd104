/*
 * Settable pair of a device and a file path for a delete request.
 */
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Operation.FileTransfer
{
    public class DeleteFileRequest
    {
        public IDevice Device { get; set; }

        public string FilePath { get; set; }
    }
}
