/*
 * Identifies a file by the storage location it lives on and its path there.
 */
using DeviceManagement;

namespace Operations.Map
{
    public record FileKey(StorageLocation StorageLocation, string Path);
}
