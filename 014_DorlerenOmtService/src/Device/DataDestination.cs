/*
 * Describes one item to copy to a storage volume, whose content is either a source file path or an
 * in-memory byte array, never both. The two static factories each fill one source and call the
 * private constructor, which validates the inputs before storing them in readonly fields.
 */
using System;

namespace Dorleren.Omt.Service.Device
{
  

    public class DataDestination
    {
        private readonly Omt.Device.DataTypes.StorageLocation m_destinationVolume;
        private readonly string m_destinationPath;
        private readonly string m_sourcePath;
        private readonly byte[] m_data;

        public string SourcePath => this.m_sourcePath;

        public byte[] Data => this.m_data;

        public string DestinationPath => this.m_destinationPath;

        public Omt.Device.DataTypes.StorageLocation DestinationVolume => this.m_destinationVolume;

        public static DataDestination CreateFromByteArray(byte[] data, string destinationPath, Omt.Device.DataTypes.StorageLocation destinationVolume)
        {
            return new DataDestination(null, data, destinationPath, destinationVolume);
        }

        public static DataDestination CreateFromFile(string sourcePath, string destinationPath, Omt.Device.DataTypes.StorageLocation destinationVolume)
        {
            return new DataDestination(sourcePath, null, destinationPath, destinationVolume);
        }

        private DataDestination(string sourcePath, byte[] data, string destinationPath, Omt.Device.DataTypes.StorageLocation destinationVolume)
        {
            // Both sides of == are equal when both sources are missing or both are given. For
            // example, sourcePath "a.bin" with null data gives false == true and passes. A
            // whitespace-only path counts as missing, but an empty byte array counts as present.
            if (string.IsNullOrWhiteSpace(sourcePath) == (data == null))
            {
                throw new ArgumentException("sourcePath XOR data must be non-empty");
            }

            // A whitespace-only destination is rejected as well as a null one.
            if (string.IsNullOrWhiteSpace(destinationPath))
            {
                throw new ArgumentException("destinationPath can not be empty");
            }

            m_sourcePath = sourcePath;
            m_data = data;
            m_destinationVolume = destinationVolume;
            m_destinationPath = destinationPath;
        }
    }
}
