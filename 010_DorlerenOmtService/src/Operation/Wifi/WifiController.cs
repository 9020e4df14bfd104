using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Device;

namespace Dorleren.Omt.Service.Operation.Wifi
{
    public class ReadWifiRequest
    {
        public IDevice Device { get; set; }
    }

    /// <summary>
    /// Both buffers are kept as the same arrays passed in; either may be null.
    /// </summary>
    public class ReadWifiResponse
    {
        private readonly byte[] m_pendingData;
        private readonly byte[] m_processedData;

        public byte[] PendingData
        {
            get { return m_pendingData; }
        }

        public byte[] ProcessedData
        {
            get { return m_processedData; }
        }

        public ReadWifiResponse(byte[] pendingData, byte[] processedData)
        {
            m_pendingData = pendingData;
            m_processedData = processedData;
        }
    }

    /// <summary>
    /// Writes raw file bytes to a device path in unix form.
    /// </summary>
    public class WriteWifiRequest
    {
        public IDetailedDevice Device { get; set; }

        /// <summary>
        /// Destination path should be a unix path. Ex: /Internal Storage/Dorleren/BirthdayWifi.gpx
        /// </summary>
        public string DestinationPath { get; set; }
        public byte[] Data { get; set; }

        /// <summary>
        /// This flag indicates the validity of the projection, calculated by the service, should be checked
        /// </summary>
        public bool ShouldValidate { get; set; }
    }

    /// <summary>
    /// Holds the file bytes returned after the write; the array is not copied.
    /// </summary>
    public class WriteWifiResponse
    {
        private readonly byte[] m_data;

        public byte[] Data
        {
            get { return m_data; }
        }

        public WriteWifiResponse(byte[] fileBytes)
        {
            m_data = fileBytes;
        }
    }
}
