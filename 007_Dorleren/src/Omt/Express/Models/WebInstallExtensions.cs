using Dorleren.Omt.Device.DataTypes;
using System.Linq;

namespace Dorleren.Omt.Express.Models
{
    /// <summary>
    /// Extensions to centralize Web Install formatted device information.
    /// </summary>
    public static class WebInstallExtensions
    {
        private const string CustomPoiDataType = "CustomPOI";
        private const string GpsDataType = "GPSData";

        /// <summary>
        /// Returns a flag indicating whether a device supports the installation of maps through Web Install (MSUS-prom or MSUS-nmaps methods)
        /// </summary>
        /// <param name="device">The device</param>
        /// <returns>True if the device supports maps</returns>
        public static bool SupportsMaps(this IDevice device)
        {
            // ANT devices never support maps. Otherwise either PROM data types or an NMaps entry
            // is enough.
            return !device.IsAnt() && (device.GetPromDataTypes().Any() || device.DataTypes["NMaps"].Any());
        }

        /// <summary>
        /// Returns a flag indicating whether a device supports the installation of POIs through Web Install (gps.tab method)
        /// </summary>
        /// <param name="device">The device</param>
        /// <returns>True if the device supports POIs</returns>
        public static bool SupportsPOI(this IDevice device)
        {
            // ANT devices are excluded. Either CustomPOI or GPSData qualifies.
            return !device.IsAnt() && (device.DataTypes[CustomPoiDataType].Any() || device.DataTypes[GpsDataType].Any());
        }

        /// <summary>
        /// Returns a flag indicating whether a device supports maps through an SD Card.
        /// It differs from SupportsMaps in the fact that devices like Edge 1030 that support
        /// MSUS-prom maps do not support SD Cards maps because the dtlx path is not present.
        /// </summary>
        /// <param name="device">The device</param>
        /// <returns>True if the device supports installation of maps through an SD Card</returns>
        public static bool SupportsSdMapInstallations(this IDevice device)
        {
            //Legacy Edge handling. Some Edge devices have "NMaps" defined, even when they don't support SD Cards.
            // So NMaps or SupplementalMaps1 entries alone do not count: SD support depends on any
            // data type entry having a non-blank dtlx path.
            return device.DataTypes.Any(x => x.Any(y => !string.IsNullOrWhiteSpace(y.DtlxFilePath)));
        }
    }
}
