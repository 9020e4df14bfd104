/*
 * Data contracts for reading and writing wifi data on a device. A read names the device, and its
 * response returns two byte arrays, pending and processed data. A write names the device, a
 * destination path, the bytes and a validation flag, and its response carries back a byte array.
 * KnownType attributes let the interface-typed Device members resolve to concrete device classes.
 */
using System.Runtime.Serialization;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Device;

namespace Dorleren.Omt.Service.Operation.Wifi
{
    [DataContract]
    [KnownType(typeof(DorlerenDevice))]
    [KnownType(typeof(DetailedDevice))]
    public class ReadWifiRequest
    {
        [DataMember(Order = 0, Name = "Device")]
        public IDevice Device { get; set; }
    }

    [DataContract]
    public class ReadWifiResponse
    {
        /// <summary>
        /// Both arrays are stored and returned by reference, not copied, so changes made through
        /// either property alter the response itself.
        /// </summary>
        [DataMember(Order = 0, Name = "PendingData")]
        private readonly byte[] m_pendingData;
        [DataMember(Order = 1, Name = "ProcessedData")]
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

    [DataContract]
    [KnownType(typeof(DetailedDevice))]
    public class WriteWifiRequest
    {
        /// <summary>
        /// Only DetailedDevice is registered here, while ReadWifiRequest also registers
        /// DorlerenDevice.
        /// </summary>
        [DataMember(Order = 0, Name = "Device")]
        public IDetailedDevice Device { get; set; }

        /// <summary>
        /// Destination path should be a unix path. Ex: /Internal Storage/Dorleren/BirthdayWifi.gpx
        /// </summary>
        [DataMember(Order = 1, Name = "DestinationPath")]
        public string DestinationPath { get; set; }
        [DataMember(Order = 2, Name = "Data")]
        public byte[] Data { get; set; }

        /// <summary>
        /// This flag indicates the validity of the projection, calculated by the service, should be checked
        /// </summary>
        [DataMember(Order = 3, Name = "ShouldValidate")]
        public bool ShouldValidate { get; set; }
    }

    [DataContract]
    public class WriteWifiResponse
    {
        [DataMember(Order = 0, Name = "Data")]
        private readonly byte[] m_data;

        public byte[] Data
        {
            get { return m_data; }
        }

        /// <summary>
        /// Stores the array as passed; a null array stays null.
        /// </summary>
        public WriteWifiResponse(byte[] fileBytes)
        {
            m_data = fileBytes;
        }
    }
}
