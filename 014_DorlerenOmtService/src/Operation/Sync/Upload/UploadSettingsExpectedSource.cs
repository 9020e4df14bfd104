using Dorleren.Omt.Device.DataTypes;
using Newtonsoft.Json;

namespace Dorleren.Omt.Service.Operation.Sync.Upload
{
    /// <summary>
    /// A place on the device where the upload settings expect files of a data type that the
    /// device itself does not list.
    /// </summary>
    public class UploadSettingsExpectedSource
    {
        [JsonProperty("DataTypeName")]
        public string DataTypeName { get; set; }
        [JsonProperty("Path")]
        public string Path { get; set; }
        [JsonProperty("FileExtension")]
        public string FileExtension { get; set; }

        public DeviceDataType ConvertToDeviceDataType()
        {
            return new DeviceDataType(DataTypeName, Path, null, FileExtension, null, TransferDirectionType.OutputFromUnit, null, null, false);
        }
    }
}
