/*
 * Settable input holding only the device whose drive details are requested.
 */
using Dorleren.Omt.Service.Device;

namespace Dorleren.Omt.Service.Operation.FileTransfer
{
    public class DriveInfoRequest
    {
        public IDetailedDevice Device { get; set; }
    }
}
