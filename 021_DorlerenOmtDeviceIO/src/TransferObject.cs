using System;
using System.IO;
using System.Text;
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Device.IO
{
    /// <summary>
    /// Metadata and content that describes and defines a file to be transfered to or from a device.
    /// </summary>
    public class TransferObject
    {
        /// <summary>
        /// Source of file transfered to or from the device.
        /// </summary>
        public enum SourceType
        {
            /// <summary>
            /// Source of transfer is a file from host computer or device.
            /// </summary>
            File,

            /// <summary>
            /// Source of transfer is a stream of bytes.
            /// </summary>
            Data,

            /// <summary>
            /// Source of transfer is a music track from a Media Transfer Protocol (MTP) device.
            /// </summary>
            Media
        }

        /// <summary>
        /// Direction file is being transferred to or from; to the device or from the device.
        /// </summary>
        public enum TransferDirection
        {
            /// <summary>
            /// Host computer to device.
            /// </summary>
            ToDevice,

            /// <summary>
            /// Device to host computer.
            /// </summary>
            FromDevice
        }

        /// <summary>
        /// Gets the absolute path of the file either transfered to or from the host computer.
        /// </summary>
        public string ComputerPath { get; private set; }

        /// <summary>
        /// Gets the path of the file on the device, can be relative or absolute.
        /// </summary>
        public string DevicePath { get; private set; }

        /// <summary>
        /// Gets the location on the device where the file is located, either internal device memory 
        /// or secure digital (SD) card.
        /// </summary>
        public StorageLocation Location { get; private set; }

        /// <summary>
        /// Gets the byte array of the source data that is to be transfered.
        /// </summary>
        public byte[] SourceData { get; private set; }

        /// <summary>
        /// Gets the type of source of the file to be transfered.
        /// </summary>
        public SourceType Type { get; private set; }

        /// <summary>
        /// Gets the direction file is being transfered, either to or from the device.
        /// </summary>
        public TransferDirection Direction { get; private set; }

        /// <summary>
        /// Creates a tranfer object that is either from the device or to the device.
        /// </summary>
        /// <param name="computerPath">The path on the host computer.</param>
        /// <param name="devicePath">The path on the device.</param>
        /// <param name="location">The storage location on the device.</param>
        /// <param name="direction">File transfer direction, either to and from the device.</param>
        /// <returns>The TransferObject.</returns>
        public static TransferObject CreateFileTransferObject(string computerPath, string devicePath, StorageLocation location, TransferDirection direction = TransferDirection.ToDevice)
        {
            // Direction defaults to ToDevice when the caller gives none.
            return new TransferObject(computerPath, devicePath, location, direction);
        }

        /// <summary>
        /// Creates a tranfer object that copies a computer file to the device's internal storage.
        /// </summary>
        public static TransferObject CreateFileTransferObject(string computerPath, string devicePath)
        {
            return CreateFileTransferObject(computerPath, devicePath, StorageLocation.Internal);
        }

        /// <summary>
        /// Creates a tranfer object to copy data to a device.
        /// </summary>
        /// <param name="data">String containing the data.</param>
        /// <param name="dest">The path on the device.</param>
        /// <param name="location">The storage location on the device.</param>
        /// <returns>The TransferObject.</returns>
        public static TransferObject CreateDataTransferObject(string data, string dest, StorageLocation location)
        {
            // The string is encoded as UTF-8 without a byte order mark. A null string throws from
            // GetBytes before any of the object's own checks run.
            return CreateDataTransferObject(Encoding.UTF8.GetBytes(data), dest, location);
        }

        /// <summary>
        /// Creates a tranfer object to copy data to a device.
        /// </summary>
        /// <param name="bytes">The bytes of the data.</param>
        /// <param name="dest">The path on the device.</param>
        /// <param name="location">The storage location on the device.</param>
        /// <returns>The TransferObject.</returns>
        public static TransferObject CreateDataTransferObject(byte[] bytes, string dest, StorageLocation location)
        {
            // Data objects always go to the device, since there is no other source of bytes to
            // read from.
            return new TransferObject(bytes, dest, location, TransferDirection.ToDevice);
        }

        /// <summary>
        /// Creates a tranfer object to copy data to a device.
        /// </summary>
        /// <param name="computerPath">The path of music file on the host computer.</param>
        /// <param name="devicePath">The path of the music file on the device.</param>
        /// <returns>The TransferObject.</returns>
        public static TransferObject CreateMediaTransferObject(string computerPath, string devicePath)
        {
            // Media objects are always placed in Media storage and always go to the device.
            return new TransferObject(computerPath, devicePath, StorageLocation.Media, TransferDirection.ToDevice, SourceType.Media);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TransferObject"/> class.
        /// </summary>
        /// <param name="computerPath">The path of file on the host computer.</param>
        /// <param name="devicePath">The path of the file to transfer on the device.</param>
        /// <param name="location">The storage location on the device.</param>
        /// <param name="direction">File transfer direction, either to and from the device.</param>
        private TransferObject(string computerPath, string devicePath, StorageLocation location, TransferDirection direction, SourceType sourceType = SourceType.File)
        {
            // Both paths must contain something other than whitespace, whatever the direction. A
            // file transfer needs a source and a destination on both sides.
            if (string.IsNullOrWhiteSpace(computerPath))
            {
                throw new ArgumentException("Computer path can not be empty");
            }

            if (string.IsNullOrWhiteSpace(devicePath))
            {
                throw new ArgumentException("Device path can not be empty");
            }

            ComputerPath = computerPath;
            DevicePath = devicePath;
            Location = location;
            Type = sourceType;
            Direction = direction;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TransferObject"/> class.
        /// </summary>
        /// <param name="sourceData">The byte array of the data.</param>
        /// <param name="destinationPath">The path of the destination file on the device.</param>
        /// <param name="location">The storage location on the device.</param>
        /// <param name="direction">File transfer direction, either to and from the device.</param>
        private TransferObject(byte[] sourceData, string destinationPath, StorageLocation location, TransferDirection direction)
        {
            // Throws ArgumentException rather than ArgumentNullException. An empty array is
            // accepted, so a zero-byte file can still be written.
            if (sourceData == null)
            {
                throw new ArgumentException("Source data can not be empty");
            }

            if (string.IsNullOrWhiteSpace(destinationPath))
            {
                throw new ArgumentException("Destination path can not be empty");
            }

            // ComputerPath stays null for data objects, so ToString prints an empty host path for
            // them.
            SourceData = sourceData;
            DevicePath = destinationPath;
            Location = location;
            Type = SourceType.Data;
            Direction = direction;
        }

        /// <summary>
        /// Bytes this transfer moves: the host file or the data for a transfer to the device, the
        /// device file's size, read through the agent, for one from it.
        /// </summary>
        public long GetSourceSize(IDeviceAgent agent)
        {
            if (Direction == TransferDirection.FromDevice)
            {
                return agent.FileSizeAtStorageLocation(Location, DevicePath);
            }
            return Type == SourceType.Data ? SourceData.Length : new FileInfo(ComputerPath).Length;
        }

        /// <summary>
        /// Representation of value and type of object.
        /// </summary>
        /// <returns>String value.</returns>
        public override string ToString()
        {
            string arrow = Direction == TransferDirection.ToDevice ? "=>" : "<=";

            // Every location other than Internal is labelled SD, including Media. The doubled
            // backslash prints as a single backslash.
            return string.Format("TransferObject ({0}): {1} {2} {3}\\{4}", 
                Enum.GetName(typeof(SourceType), Type),
                ComputerPath,
                arrow,
                Location == StorageLocation.Internal ? "Internal" : "SD",
                DevicePath);
        }
    }
}
