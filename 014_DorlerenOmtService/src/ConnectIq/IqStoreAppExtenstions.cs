/*
 * Works out where a store app's settings file lives on a device.
 */
using System.IO;
using System.Linq;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Util.IO;

namespace Dorleren.Omt.Service.ConnectIq
{
    public static class IqStoreAppExtenstions
    {
        /// <summary>
        /// Returns an empty string when the device has no IQAppsSettingsFile data type. Otherwise
        /// it takes the first entry, swaps the app file's extension for that entry's (APP1.PRG with
        /// .SET gives APP1.SET), and joins the result to the entry's folder.
        /// </summary>
        public static string GetSettingsFilePath(this IqStoreApp app, IDetailedDevice device)
        {
            var fileName = app.FileName;
            var settingsFilePath = string.Empty;
            if (device.DataTypes.Contains("IQAppsSettingsFile"))
            {
                var deviceDataType = device.DataTypes["IQAppsSettingsFile"].First();
                fileName = Path.ChangeExtension(fileName, deviceDataType.FileExtension);
                settingsFilePath = PathUtil.SafeCombine(deviceDataType.FilePath, fileName);
            }
            return settingsFilePath;
        }
    }
}
