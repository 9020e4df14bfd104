/*
 * Returns the storage location named "Map", matched case-insensitively, from a device's XML
 * extensions. It returns null when the list is missing or has no match, and throws when several
 * entries match.
 */
using System;
using System.Linq;
using DeviceXmlUtil;

namespace DeviceManagement
{
    internal static class XmlDeviceExtensions
    {
        public static StorageLocationExtension GetSdCardLocation(this XmlDevice xmlDevice)
        {
            var sl = xmlDevice.Extensions.StorageLocations;

            if (sl == null)
            {
                return null;
            }

            return sl.SingleOrDefault(i => string.Equals(i.Name, "Map", StringComparison.OrdinalIgnoreCase));
        }
    }
}
