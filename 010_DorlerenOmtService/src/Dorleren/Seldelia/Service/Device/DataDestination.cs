using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Update;

using System;

namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    ///     A package to send to the device.
    /// </summary>
    public class DataDestination
    {
        private readonly StorageLocation m_destinationVolume;
        private readonly string m_destinationPath;
        private readonly string m_sourcePath;
        private readonly byte[] m_data;

        /// <summary>
        ///     The path on the source where the data is to come from.
        /// </summary>
        public string SourcePath => m_sourcePath;

        /// <summary>
        ///     The byte data to send to the device.
        /// </summary>
        public byte[] Data => m_data;

        /// <summary>
        ///     The path on the target where the data is to end up.
        /// </summary>
        public string DestinationPath => m_destinationPath;

        /// <summary>
        ///     The volume on the target where the data is to end up.
        /// </summary>
        public StorageLocation DestinationVolume => m_destinationVolume;

        /// <summary>
        ///     Creates an instance of <see cref="DataDestination"/> with the specified <see cref="byte"/> array,
        ///     destination file path and <see cref="StorageLocation"/>.
        /// </summary>
        /// <param name="data">The <see cref="byte"/> array representing the file to be copied to the device.</param>
        /// <param name="destinationPath">The path in which the file will be downloaded after being copied to the device.</param>
        /// <param name="destinationVolume">The <see cref="StorageLocation"/> of the device in which the file will be downloaded.</param>
        public static DataDestination CreateFromByteArray(byte[] data, string destinationPath, StorageLocation destinationVolume)
        {
            // Data must be non-null here, and an empty array still counts as data.
            return new DataDestination(null, data, destinationPath, destinationVolume);
        }

        /// <summary>
        ///     Creates an instance of <see cref="DataDestination"/> with the specified source path,
        ///     destination file path and <see cref="StorageLocation"/>.
        /// </summary>
        /// <param name="sourcePath">The source file path representing the file to be copied to the device.</param>
        /// <param name="destinationPath">The path in which the file will be downloaded after being copied to the device.</param>
        /// <param name="destinationVolume">The <see cref="StorageLocation"/> of the device in which the file will be downloaded.</param>
        public static DataDestination CreateFromFile(string sourcePath, string destinationPath, 
            StorageLocation destinationVolume)
        {
            // The source path must be non-blank here, otherwise the constructor throws.
            return new DataDestination(sourcePath, null, destinationPath, destinationVolume);
        }

        /// <summary>
        /// Private, so instances come only from the two factories, each passing exactly one source.
        /// </summary>
        private DataDestination(string sourcePath, byte[] data, string destinationPath, StorageLocation destinationVolume)
        {
            // Exactly one source is allowed: a non-blank sourcePath or non-null data. Both present
            // or both missing throws, and a whitespace path counts as missing.
            if (!(String.IsNullOrWhiteSpace(sourcePath) ^ (data == null)))
            {
                throw new ArgumentException("sourcePath XOR data must be non-empty");
            }

            // Only the path must be non-blank; destinationVolume is not checked.
            if(string.IsNullOrWhiteSpace(destinationPath))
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
