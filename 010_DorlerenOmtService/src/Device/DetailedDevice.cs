using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.FitSettings;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Service.Utility;
using NLog;
using Networking.Omt.Dto.UnitService;

namespace Dorleren.Omt.Service.Device
{
   /// <summary>
   /// Allows users to query the features that a device supports
   /// </summary>
   [DataContract]
   [KnownType(typeof(Hyperlink))]
   [KnownType(typeof(List<IHyperlink>))]
   [KnownType(typeof(Capabilities))]
   [KnownType(typeof(DorlerenDevice))]
   [KnownType(typeof(DeviceDetails))]
   [KnownType(typeof(AntFSMountPoint))]
   [KnownType(typeof(AntRenbeDexMountPoint))]
   [KnownType(typeof(DetailedDeviceInfo))]
   [KnownType(typeof(MassStorageMountPoint))]
   [KnownType(typeof(UsbRenbeDexMountPoint))]
   [KnownType(typeof(UnknownMountPoint))]
   [KnownType(typeof(UnreferencedVolumeMountPoint))]
   [KnownType(typeof(PortableDeviceMountPoint))]
   public class DetailedDevice : IDetailedDevice
   {
      /// <summary>
      /// The logger is unused in this class; the three private fields below are what the serializer
      /// writes, so renaming a field keeps the wire name but changing Name or Order alters the
      /// contract.
      /// </summary>
      private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
      /// <summary>
      /// Fields are serialized through their interface types, which is why every concrete class
      /// that can sit behind them must be listed as a KnownType above.
      /// </summary>
      [DataMember(Order = 0, Name = "Device")]
      private readonly IDevice m_device;

      [DataMember(Order = 1, Name = "DeviceDetails")]
      private readonly IDeviceDetails m_deviceDetails;

      [DataMember(Order = 2, Name = "Capabilities")]
      private readonly ICapabilities m_capabilities;

      /// <summary> Basic Capabilities </summary>
      public ICapabilities Capabilities
      {
         // The same capabilities object serves both this property and the explicit
         // IDeviceDetails.Capabilities, so the basic capabilities in the stored details are never
         // exposed here.
         get { return m_capabilities; }
      }

      /// <summary>
      /// Returns basic capabilities
      /// </summary>
      IBasicCapabilities IDeviceDetails.Capabilities
      {
         // Callers holding this object as IDeviceDetails see the full capabilities narrowed to
         // IBasicCapabilities, not the value held in m_deviceDetails.
         get { return m_capabilities; }
      }

      /// <summary>Device that gives device related information</summary>
      public IDevice Device
      {
         get { return m_device; }
      }

      /// <summary>Device serial number</summary>
      public string SerialNumber
      {
         // Identity and presentation values such as serial number, graphic path, storage, support
         // page and manuals come from the details, while live device state comes from m_device.
         get { return m_deviceDetails.SerialNumber; }
      }

      /// <summary>Graphic path</summary>
      public string GraphicPath
      {
         get { return m_deviceDetails.GraphicPath; }
      }

      /// <summary>Expansion type</summary>
      public ExpansionType ExpansionType
      {
         get { return m_deviceDetails.ExpansionType; }
      }

      /// <summary>Map storage location</summary>
      public MapStorageLocation MapStorageLocation
      {
         get
         {
            return m_deviceDetails.MapStorageLocation;
         }
      }

      /// <summary>The support page url</summary>
      public Uri SupportPageUrl
      {
         get { return m_deviceDetails.SupportPageUrl; }
      }

      /// <summary>Returns the list of manuals</summary>
      public IReadOnlyCollection<IHyperlink> Manuals
      {
         get { return m_deviceDetails.Manuals; }
      }

      /// <summary>This "model" is the "SeamlessLicensingPartNumber", when finally reading the device, it will be fixed and returned</summary>
      public string Model
      {
         get
         {
            // A model that is null, empty or whitespace falls back to the registered model, so "
            // " yields RegisteredDeviceModel; the info class only falls back on null or empty.
            return string.IsNullOrWhiteSpace(m_device.Model) ? m_deviceDetails.RegisteredDeviceModel : m_device.Model;
         }
      }

      /// <summary>The registered device model for this device</summary>
      public string RegisteredDeviceModel
      {
         get { return m_deviceDetails.RegisteredDeviceModel; }
      }

      /// <summary>Gets the FIT CIQ App cache sizes that are installed on the device.</summary>
      public ReadOnlyDictionary<Guid, long> InstalledMediaIqAppCacheSizes
      {
         get { return m_device.InstalledMediaIqAppCacheSizes; }
      }

      /// <summary>Gets the update files that are sent to each location on device</summary>
      public ReadOnlyDictionary<string, string> UpdatesToInstallLocations
      {
         get { return m_device.UpdatesToInstallLocations; }
      }

      /// <summary>Gets the installed connect iq applications on the device.</summary>
      public IReadOnlyCollection<InstalledIqApp> InstalledIqApps
      {
         get { return m_device.InstalledIqApps; }
      }

      /// <summary>Gets the list of langauges the device supports.</summary>
      public IReadOnlyCollection<string> SupportedDeviceLanguages
      {
         get { return m_device.SupportedDeviceLanguages; }
      }

      public DeviceXmlUtil.XmlDevice XmlDevice => m_device.XmlDevice;

      /// <summary>Gets whether or not the device can delete it's Device.xml</summary>
      public bool CanDeleteDeviceXml
      {
         get
         {
            return m_device.CanDeleteDeviceXml;
         }
      }
      /// <summary>Gets whether or not the device will attempt to connect to wifi when asked via Ant command</summary>
      public bool CanVerifyWifi
      {
         get { return m_device.CanVerifyWifi; }
      }

      /// <summary>Gets the information on SD Card (DorlerenDevice.xml content) - only valid if FileSystemCapabilities includes Sdcard.</summary>
      public ExternalStorageLocation SdCardInfo
      {
         get { return m_device.SdCardInfo; }
      }

      /// <summary>Gets the device Ids for Network Devices</summary>
      public IReadOnlyCollection<uint> NetworkDeviceIds
      {
         get { return m_device.NetworkDeviceIds; }
      }

      /// <summary>Gets the device GMAs for Network Devices</summary>
      public IReadOnlyCollection<string> NetworkGmas
      {
         get { return m_device.NetworkGmas; }
      }

      /// <summary>Gets the supported tools of a tool device</summary>
      public IReadOnlyCollection<SupportedTool> SupportedTools
      {
         get { return m_device.SupportedTools; }
      }

      /// <summary>This is the same value you get from deviceDetails, specifies a device level value if the device both requires and can support the update.txt</summary>
      public bool NeedsUpdateTxt { get { return m_deviceDetails.NeedsUpdateTxt; } }

      /// <summary>Gets whether or not we should eject the device after transferring the firmware</summary>
      public bool EjectAfterFirmwareTransfer { get { return m_device.EjectAfterFirmwareTransfer; } }

      /// <summary>Gets the firmware's part number</summary>
      public string FirmwarePartNumber { get { return m_device.FirmwarePartNumber; } }

      /// <summary>Gets the firmware's version</summary>
      public string FirmwareVersion { get { return m_device.FirmwareVersion; } }

      /// <summary>Gets the list of voices active on this device.</summary>
      public IReadOnlyCollection<string> ActiveVoices { get { return m_device.ActiveVoices; } }

      /// <summary>Gets device's current unlock codes - this may get updated periodically throughout the lifetime of a service.</summary>
      public IReadOnlyCollection<string> UnlockCodes { get { return m_device.UnlockCodes; } }

      /// <summary>Gets the current user language selected by device.</summary>
      public string ActiveLanguage { get { return m_device.ActiveLanguage; } }

      /// <summary>Gets the device's XML file</summary>
      public string DeviceXml { get { return m_device.DeviceXml; } }

      /// <summary>Gets the first fix time on the device</summary>
      public long FirstFix { get { return m_device.FirstFix; } }

      /// <summary>Gets whether or not we need to explicitly delete files on this device or instead we can delete the folder and the files get deleted.</summary>
      public bool RequiresExplicitFileDelete { get { return m_device.RequiresExplicitFileDelete; } }

      /// <summary>Gets a value indicating whether the device is setup to use GLO service offerings. </summary>
      public bool IsSetupIncomplete { get { return m_device.IsSetupIncomplete; } }

      /// <summary>Gets whether or not the device supports downloading traffic data.</summary>
      public bool SupportsTraffic { get { return m_device.SupportsTraffic; } }

      /// <summary>Gets whether or not the device supports downloading weather and forecast data.</summary>
      public bool SupportsCellularData { get { return m_device.SupportsCellularData; } }

      /// <summary>Gets the device's IMEI</summary>
      public string IMEI { get { return m_device.IMEI; } }

      /// <summary>Gets the device's OEM volumes.</summary>
      public IReadOnlyCollection<OEMVolume> OEMVolumes { get { return m_device.OEMVolumes; } }

      /// <summary>Gets maximum number of Connect IQ apps supported.</summary>
      public int MaxIqApps { get { return m_device.MaxIqApps; } }

      /// <summary>Gets maximum disk space allowed for Connect IQ apps.</summary>
      public long MaxIqAppsDiskSpace { get { return m_device.MaxIqAppsDiskSpace; } }

      /// <summary>Gets the Unit ID of the device</summary>
      public uint UnitID { get { return m_device.UnitID; } }

      /// <summary>Gets the device type</summary>
      public ushort DeviceType { get { return m_device.DeviceType; } }

      /// <summary>Gets the manufacturer ID of the device</summary>
      public ushort ManufacturerID { get { return m_device.ManufacturerID; } }

      /// <summary>Gets the status of the device's battery</summary>
      public BatteryStatus BatteryStatus { get { return m_device.BatteryStatus; } }

      /// <summary>Gets the pairing status of the device</summary>
      public PairingStatus PairingStatus { get { return m_device.PairingStatus; } }

      /// <summary>Gets the MountPoint of the device</summary>
      public IMountPoint MountPoint { get { return m_device.MountPoint; } }

      /// <summary> Gets a lookup of DeviceDataType based on the their ID. </summary>
      public ILookup<string, DeviceDataType> DataTypes { get { return m_device.DataTypes; } }

      /// <summary>Gets the supported settings by the device. First Key is the FIT group which is a numeric string ("0", "1", etc). Inside that group is the list of FIT settings and their definitions. </summary>
      public ILookup<string, DeviceFitSetting> SupportedSettings { get { return m_device.SupportedSettings; } }

      /// <summary>Gets the menu structure - only available for devices that support Device File Version 6 and higher</summary>
      public FitMenuGroup SettingsMenu { get { return m_device.SettingsMenu; } }

      /// <summary>Gets the device file update files that are sent to each location on device</summary>
      public ILookup<string, DeviceUpdateFile> UpdateFiles { get { return m_device.UpdateFiles; } }

      public Networking.Omt.Dto.UnitService.MapUpdateType MapUpdateType => m_deviceDetails.MapUpdateType;

      public Networking.Omt.Dto.UnitService.XmlRepair XmlRepair => m_deviceDetails.XmlRepair;

      /// <summary>
      /// Create a DetailedDevice based on an attached device
      /// </summary>
      /// <param name="device"></param>
      /// <param name="deviceDetails"></param>
      /// <param name="capabilities"></param>
      public DetailedDevice(IDevice device, IDeviceDetails deviceDetails, ICapabilities capabilities)
      {
         // All three parts are required because every property dereferences one of them without a
         // null check; failing here keeps later getters from throwing NullReferenceException.
         if (device == null)
         {
            throw new ArgumentNullException("device");
         }

         if (deviceDetails == null)
         {
            throw new ArgumentNullException("deviceDetails");
         }

         if (capabilities == null)
         {
            throw new ArgumentNullException("capabilities");
         }

         // The references are stored, not copied, so the getters reflect later changes made to
         // these objects, such as updated unlock codes.
         m_device = device;
         m_deviceDetails = deviceDetails;
         m_capabilities = capabilities;
      }
   }
}
