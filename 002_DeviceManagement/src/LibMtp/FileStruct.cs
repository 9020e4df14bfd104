/*
 * A native MTP file record: metadata, plus next, a raw pointer that links the files into a singly
 * linked list.
 */
namespace DeviceManagement.LibMtp
{
    internal unsafe struct FileStruct
    {
        public uint item_id;
        public uint parent_id;
        public uint storage_id;
        public char* filename;
        public ulong filesize;
        public long modificationdate;
        public FileType filetype;
        public FileStruct* next;
    }
}
