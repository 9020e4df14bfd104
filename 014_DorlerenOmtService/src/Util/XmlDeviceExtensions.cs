/*
 * Answers capability questions about a device from its XML description by looking up named data
 * types in its mass storage mode.
 */
namespace Dorleren.Omt.Service.Util
{
    using System.Linq;

    using DeviceXmlUtil;

    using DataType = DeviceXmlUtil.DataType;

    public static class XmlDeviceExtensions
    {
        public static DataType.File GetDataType(this XmlDevice device, string dataType, TransferDirection direction)
        {
            // attempt to find the matching data type
            var dt = device.MassStorageMode.DataTypes.TryGetValue(dataType, out DataType output);
            if (dt)
            {
                // if exists, determine if it supports the direction
                return output.Files.FirstOrDefault(i => i.TransferDirection.HasFlag(direction));
            }
            // A data type missing from the device also gives null rather than an exception.
            return null;
        }

        public static bool SupportsMusic(this XmlDevice xmlDevice)
        {
            return xmlDevice.MassStorageMode.DataTypes.ContainsKey("MEDIA_TRACK");
        }
        public static bool SupportsTrueUp(this XmlDevice xmlDevice)
        {
            // The key is the FIT name taken from the shared FitDataTypes table for the track
            // directory type.
            return xmlDevice.MassStorageMode.DataTypes.ContainsKey(Omt.Device.DataTypes.Constants.FitDataTypes[Omt.Device.DataTypes.FitDataType.TrackDirectory].FitName);
        }
        public static bool SupportsSafetyCamera(this XmlDevice xmlDevice)
        {
            return xmlDevice.MassStorageMode.DataTypes.ContainsKey("Safety_Cameras_PROM_Provider_1");
        }
        public static bool SupportsConnectIqApps(this XmlDevice xmlDevice)
        {
            // Any one of these five data types is enough for a true result.
            return xmlDevice.MassStorageMode.DataTypes.ContainsKey("IQWatchApps")
                || xmlDevice.MassStorageMode.DataTypes.ContainsKey("IQDataFields")
                || xmlDevice.MassStorageMode.DataTypes.ContainsKey("IQWatchFaces")
                || xmlDevice.MassStorageMode.DataTypes.ContainsKey("IQWidgets")
                || xmlDevice.MassStorageMode.DataTypes.ContainsKey("IQAudioContentApps");
        }
        public static bool SupportsGarage(this XmlDevice xmlDevice)
        {
            return xmlDevice.MassStorageMode.DataTypes.ContainsKey("Vehicle") || xmlDevice.MassStorageMode.DataTypes.ContainsKey("Voices");
        }
    }
}
