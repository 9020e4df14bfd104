using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Utility;

namespace Dorleren.Omt.Service.Operation.FileTransfer
{
    /// <summary>
    /// Holds a request detail for delete a device file.
    /// </summary>
    public class DeleteFileRequest
    {
        /// <summary>
        /// The device from which to get the file.
        /// </summary>
        public IDevice Device { get; set; }

        /// <summary>
        /// Relative filepath referenced by MTP to be deleted
        /// </summary>
        public string FilePath { get; set; }
    }
}
