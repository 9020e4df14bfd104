/*
 * Downloadable content that lists its data types and computes its destination path on a device for
 * a data type and storage volume.
 */
using System.Collections.Generic;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Download;

namespace Dorleren.Omt.Service.Dlc
{
    public interface IDlcContent : IDownloadable
    {
        IReadOnlyList<string> DataTypes { get; }
        string GetDestinationPath(IDevice device, DeviceDataType dataType, StorageLocation volume);
    }
}
