using System;

namespace Dorleren.Omt.Device.IO
{
    /// <summary>
    /// Defines a class to hold attributes of a file that exists on the device or a file path that could exist.
    /// </summary>
    public class IOFileAttributes
    {
        /// <summary>
        /// This is bool tells us if the attributes are for a real file on a device or for a nonexistant file.
        /// </summary>
        public bool Exists { get; }

        /// <summary>
        /// Full path of the file
        /// </summary>
        public string FullName { get; }

        /// <summary>
        /// The datetime that the file was created.
        /// </summary>
        public DateTime CreationDate { get; }

        /// <summary>
        /// The number of bytes in the file.
        /// </summary>
        public long Length { get; }

        /// <summary>
        /// File number of the file
        /// </summary>
        public ushort FileNumber { get; }

        /// <summary>
        /// True if the file has not yet been transfered off the device, otherwise false.
        /// </summary>
        public bool IsNew { get; }

        /// <summary>
        /// The device data type for the file.
        /// </summary>
        public byte DataType { get; }

        /// <summary>
        /// The device sub data type for the file.
        /// </summary>
        public byte SubType { get; }

        /// <summary>
        /// Uses DateTime.MinValue, a length of 0 and default values for the optional fields.
        /// Callers should check Exists rather than these values.
        /// </summary>
        public static IOFileAttributes ForNonexistentFile(string path)
        {
            return new IOFileAttributes(false, path, DateTime.MinValue, 0);
        }

        /// <summary>
        /// Arguments are stored as given. Only exists, fullName, creation and length are required,
        /// and the rest default to 0 or false.
        /// </summary>
        public IOFileAttributes(
            bool exists,
            string fullName,
            DateTime creation,
            long length,
            bool isNew = false,
            ushort fileNumber = 0,
            byte dataType = 0,
            byte subType = 0)
        {
            Exists = exists;
            FullName = fullName;
            CreationDate = creation;
            Length = length;
            FileNumber = fileNumber;
            IsNew = isNew;
            DataType = dataType;
            SubType = subType;
        }
    }
}
