/*
 * Immutable snapshot of one MTP storage's identity, type and space.
 */
using DeviceManagement.Mtp;

namespace DeviceManagement.LibMtp;

internal record DeviceStorageLocation(uint Id, string StorageDescription, StorageType StorageType, ulong Capacity, ulong FreeSpace);
