/*
 * Plain request and response types for reading and writing WiFi configuration; the two response
 * types cannot change after construction.
 */
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation.Progress;


namespace Dorleren.Omt.Service.Operation.Wifi
{
    public class ReadWifiRequest
    {
        public IDevice Device { get; set; }
    }

    /// <summary>
    /// Holds the pending and processed file bytes as given; either may be null, and the arrays are
    /// kept by reference, not copied.
    /// </summary>
    public class ReadWifiResponse
    {
        private readonly byte[] m_pendingData;
        private readonly byte[] m_processedData;
        public byte[] PendingData { get { return m_pendingData; } }
        public byte[] ProcessedData { get { return m_processedData; } }

        public ReadWifiResponse(byte[] pendingData, byte[] processedData)
        {
            m_pendingData = pendingData;
            m_processedData = processedData;
        }
    }

    public class WriteWifiRequest
    {
        public IDetailedDevice Device { get; set; }
        public string DestinationPath { get; set; }
        public byte[] Data { get; set; }
        public bool ShouldValidate { get; set; }
    }

    /// <summary>
    /// Data holds either the bytes read back during validation or the bytes that were written,
    /// depending on ShouldValidate.
    /// </summary>
    public class WriteWifiResponse
    {
        private readonly byte[] m_data;
        public byte[] Data { get { return m_data; } }

        public WriteWifiResponse(byte[] fileBytes)
        {
            m_data = fileBytes;
        }
    }
}
