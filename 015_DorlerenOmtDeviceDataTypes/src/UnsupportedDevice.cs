/*
 * Immutable, serializable record of a device that is reported as unsupported, holding its
 * identifier string and the kind of unsupported device it is.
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

        public UnsupportedDeviceType UnsupportedDeviceType => m_unsupportedDeviceType;

        public string DeviceId => m_deviceId;

        public UnsupportedDevice(string deviceId, UnsupportedDeviceType type)
        {
            // A null or empty deviceId throws ArgumentException. A whitespace-only identifier
            // passes, and the type value is not checked.
            if (string.IsNullOrEmpty(deviceId))
            {
                throw new ArgumentException("must have a deviceId");
            }
            m_deviceId = deviceId;
            m_unsupportedDeviceType = type;
        }
    }
}
