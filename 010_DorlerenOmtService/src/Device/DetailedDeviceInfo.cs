using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Service.Utility;
using NLog;

namespace Dorleren.Omt.Service.Device
{
   /// <summary>
   /// Detailed device info class that inherits from IDeviceInfo
   /// </summary>
   [DataContract]
   [KnownType(typeof(Hyperlink))]
   [KnownType(typeof(BasicCapabilities))]
   [KnownType(typeof(DeviceDetails))]
   [KnownType(typeof(AntFSMountPoint))]
   [KnownType(typeof(AntRenbeDexMountPoint))]
   [KnownType(typeof(Dorleren.Omt.Device.Detection.DeviceInfo))]
   [KnownType(typeof(MassStorageMountPoint))]
   [KnownType(typeof(UsbRenbeDexMountPoint))]
   [KnownType(typeof(UnknownMountPoint))]
   [KnownType(typeof(UnreferencedVolumeMountPoint))]
   [KnownType(typeof(PortableDeviceMountPoint))]
   public class DetailedDeviceInfo : IDetailedDeviceInfo
   {
      /// <summary>
      /// The logger is unused here; the two fields below form the serialized contract and must keep
      /// their Name and Order.
      /// </summary>
      private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
      /// <summary>
      /// Declared as IDeviceInfo, so the concrete detection DeviceInfo type has to stay in the
      /// KnownType list for serialization to succeed.
      /// </summary>
      [DataMember(Order = 0, Name = "DeviceInfo")]
      private readonly IDeviceInfo m_deviceInfo;

      [DataMember(Order = 1, Name = "DeviceDetails")]
      private readonly IDeviceDetails m_deviceDetails;

      /// <summary> The Unit ID of the device. </summary>
      public uint UnitID
      {
         get { return m_deviceInfo.UnitID; }
      }

      /// <summary> The type of device. </summary>
      public ushort DeviceType
      {
         get { return m_deviceInfo.DeviceType; }
      }

      /// <summary> The manufacturer ID, 1 is Dorleren. </summary>
      public ushort ManufacturerID
      {
         get { return m_deviceInfo.ManufacturerID; }
      }

      /// <summary>This "model" is the "SeamlessLicensingPartNumber", when finally reading the device, it will be fixed and returned</summary>
      public string Model
      {
         get
         {
            // Only null or empty triggers the fallback, so a whitespace model is returned as is;
            // DetailedDevice also treats whitespace as missing.
            return string.IsNullOrEmpty(m_deviceInfo.Model) ? m_deviceDetails.RegisteredDeviceModel : m_deviceInfo.Model;
         }
      }

      /// <summary>The registered device model for this device</summary>
      public string RegisteredDeviceModel
      {
         get { return m_deviceDetails.RegisteredDeviceModel; }
      }

      /// <summary>Gets the firmware's part number</summary>
      public string FirmwarePartNumber { get { return m_deviceInfo.FirmwarePartNumber; } }

      /// <summary>Gets the pairing status of the device</summary>
      public PairingStatus PairingStatus { get { return m_deviceInfo.PairingStatus; } }

      /// <summary>Gets the MountPoint of the device</summary>
      public IMountPoint MountPoint { get { return m_deviceInfo.MountPoint; } }

      /// <summary>Serial number</summary>
      public string SerialNumber
      {
         get { return m_deviceDetails.SerialNumber; }
      }

      /// <summary>The graphic path</summary>
      public string GraphicPath
      {
         get { return m_deviceDetails.GraphicPath; }
      }

      /// <summary>The type of storage for custom maps/updates</summary>
      public ExpansionType ExpansionType
      {
         get { return m_deviceDetails.ExpansionType; }
      }

      /// <summary>The location on a device of the custom map directory</summary>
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

      /// <summary>The device manuals</summary>
      public IReadOnlyCollection<IHyperlink> Manuals { get { return m_deviceDetails.Manuals; } }

      /// <summary>
      /// If the device doesn't exist this will be empty.
      /// </summary>
      public IBasicCapabilities Capabilities
      {
         // These are the basic capabilities built from the data store, which default to the
         // Unknown segment when the store held no data.
         get { return m_deviceDetails.Capabilities; }
      }

      /// <summary>
      /// Gets whether this device type requires an update.txt file to be present at the time when updates are downloaded to the device
      /// </summary>
      public bool NeedsUpdateTxt
      {
         get { return m_deviceDetails.NeedsUpdateTxt; }
      }

      /// <summary>
      /// Constructor
      /// </summary>
      public DetailedDeviceInfo(IDeviceInfo info, IDeviceDetails details)
      {
         // Both parts are required because every getter reads through one of them without a null
         // check.
         if (info == null)
         {
            throw new ArgumentNullException("info");
         }

         if (details == null)
         {
            throw new ArgumentNullException("details");
         }

         m_deviceInfo = info;
         m_deviceDetails = details;
      }
   }
}
