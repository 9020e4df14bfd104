using System;
using System.Linq;
using System.Runtime.Serialization;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;

namespace Dorleren.Omt.Device.Detection
{
    /// <summary>
    /// Data contract for a detected device; the KnownType list names every concrete mount point the
    /// serializer may meet behind the IMountPoint field, so a new mount point type must be added
    /// here or deserialization of it fails.
    /// </summary>
    [DataContract]
    [KnownType(typeof(AntFSMountPoint))]
    [KnownType(typeof(AntRenbeDexMountPoint))]
    [KnownType(typeof(MassStorageMountPoint))]
    [KnownType(typeof(PortableDeviceMountPoint))]
    [KnownType(typeof(UnreferencedVolumeMountPoint))]
    [KnownType(typeof(UsbRenbeDexMountPoint))]
    public class DeviceInfo : IDeviceInfo, IDeviceIdentifier, IMountable
    {
        /// <summary>
        /// The DataMember names are the serialized contract; renaming a field is safe, changing a
        /// Name breaks reading data written earlier.
        /// </summary>
        [DataMember(Name = "UnitID")]
        private readonly uint m_unitID;

        [DataMember(Name = "DeviceType")]
        private readonly ushort m_deviceType;
        
        [DataMember(Name = "ManufacturerID")]
        private readonly ushort m_manufacturerID;

        [DataMember(Name = "Model")]
        private readonly string m_model;

        /// <summary>
        /// Readonly fields are still filled by the DataContract serializer, which bypasses the
        /// constructors, so none of the null checks or defaults below run on deserialized
        /// instances.
        /// </summary>
        [DataMember(Name = "PairingStatus")]
        private readonly PairingStatus m_pairingStatus;
        
        // ReSharper disable once InconsistentNaming
        [DataMember(Name = "MountPoint_v2")]
        private readonly IMountPoint m_mountPoint;

        /// <summary>
        /// Set from the reader in the public constructor, copied in ChangeMountPoint, and built
        /// from the device type for ANT-created infos.
        /// </summary>
        [DataMember(Name = "FirmwarePartNumber")]
        private readonly string m_firmwarePartNumber;
        
        /// <summary>
        /// Get the device's unit ID
        /// </summary>
        public uint UnitID { get { return m_unitID; } }

        /// <summary>
        /// Get the device's type (id / product ID)
        /// </summary>
        public ushort DeviceType { get { return m_deviceType; } }

        /// <summary>
        /// Get the device's manufacturer ID
        /// </summary>
        public ushort ManufacturerID { get { return m_manufacturerID; } }

        /// <summary>
        /// Get the device's model
        /// </summary>
        public string Model { get { return m_model; } }

        /// <summary>
        /// Get the device's pairing status
        /// </summary>
        public PairingStatus PairingStatus { get { return m_pairingStatus; } }

        /// <summary>
        /// Get the device's mount point
        /// </summary>
        public IMountPoint MountPoint { get { return m_mountPoint; } }

        /// <summary>
        /// No null default is applied here, unlike Model; a reader may return null and it is stored
        /// as is.
        /// </summary>
        public string FirmwarePartNumber { get { return m_firmwarePartNumber; } }

        /// <summary>
        /// Create a AntFS device info info from a Device info reader.
        /// </summary>
        /// <param name="reader">The device info reader to create a device info from</param>
        /// <param name="mountPoint">The USB mount point</param>
        public DeviceInfo(IDeviceReader reader, IMountPoint mountPoint, PairingStatus pairingStatus)
        {
            // Both arguments are required; the reader supplies every identifying field and the
            // mount point is kept as given.
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }
            if (mountPoint == null)
            {
                throw new ArgumentNullException("mountPoint");
            }

            m_unitID = reader.GetUnitID();
            m_deviceType = reader.GetDeviceType();
            m_firmwarePartNumber = reader.GetFirmwarePartNumber();
            m_manufacturerID = reader.GetManufacturerID();
            // Model is never null after construction, so callers may compare or format it without
            // a null check.
            m_model = reader.GetModel() ?? string.Empty;
            m_mountPoint = mountPoint;
            m_pairingStatus = pairingStatus;
        }

        /// <summary>
        /// Create a USB device info info from a set of variables.
        /// </summary>
        /// <param name="mountPoint">The USB mount point</param>
        private DeviceInfo(uint unitID, ushort deviceType, ushort manufacturer, string model, PairingStatus pairingStatus, IMountPoint mountPoint)
        {
            // Used only by CreateAntInfo; it performs no null check on the mount point itself and
            // relies on the factory for that.
            m_unitID = unitID;
            m_deviceType = deviceType;
            m_manufacturerID = manufacturer;
            m_model = model ?? string.Empty;
            m_mountPoint = mountPoint;
            m_pairingStatus = pairingStatus;
            // The part number is derived from the device type padded to four digits, e.g. device
            // type 42 gives "006-B0042-00" and 1234 gives "006-B1234-00"; values above 9999
            // produce more digits.
            m_firmwarePartNumber = string.Format("006-B{0}-00", deviceType.ToString("D4"));
        }

        /// <summary>
        /// Create a device info info from a different IDeviceInfo.
        /// </summary>
        /// <param name="deviceInfo">The device info to create a device info from</param>
        /// <param name="mountPoint">The USB mount point</param>
        private DeviceInfo(IDeviceInfo deviceInfo, IMountPoint mountPoint)
        {
            // Copies every identifying field, so the result differs from the source only in its
            // mount point.
            m_unitID = deviceInfo.UnitID;
            m_deviceType = deviceInfo.DeviceType;
            m_firmwarePartNumber = deviceInfo.FirmwarePartNumber;
            m_manufacturerID = deviceInfo.ManufacturerID;
            m_model = deviceInfo.Model ?? string.Empty;
            m_mountPoint = mountPoint;
            m_pairingStatus = deviceInfo.PairingStatus;
        }

        /// <summary>
        /// DeviceIdentifier is taken by value, so only the mount point can be null here.
        /// </summary>
        public static IDeviceInfo CreateAntInfo(DeviceIdentifier id, IMountPoint mountPoint)
        {
            if (null == mountPoint)
                throw new ArgumentNullException("mountPoint");
            return new DeviceInfo(id.UnitID, id.DeviceType, id.ManufacturerID, id.Model, id.PairingStatus, mountPoint);
        }

        /// <summary>
        /// Returns a new instance instead of mutating, because all fields are readonly; the
        /// passed-in device info is left unchanged.
        /// </summary>
        public static IDeviceInfo ChangeMountPoint(IDeviceInfo deviceInfo, IMountPoint mountPoint)
        {
            if (null == deviceInfo)
            {
                throw new ArgumentNullException("deviceInfo");
            }

            if (null == mountPoint)
            {
                throw new ArgumentNullException("mountPoint");
            }
            return new DeviceInfo(deviceInfo, mountPoint);
        }
    }
}
