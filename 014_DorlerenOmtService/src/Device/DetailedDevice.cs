/*
 * Combines a device, its looked-up details and its capabilities into one data contract object that
 * answers the full detailed-device interface by forwarding each property to one of the three
 * parts. Live device state comes from the device: firmware, battery, pairing, mount point, data
 * types and update files. Serial number, graphics, storage and update settings come from the
 * details. Model prefers the device's own value and falls back to the registered model when that
 * value is null or whitespace, so a model of "  " yields the registered one. The parsed XmlDevice
 * is not a data member, so it is rebuilt from the device's XML both in the constructor and after
 * deserialization.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using DeviceXmlUtil;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Service.Utility;
using Networking.Omt.Dto.UnitService;

namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    /// The known types let the data contract serializer write and read the concrete classes behind
    /// the interface-typed fields, including each mount point kind a device may carry.
    /// </summary>
    [DataContract]
    [KnownType(typeof(Capabilities))]
    [KnownType(typeof(DorlerenDevice))]
    [KnownType(typeof(DeviceDetails))]
    [KnownType(typeof(DetailedDeviceInfo))]
    [KnownType(typeof(Hyperlink))]
    [KnownType(typeof(AntFSMountPoint))]
    [KnownType(typeof(AntRenbeDexMountPoint))]
    [KnownType(typeof(MassStorageMountPoint))]
    [KnownType(typeof(PortableDeviceMountPoint))]
    [KnownType(typeof(UnreferencedVolumeMountPoint))]
    [KnownType(typeof(UsbRenbeDexMountPoint))]
    public class DetailedDevice : IDetailedDevice
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Serialized in a fixed order under explicit names, so renaming the fields does not change
        /// the stored form.
        /// </summary>
        [DataMember(Order = 0, Name = "Device")]
        private readonly IDevice m_device;

        [DataMember(Order = 1, Name = "DeviceDetails")]
        private readonly IDeviceDetails m_deviceDetails;

        [DataMember(Order = 2, Name = "Capabilities")]
        private readonly ICapabilities m_capabilities;

        /// <inheritdoc />
        public ICapabilities Capabilities => m_capabilities;

        /// <summary>
        /// The details interface expects basic capabilities, and this returns the same full
        /// capabilities object, so the capabilities held inside the details object are never
        /// exposed by this class.
        /// </summary>
        IBasicCapabilities IDeviceDetails.Capabilities => m_capabilities;

        /// <inheritdoc />
        public IDevice Device => m_device;

        /// <inheritdoc />
        public string SerialNumber => m_deviceDetails.SerialNumber;

        /// <inheritdoc />
        public string GraphicPath => m_deviceDetails.GraphicPath;

        /// <inheritdoc />
        public ExpansionType ExpansionType => m_deviceDetails.ExpansionType;

        /// <inheritdoc />
        public MapStorageLocation MapStorageLocation => m_deviceDetails.MapStorageLocation;

        /// <inheritdoc />
        public Uri SupportPageUrl => m_deviceDetails.SupportPageUrl;

        /// <inheritdoc />
        public string Model => string.IsNullOrWhiteSpace(m_device.Model) ? m_deviceDetails.RegisteredDeviceModel : m_device.Model;

        /// <inheritdoc />
        public string RegisteredDeviceModel => m_deviceDetails.RegisteredDeviceModel;

        /// <inheritdoc />
        public bool CanVerifyWifi => m_device.CanVerifyWifi;

        /// <inheritdoc />
        public ExternalStorageLocation SdCardInfo => m_device.SdCardInfo;

        /// <inheritdoc />
        public bool NeedsUpdateTxt => m_deviceDetails.NeedsUpdateTxt;

        /// <inheritdoc />
        public string FirmwarePartNumber => m_device.FirmwarePartNumber;

        /// <inheritdoc />
        public string FirmwareVersion => m_device.FirmwareVersion;

        /// <inheritdoc />
        public string DeviceXml => m_device.DeviceXml;

        /// <inheritdoc />
        public long FirstFix => m_device.FirstFix;

        /// <inheritdoc />
        public bool RequiresExplicitFileDelete => m_device.RequiresExplicitFileDelete;

        /// <inheritdoc />
        public bool IsSetupIncomplete => m_device.IsSetupIncomplete;

        /// <inheritdoc />
        public uint UnitID => m_device.UnitID;

        /// <inheritdoc />
        public ushort DeviceType => m_device.DeviceType;

        /// <inheritdoc />
        public ushort ManufacturerID => m_device.ManufacturerID;

        /// <inheritdoc />
        public BatteryStatus BatteryStatus => m_device.BatteryStatus;

        /// <inheritdoc />
        public PairingStatus PairingStatus => m_device.PairingStatus;

        /// <inheritdoc />
        public IMountPoint MountPoint => m_device.MountPoint;

        /// <inheritdoc />
        public ILookup<string, DeviceDataType> DataTypes => m_device.DataTypes;

        /// <inheritdoc />
        public ILookup<string, DeviceUpdateFile> UpdateFiles => m_device.UpdateFiles;

        /// <inheritdoc />
        public XmlDevice XmlDevice { get; private set; }

        /// <inheritdoc />
        public MapUpdateType MapUpdateType => m_deviceDetails.MapUpdateType;

        /// <inheritdoc />
        public XmlRepair XmlRepair => m_deviceDetails.XmlRepair;

        /// <summary>
        /// All three parts are required; the first null one throws ArgumentNullException before any
        /// field is set.
        /// </summary>
        public DetailedDevice(IDevice device, IDeviceDetails deviceDetails, ICapabilities capabilities)
        {
            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }

            if (deviceDetails == null)
            {
                throw new ArgumentNullException(nameof(deviceDetails));
            }

            if (capabilities == null)
            {
                throw new ArgumentNullException(nameof(capabilities));
            }

            m_device = device;
            m_deviceDetails = deviceDetails;
            m_capabilities = capabilities;
            // Parses the device XML up front so XmlDevice is ready without any further call.
            XmlDevice = DeviceXmlUtil.Serializer.Deserialize(device.DeviceXml);
        }

        /// <summary>
        /// The data contract serializer builds the object without running the constructor, so
        /// XmlDevice would stay null; this runs after the fields are restored and reparses the
        /// restored device's XML.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            XmlDevice = DeviceXmlUtil.Serializer.Deserialize(m_device.DeviceXml);
        }
    }
}
