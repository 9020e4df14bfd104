/*
 * Describes one detected device: unit ID, device type, manufacturer, model, pairing status, mount
 * point and firmware part number, all set once at construction in readonly fields. The public
 * constructors fill it from a device reader or from a parsed device XML. The static CreateAntInfo
 * and ChangeMountPoint factories reach private constructors that either build the part number from
 * the device type or copy another info with a different mount point. Every constructor path stores
 * a non-null mount point and turns a null model into an empty string.
 */
namespace Dorleren.Omt.Device.Detection
{
    using System;
    using System.Runtime.Serialization;
    using DataTypes;
    using DataTypes.MountPoints;

    /// <summary>
    /// DataContractSerializer needs each concrete IMountPoint class listed here to write and read
    /// m_mountPoint, which is declared only by its interface; a mount point class missing from this
    /// list makes serialization of such an instance fail.
    /// </summary>
    [DataContract]
    [KnownType(typeof(UnknownMountPoint))]
    [KnownType(typeof(MassStorageMountPoint))]
    [KnownType(typeof(PortableDeviceMountPoint))]
    [KnownType(typeof(AntFSMountPoint))]
    [KnownType(typeof(DeviceManagementMountPoint))]
    [KnownType(typeof(AntRenbeDexMountPoint))]
    [KnownType(typeof(UnreferencedVolumeMountPoint))]
    [KnownType(typeof(UsbRenbeDexMountPoint))]
    public class DeviceInfo : IDeviceInfo
    {
        [DataMember(Name = "UnitID")]
        private readonly uint m_unitID;

        [DataMember(Name = "DeviceType")]
        private readonly ushort m_deviceType;

        [DataMember(Name = "ManufacturerID")]
        private readonly ushort m_manufacturerID;

        [DataMember(Name = "Model")]
        private readonly string m_model;

        [DataMember(Name = "PairingStatus")]
        private readonly PairingStatus m_pairingStatus;

        [DataMember(Name = "MountPoint_v2")]
        private readonly IMountPoint m_mountPoint;

        [DataMember(Name = "FirmwarePartNumber")]
        private readonly string m_firmwarePartNumber;

        public uint UnitID
        {
            get { return m_unitID; }
        }

        public ushort DeviceType
        {
            get { return m_deviceType; }
        }

        public ushort ManufacturerID
        {
            get { return m_manufacturerID; }
        }

        public string Model
        {
            get { return m_model; }
        }

        public PairingStatus PairingStatus
        {
            get { return m_pairingStatus; }
        }

        public IMountPoint MountPoint
        {
            get { return m_mountPoint; }
        }

        public string FirmwarePartNumber
        {
            get { return m_firmwarePartNumber; }
        }

        public DeviceInfo(IDeviceReader reader, IMountPoint mountPoint, PairingStatus pairingStatus)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            if (mountPoint == null)
            {
                throw new ArgumentNullException("mountPoint");
            }

            // The firmware part number is stored exactly as the reader returns it, unlike the
            // model, which falls back to an empty string.
            m_unitID = reader.GetUnitID();
            m_deviceType = reader.GetDeviceType();
            m_firmwarePartNumber = reader.GetFirmwarePartNumber();
            m_manufacturerID = reader.GetManufacturerID();
            m_model = reader.GetModel() ?? string.Empty;
            m_mountPoint = mountPoint;
            m_pairingStatus = pairingStatus;
        }

        /// <summary>
        /// Builds the info from a device's XML, with the manufacturer and device type that its FIT info gives.
        /// </summary>
        public DeviceInfo(DeviceXmlUtil.XmlDevice xmlDevice, IMountPoint mountPoint, PairingStatus pairingStatus, ushort manufacturerID, ushort deviceType)
        {
            m_unitID = xmlDevice.Id;
            m_deviceType = deviceType;
            m_manufacturerID = manufacturerID;
            // A missing Model element leaves the model as an empty string and the firmware part
            // number as null.
            m_model = xmlDevice.Model?.Description ?? string.Empty;
            m_firmwarePartNumber = xmlDevice.Model?.PartNumber;
            m_mountPoint = mountPoint ?? throw new ArgumentNullException("mountPoint");
            m_pairingStatus = pairingStatus;
        }

        /// <summary>
        /// Reached only through CreateAntInfo, which does the mountPoint null check that this
        /// constructor leaves out. Format D4 pads to at least four digits: device type 5 gives
        /// "006-B0005-00", 1234 gives "006-B1234-00", and 12345 gives five digits, "006-B12345-00".
        /// </summary>
        private DeviceInfo(uint unitID, ushort deviceType, ushort manufacturer, string model, PairingStatus pairingStatus, IMountPoint mountPoint)
        {
            m_unitID = unitID;
            m_deviceType = deviceType;
            m_manufacturerID = manufacturer;
            m_model = model ?? string.Empty;
            m_mountPoint = mountPoint;
            m_pairingStatus = pairingStatus;

            // this is how we create the part number from USB/Interface BCD
            m_firmwarePartNumber = "006-B" + deviceType.ToString("D4") + "-00";
        }

        /// <summary>
        /// Copies every value from the given info except the mount point, so the firmware part
        /// number and pairing status carry over unchanged; reached only through ChangeMountPoint.
        /// </summary>
        private DeviceInfo(IDeviceInfo deviceInfo, IMountPoint mountPoint)
        {
            m_unitID = deviceInfo.UnitID;
            m_deviceType = deviceInfo.DeviceType;
            m_firmwarePartNumber = deviceInfo.FirmwarePartNumber;
            m_manufacturerID = deviceInfo.ManufacturerID;
            m_model = deviceInfo.Model ?? string.Empty;
            m_mountPoint = mountPoint;
            m_pairingStatus = deviceInfo.PairingStatus;
        }

        public static IDeviceInfo CreateAntInfo(uint unitID, ushort deviceType, ushort manufacturer, string model, PairingStatus pairingStatus, IMountPoint mountPoint)
        {
            if (mountPoint == null)
            {
                throw new ArgumentNullException("mountPoint");
            }

            return new DeviceInfo(unitID, deviceType, manufacturer, model, pairingStatus, mountPoint);
        }

        /// <summary>
        /// Returns a new DeviceInfo rather than altering the input, since every field here is
        /// readonly; callers have to keep the returned object to see the new mount point.
        /// </summary>
        public static IDeviceInfo ChangeMountPoint(IDeviceInfo deviceInfo, IMountPoint mountPoint)
        {
            if (deviceInfo == null)
            {
                throw new ArgumentNullException("deviceInfo");
            }

            if (mountPoint == null)
            {
                throw new ArgumentNullException("mountPoint");
            }

            return new DeviceInfo(deviceInfo, mountPoint);
        }
    }
}
