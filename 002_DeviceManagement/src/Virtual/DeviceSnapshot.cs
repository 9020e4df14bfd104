/*
 * Record bundling a nullable capacity per storage location with a string-keyed long manifest.
 */
using System.Collections.Generic;

namespace DeviceManagement.Virtual;

internal record DeviceSnapshot(
    Dictionary<StorageLocation, ulong?> Capacity,
    Dictionary<string, long> Manifest
);
