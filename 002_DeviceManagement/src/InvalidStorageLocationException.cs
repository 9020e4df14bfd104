/*
 * Thrown for a device whose requested storage location is unsupported or missing; the message
 * names the location and the device's Id.
 */
using System;

namespace DeviceManagement
{
    public sealed class InvalidStorageLocationException : Exception
    {
        internal InvalidStorageLocationException(Device device, StorageLocation storageLocation)
            : base($"StorageLocation {storageLocation} unsupported or missing for device {device.Id}")
        {
        }
    }
}
