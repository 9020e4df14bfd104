/*
 * Wraps one connected device together with its stored user settings and exposes both through a
 * single change-notifying model. Device facts such as unit id, model, firmware and capabilities
 * are read live from the wrapped device. User choices such as friendly name, backup preference,
 * pending order id and OAuth data are read from and written to the settings object. The supported
 * download-content categories and the parsed device XML are worked out once in the constructor,
 * and several capability flags are then derived from them on each read.
 */
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Service.Device;
using GalaSoft.MvvmLight;
using Networking.Omt.Dto.UnitService;
using System;
using System.Globalization;
using System.Linq;

namespace Dorleren.Omt.Express.Models
{
    /// <summary>
    /// Extended model that pulls data from the device and associates it with user settings
    /// </summary>
    public class ClientDevice : ObservableObject, IClientDevice
    {
        /// <summary>
        /// Source of hardware facts; never reassigned after construction.
        /// </summary>
        private readonly IDetailedDevice m_device;
        /// <summary>
        /// Holds the user-editable values; setters below write straight through to it.
        /// </summary>
        private readonly IDeviceSettings m_settings;
        /// <summary>
        /// Bit flags fixed at construction, so later capability changes on the device are not
        /// reflected.
        /// </summary>
        private readonly DlcCategory m_supportedDlcCategories;

        /// <summary>
        /// Create new device
        /// </summary>
        /// <param name="device">Device</param>
        /// <param name="settings">Device user settings</param>
        public ClientDevice(IDetailedDevice device, IDeviceSettings settings)
        {
            if (device == null)
                throw new ArgumentNullException(nameof(device));

            if (settings == null)
                throw new ArgumentNullException(nameof(settings));

            m_device = device;
            m_settings = settings;

            // Starts empty and gains one flag per supported feature, so a device with neither
            // feature reports None.
            m_supportedDlcCategories = DlcCategory.None;
            if (device.SupportsSafetyCamera())
            {
                m_supportedDlcCategories |= DlcCategory.SafetyCamera;
            }

            if (device.SupportsGarage())
            {
                // Garage support on the device alone is not enough; the flag is added only for
                // these three market segments.
                if (device.Capabilities.MarketSegment == MarketSegment.NEXTGEN_AUTO_4_2 ||
                    device.Capabilities.MarketSegment == MarketSegment.NEXTGEN_AUTO_4_3 ||
                    device.Capabilities.MarketSegment == MarketSegment.NEXTGEN_OUTDOOR_ALPHA)
                {
                    m_supportedDlcCategories |= DlcCategory.Garage;
                }
            }

            // Parsed once here, so every property that reads XmlDevice sees the same snapshot of
            // the device XML.
            XmlDevice = DeviceXmlUtil.Serializer.Deserialize(device.DeviceXml);
        }

        /// <summary>
        /// Device data
        /// </summary>
        public IDetailedDevice Device => m_device;
        /// <summary>
        /// Exposes the settings object so extension methods can read values such as the rejected
        /// map list.
        /// </summary>
        public IDeviceSettings Settings => m_settings;

        /// <summary>
        /// Unit id
        /// </summary>
        public uint UnitId => m_device.UnitID;

        /// <summary>
        /// User friendly device name
        /// </summary>
        public string FriendlyName
        {
            get { return m_settings.FriendlyName; }
            set
            {
                m_settings.FriendlyName = value;
                // Raises the notification after the store so bound views read the new value.
                RaisePropertyChanged(() => FriendlyName);
            }
        }

        /// <summary>
        /// Device model
        /// </summary>
        public string Model => m_device.Model;

        /// <summary>
        /// Firmware version
        /// </summary>
        public string FirmwareVersion => m_device.FirmwareVersion;

        /// <summary>
        /// Firmware version formatted in a human readable way
        /// </summary>
        public string DisplayFirmwareVersion
        {
            // Any numeric string works, for example "1205" gives "12.05" and "5" gives "0.05";
            // text that is not a number gives an empty string rather than an exception.
            get
            {
                // div by 100 to convert to 2.30, and use common formatting
                return double.TryParse(this.FirmwareVersion, out double firmwareIntValue)
                    ? (firmwareIntValue / 100d).ToString(format: "F2", CultureInfo.InvariantCulture)
                    : string.Empty;
            }
        }

        /// <summary>
        /// Serial number
        /// </summary>
        public string SerialNumber => m_device.SerialNumber;

        public string PartNumber => m_device.FirmwarePartNumber;

        /// <summary>
        /// Comes from the device capabilities, not from the parsed XML.
        /// </summary>
        public MarketSegment MarketSegment => Capabilities.MarketSegment;

        /// <summary>
        /// Registration email address
        /// </summary>
        public string RegistrationEmail => m_settings.RegistrationEmail;

        /// <summary>
        /// Registration phone number
        /// </summary>
        public string RegistrationPhoneNumber => m_settings.RegistrationPhoneNumber;

        /// <summary>
        /// Registration email or phone number
        /// </summary>
        public string RegistrationUserName => m_settings.RegistrationUserName;

        /// <summary>
        /// Registration To
        /// </summary>
        public string RegistrationTo => new[] { RegistrationUserName, RegistrationEmail, RegistrationPhoneNumber }
            .FirstOrDefault(value => !string.IsNullOrWhiteSpace(value));

        /// <summary>
        /// Device image path
        /// </summary>
        public string GraphicPath => m_device.GraphicPath;

        /// <summary>
        /// True if backup should be made by server side maintenance
        /// </summary>
        public bool ShouldAlwaysBackup
        {
            get { return m_settings.ShouldAlwaysBackup; }
            // Unlike FriendlyName, setting this raises no change notification.
            set { m_settings.ShouldAlwaysBackup = value; }
        }

        public ICapabilities Capabilities => m_device.Capabilities;

        public string PendingWlcOrderId
        {
            get => m_settings.PendingWlcOrderId;
            set
            {
                m_settings.PendingWlcOrderId = value;
                RaisePropertyChanged(() => PendingWlcOrderId);
            }
        }

        public Dorleren.Omt.Util.Net.OAuth.OAuthData OAuthData
        {
            get => m_settings.OAuthData;
            set
            {
                m_settings.OAuthData = value;
                RaisePropertyChanged(() => OAuthData);
            }
        }

        public DlcCategory SupportedDlcCategories => m_supportedDlcCategories;

        public DeviceXmlUtil.XmlDevice XmlDevice { get; }

        /// <summary>
        /// False when the LTE extension is missing, when it reports no LTE, or when it carries a
        /// blank IMEI.
        /// </summary>
        public bool SupportsCellularData => (XmlDevice.Extensions.LTEExtension?.SupportsLTE ?? false)
            && !string.IsNullOrWhiteSpace(XmlDevice.Extensions.LTEExtension?.IMEI);

        /// <summary>
        /// A missing CiqVersion makes the lifted comparison false, so only a known major version of
        /// 4 or more counts.
        /// </summary>
        public bool SupportsCiqGlances => XmlDevice.Extensions.IQAppExt.CiqVersion?.Major >= 4;

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, this is true either for a 4_2 or 4_3 segment
        /// device with garage or camera support, or for an AOEM device whose XML reports traffic
        /// support.
        /// </summary>
        public bool SupportsShopPod => 
            (Capabilities.MarketSegment == MarketSegment.NEXTGEN_AUTO_4_2 ||
             Capabilities.MarketSegment == MarketSegment.NEXTGEN_AUTO_4_3)
            && (Device.SupportsGarage() || Device.SupportsSafetyCamera())
            || (Capabilities.IsAoem && (XmlDevice.Extensions.TrafficExtension?.SupportsTraffic ?? false));


        /// <summary>
        /// EXPRESS devices always qualify; MSUS devices qualify only when their mass storage data
        /// types include the named-maps key.
        /// </summary>
        public bool SupportsOptionalMaps =>
            this.Device.MapUpdateType == MapUpdateType.EXPRESS ||
            (this.Device.MapUpdateType == MapUpdateType.MSUS &&
             this.XmlDevice.MassStorageMode.DataTypes.ContainsKey("PreProgrammedNamedMaps"));


        public override string ToString()
        {
            // Produces text such as "Model (1234): ms.XT2 sv.230", with the raw firmware string
            // rather than the formatted one.
            return $"{Model} ({UnitId}): ms.{Capabilities.MarketSegment} sv.{FirmwareVersion}";
        }
    }
}
