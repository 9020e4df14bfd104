/*
 * Joins a device's basic info with its looked-up details into one data contract object. Identity,
 * firmware part number, pairing and mount point are forwarded to the info, and everything else to
 * the details. Unlike the full detailed device it holds no XML and no separate capabilities, and
 * Capabilities comes straight from the details. Model uses the info's value unless it is null or
 * empty, so a whitespace-only model is kept rather than replaced by the registered model.
 */
using System;
using System.Runtime.Serialization;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Device.Detection;
using Dorleren.Omt.Service.Utility;
using Networking.Omt.Dto.UnitService;

namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    /// Known types cover the basic capabilities and device info classes plus each mount point kind,
    /// so the serializer can restore the interface-typed fields.
    /// </summary>
    [DataContract]
    [KnownType(typeof(BasicCapabilities))]
    [KnownType(typeof(DeviceInfo))]
    [KnownType(typeof(DeviceDetails))]
    [KnownType(typeof(Hyperlink))]
    [KnownType(typeof(AntFSMountPoint))]
    [KnownType(typeof(AntRenbeDexMountPoint))]
    [KnownType(typeof(MassStorageMountPoint))]
    [KnownType(typeof(PortableDeviceMountPoint))]
    [KnownType(typeof(UnreferencedVolumeMountPoint))]
    [KnownType(typeof(UsbRenbeDexMountPoint))]
    public class DetailedDeviceInfo : IDetailedDeviceInfo
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Order and names fix the serialized layout; only these two fields are stored, and every
        /// property reads through them.
        /// </summary>
        [DataMember(Order = 0, Name = "DeviceInfo")]
        private readonly IDeviceInfo m_deviceInfo;

        /// <summary>
        /// Source of serial number, graphics, map storage, support link, capabilities and update
        /// settings.
        /// </summary>
        [DataMember(Order = 1, Name = "DeviceDetails")]
        private readonly IDeviceDetails m_deviceDetails;

        /// <inheritdoc />
        public uint UnitID => m_deviceInfo.UnitID;

        /// <inheritdoc />
        public ushort DeviceType => m_deviceInfo.DeviceType;

        /// <inheritdoc />
        public ushort ManufacturerID => m_deviceInfo.ManufacturerID;

        /// <inheritdoc />
        public string Model => string.IsNullOrEmpty(m_deviceInfo.Model) ? m_deviceDetails.RegisteredDeviceModel : m_deviceInfo.Model;

        /// <inheritdoc />
        public string RegisteredDeviceModel => m_deviceDetails.RegisteredDeviceModel;

        /// <inheritdoc />
        public string FirmwarePartNumber => m_deviceInfo.FirmwarePartNumber;

        /// <inheritdoc />
        public PairingStatus PairingStatus => m_deviceInfo.PairingStatus;

        /// <inheritdoc />
        public IMountPoint MountPoint => m_deviceInfo.MountPoint;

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
        public IBasicCapabilities Capabilities => m_deviceDetails.Capabilities;

        /// <inheritdoc />
        public bool NeedsUpdateTxt => m_deviceDetails.NeedsUpdateTxt;

        /// <inheritdoc />
        public MapUpdateType MapUpdateType => m_deviceDetails.MapUpdateType;

        /// <inheritdoc />
        public XmlRepair XmlRepair => m_deviceDetails.XmlRepair;

        /// <summary>
        /// Forwards the details' manuals collection itself, with no copy.
        /// </summary>
        public System.Collections.Generic.IReadOnlyCollection<Dorleren.Omt.Service.Utility.IHyperlink> Manuals => m_deviceDetails.Manuals;

        /// <summary>
        /// Both parts are required and are checked info first; the object cannot change once built.
        /// </summary>
        public DetailedDeviceInfo(IDeviceInfo info, IDeviceDetails details)
        {
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            if (details == null)
            {
                throw new ArgumentNullException(nameof(details));
            }

            m_deviceInfo = info;
            m_deviceDetails = details;
        }
    }
}
