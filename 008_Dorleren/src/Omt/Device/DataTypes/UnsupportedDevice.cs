/*
 * Records a device that was recognized but is not supported, by its id and kind, as a serializable
 * value.
 */
using System;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Device.DataTypes
{
    [DataContract]
    public class UnsupportedDevice : IUnsupportedDevice
    {
        [DataMember(Order = 0, Name = "UnsupportedDeviceType")]
        private readonly UnsupportedDeviceType m_unsupportedDeviceType;

        [DataMember(Order = 1, Name = "DeviceId")]
        private readonly string m_deviceId;

        public UnsupportedDeviceType UnsupportedDeviceType
        {
            get { return m_unsupportedDeviceType; }
        }
        public string DeviceId { get { return m_deviceId; } }

        public UnsupportedDevice(string deviceId, UnsupportedDeviceType type)
        {
            // Rejects a null or empty id with ArgumentException. Data contract deserialization
            // does not run this constructor, so the check covers only direct construction.
            if (string.IsNullOrEmpty(deviceId))
            {
                throw new ArgumentException("must have a deviceId");
            }

            m_deviceId = deviceId;
            m_unsupportedDeviceType = type;
        }
    }
}
