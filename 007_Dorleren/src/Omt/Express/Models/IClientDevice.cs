using System.ComponentModel;

using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Express.UI.Updates.Map;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Update.Map;

using ApiCapabilities = Dorleren.Omt.Service.Device.ICapabilities;

using XmlCapabilities = DeviceXmlUtil.XmlDevice.ACapabilities;
using XmlDevice = DeviceXmlUtil.XmlDevice;

namespace Dorleren.Omt.Express.Models
{
    public interface IClientDevice : INotifyPropertyChanged
    {
        #region Properties

        /// <summary>Gets the device's unit ID.
        /// The unit ID of the device.
        /// <remarks>This should not be written because the express model should be read-only.</remarks>
        /// </summary>
        uint UnitId { get; }

        /// <summary>
        /// Gets or sets the user-provided friendly name.
        /// </summary>
        string FriendlyName { get; set; }

        /// <summary>Returns the model name of a device.
        /// <remarks>This should not be written because the express model should be read-only.</remarks>
        /// </summary>
        string Model { get; }

        /// <summary> Gets or sets the firmware version of the device. 
        /// <remarks> The <see cref="DisplayFirmwareVersion"/> is the text portion of the firmware version
        ///     of the device. Prefer using that anywhere that it makes sense.
        /// </remarks>
        /// <remarks> This is often a logical version of a device's firmware. For example,
        /// this version should keep up to date with the device software.  </remarks>
        ///   <remarks>
        /// Do not confuse this with the actual device
        /// firmware version that is stored in <see cref="IDevice.FirmwareVersion"/>. Use Device's firmware version
        /// if a device's firmware needs to be verified when being loaded. For other uses, the
        /// logical version is appropriate.
        ///      </remarks>
        ///      <remarks>
        /// This should not be written to because the express model should be read-only.
        /// </remarks>
        ///      </summary>
        string FirmwareVersion { get; }

        /// <summary>
        /// Gets the text portion of the <see cref="FirmwareVersion"/>. Use this to display the version of a device.
        /// </summary>
        string DisplayFirmwareVersion { get; }

        /// <summary>Gets the serial number for the device
        /// <remarks>This should not be set after initial construction because the express model should be read-only.</remarks>
        /// </summary>
        string SerialNumber { get; }

        /// <summary>Gets the part number of the device's firmware, that purchases are matched with.</summary>
        string PartNumber { get; }

        /// <summary>Gets the device's market segment.</summary>
        Networking.Omt.Dto.UnitService.MarketSegment MarketSegment { get; }

        /// <summary>
        /// The email this device is registered to
        /// </summary>
        string RegistrationEmail { get; }

        /// <summary>
        /// The phone number this device is registered to
        /// </summary>
        string RegistrationPhoneNumber { get; }

        /// <summary>
        /// The user name this device is registered to
        /// </summary>
        string RegistrationUserName { get; }

        /// <summary>
        /// The registration alt1 field
        /// </summary>
        string RegistrationTo { get; }

        /// <summary>Returns if the device should always try to backup to computer on sync
        /// <remarks>This should not be written because the express model should be read-only.</remarks>
        /// </summary>
        bool ShouldAlwaysBackup { get; set; }

        /// <summary>
        /// Returns the device's graphic.
        /// </summary>
        string GraphicPath { get; }

        /// <summary>
        /// Returns the devices capabilities. Do not write to this, and do not reassign.
        /// The caller will recieve a live version of the capabilities applicable for this device.
        /// </summary>
        ApiCapabilities Capabilities { get; }

        /// <summary>
        /// Returns information about this device. Do not write to this, and do not reassign.
        /// The caller will recieve a live version of the device information applicable for this device.
        /// </summary>
        IDetailedDevice Device { get; }

        IDeviceSettings Settings { get; }

        /// <summary>
        /// A combination of DlcCategory bits. Test each bit with HasFlag rather than comparing for
        /// equality.
        /// </summary>
        DlcCategory SupportedDlcCategories { get; }
        /// <summary>
        /// The same name also appears on IDeviceSettings.
        /// </summary>
        string PendingWlcOrderId { get; set; }

        /// <summary>
        /// The account token held in the device settings; setting it raises PropertyChanged.
        /// </summary>
        Dorleren.Omt.Util.Net.OAuth.OAuthData OAuthData { get; set; }

        /// <summary>
        /// You should only use this for the rare sync instances where ant templates are required.
        /// Please do not put things in this class! Only add things to this class if you've consulted with the product owner.
        /// </summary>
        XmlDevice XmlDevice { get; }

        /// <summary>
        /// Support flags are read-only and may be bound to by the UI, since the interface raises
        /// PropertyChanged.
        /// </summary>
        bool SupportsCellularData { get; }
        
        bool SupportsCiqGlances { get; }

        bool SupportsShopPod { get; }

        bool SupportsOptionalMaps { get; }
        #endregion Properties
    }
}
