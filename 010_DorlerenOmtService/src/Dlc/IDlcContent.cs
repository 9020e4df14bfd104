using System.Collections.Generic;

using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Download;

namespace Dorleren.Omt.Service.Dlc
{
    /// <summary>
    /// Contains information about downloaded content.
    /// </summary>
    public interface IDlcContent
        : IDownloadable
    {
        /// <summary>
        /// Gets the data types for this content item.
        /// </summary>
        IReadOnlyList<string> DataTypes { get; }

        /// <summary>
        /// Gets the destination path.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="dataType">Type of the data.</param>
        /// <param name="volume">The volume.</param>
        string GetDestinationPath(IDevice device, DeviceDataType dataType, StorageLocation volume);
    }
}
