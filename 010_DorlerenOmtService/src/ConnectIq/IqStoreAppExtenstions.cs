using System;
using System.IO;
using System.Linq;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Util.IO;

namespace Dorleren.Omt.Service.ConnectIq
{
    /// <summary>
    /// <see cref="IqStoreApp"/> extensions
    /// </summary>
    public static class IqStoreAppExtenstions
    {
        /// <summary>
        /// Gets settings file path for the <paramref name="app"/> and the <paramref name="device"/>
        /// </summary>
        /// <param name="app">Application to get path for</param>
        /// <param name="device">Device to get path for</param>
        /// <returns>Full path to the settings file of the <paramref name="app"/> on the <paramref name="device"/></returns>
        public static string GetSettingsFilePath(this IqStoreApp app, IDetailedDevice device)
        {
            // Starts from the app's own file name, which always has a non-blank value because the
            // constructor enforces it.
            string settingsFileName = app.FileName;
            // Stays empty when the device does not list the settings data type, so callers must
            // treat an empty result as having no settings file.
            var settingsFilePath = string.Empty;

            if (((IDevice)device).DataTypes.Contains("IQAppsSettingsFile"))
            {
                // Only the first entry for this data type is used, even if the device lists
                // several.
                var settingsFileDataType = ((IDevice)device).DataTypes["IQAppsSettingsFile"].First();
                // The extension is replaced with the data type's extension. For example, "APP.PRG"
                // with extension "SET" becomes "APP.SET" under the data type's path.
                settingsFileName = Path.ChangeExtension(settingsFileName, settingsFileDataType.FileExtension);
                settingsFilePath = PathUtil.SafeCombine(settingsFileDataType.FilePath, settingsFileName);
            }

            return settingsFilePath;
        }
    }
}
