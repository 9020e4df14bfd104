/*
 * Holds one entry of a device object tree: identity, location, size and type values fixed at
 * construction, plus a mutable map of child entries and a settable Enumerated flag.
 */
namespace DeviceManagement.LibMtp;

internal class MtpNode(
    uint id,
    uint parentId,
    uint storageId,
    string name,
    string path,
    ulong fileSize,
    FileType fileType
)
{
    /// <summary>
    /// Keys ignore case, so two child names that differ only in case map to the same entry.
    /// </summary>
    public Dictionary<string, MtpNode> Children { get; } = new(StringComparer.OrdinalIgnoreCase);

    public uint Id { get; } = id;
    public uint ParentId { get; } = parentId;
    public uint StorageId { get; } = storageId;
    public string Name { get; } = name;
    public string Path { get; } = path;
    public ulong FileSize { get; } = fileSize;
    public FileType FileType { get; } = fileType;
    public bool Enumerated { get; set; }
}
