/*
 * Builds file metadata from an ANT-FS directory entry. The creation time, size, file number, data
 * type and subtype come straight from the entry, and the entry's flags decide whether the file
 * counts as new.
 */
using ANT_Managed_Library.ANTFS;
using Utilities;

namespace DeviceManagement.Ant;

public class AntDeviceFileInfo : DeviceFileInfo
{
    public AntDeviceFileInfo(string fullName, ANTFS_Directory.Entry entry)
        : base(fullName, GetCreationTime(entry), entry.FileSize)
    {
        // A file is new only if its data type is 0x80, it is readable, and it is not archived. All
        // three must hold.
        IsNew = entry.FileDataType == 0x80
            && ANTFS_Directory.IsFileReadable(entry)
            && !ANTFS_Directory.IsFileArchived(entry);
        FileNumber = entry.FileNumber;
        DataType = entry.FileDataType;
        SubType = entry.FileSubType;
    }

    public ushort FileNumber { get; }

    public bool IsNew { get; }

    public byte DataType { get; }

    public byte SubType { get; }

    private static DateTime GetCreationTime(ANTFS_Directory.Entry entry)
    {
        // The entry timestamp is in seconds and is converted through FromDorlerenTime.
        return TimeSpan.FromSeconds(entry.TimeStamp).FromDorlerenTime();
    }
}
