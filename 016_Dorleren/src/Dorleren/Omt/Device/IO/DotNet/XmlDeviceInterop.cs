using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Device.DataTypes;
using DeviceXmlUtil;

namespace Dorleren.Omt.Device.IO.DotNet
{
    /// <summary>
    /// Provides methods for working with 
    /// DeviceXmlUtil.XmlDevice objects
    /// </summary>
    public static class XmlDeviceInterop
    {
        /// <summary>
        /// Gets the device data types from XmlDevice.
        /// </summary>
        /// <param name="xmlDevice">The XML device.</param>
        /// <returns>An enumerable collection of DeviceDataType objects.</returns>
        public static IEnumerable<DeviceDataType> GetDeviceDataTypes(XmlDevice xmlDevice)
        {
            // Runs lazily, so a null device or missing mass-storage section throws on first
            // enumeration, not at the call.
            foreach (var item in xmlDevice.MassStorageMode.DataTypes)
            {
                // The query is deferred and shared by every entry of this data type, so it is
                // re-evaluated each time one is enumerated.
                var extensions = item.Value.Extensions.Select(e => new DeviceDataType.ExtensionDataType(e.Key, e.Value));

                foreach (var file in item.Value.Files)
                {
                    // One entry per file; a data type without files yields none.
                    yield return new DeviceDataType(item.Value.Name, file.Location.Path, file.Location.BaseName, file.Location.FileExtension, file.Location.ExternalPath, (TransferDirectionType)file.TransferDirection, file.Specification.Identifier, string.Empty, false, extensions);
                }
            }
        }
    }
}
