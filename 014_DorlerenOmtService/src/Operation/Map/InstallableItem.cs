/*
 * Holds one file to install: where it comes from, where it goes on the device, which storage
 * volume, its part number and an MD5 string. The constructor rejects a null, empty or whitespace
 * source path, destination path or part number, and stores the volume and MD5 without checking
 * them.
 */
using Dorleren.Omt.Device.DataTypes;
using System;

namespace Dorleren.Omt.Service.Operation.Map
{
    public class InstallableItem
    {
        private readonly string m_partNumber;
        private readonly string m_sourcePath;
        private readonly string m_destinationPath;
        private readonly StorageLocation m_destinationVolume;
        private readonly string m_md5;

        public string PartNumber => m_partNumber;
        public string SourcePath => m_sourcePath;
        public string DestinationPath => m_destinationPath;
        public StorageLocation DestinationVolume => m_destinationVolume;
        public string Md5 => m_md5;

        public InstallableItem(string sourcePath, string destinationPath, StorageLocation destinationVolume, string partNumber, string md5)
        {
            // A whitespace-only value also raises ArgumentNullException, not ArgumentException.
            if (string.IsNullOrWhiteSpace(sourcePath))
                throw new ArgumentNullException(nameof(sourcePath));

            if (string.IsNullOrWhiteSpace(destinationPath))
                throw new ArgumentNullException(nameof(destinationPath));

            if (string.IsNullOrWhiteSpace(partNumber))
                throw new ArgumentNullException(nameof(partNumber));

            m_sourcePath = sourcePath;
            m_destinationPath = destinationPath;
            m_destinationVolume = destinationVolume;
            m_partNumber = partNumber;
            m_md5 = md5;
        }
    }
}
