using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Service.Utility;
using NLog;

namespace Dorleren.Omt.Service.Device
{
   /// <summary>
   /// Device details
   /// </summary>
   [DataContract]
   [KnownType(typeof(Hyperlink))]
   [KnownType(typeof(BasicCapabilities))]
   public class DeviceDetails : IDeviceDetails
   {
      /// <summary>
      /// Used only to warn about a malformed support page URL.
      /// </summary>
      private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

      /// <summary>The device's serial number</summary>
      [DataMember(Order = 0, Name = "SerialNumber")]
      public string SerialNumber { get; private set; }

      /// <summary>Graphic path used for graphicus</summary>
      [DataMember(Order = 1, Name = "GraphicPath")]
      public string GraphicPath { get; private set; }

      /// <summary>
      /// Basic capabilities. This is just a way for service UI to determine which tool should be in charge of the device without having to load the actual device
      /// It contains no information about device XML itself.
      /// </summary>
      [DataMember(Order = 2, Name = "Capabilities")]
      public IBasicCapabilities Capabilities { get; private set; }

      /// <summary>The type of storage for custom maps/updates</summary>
      [DataMember(Order = 3, Name = "ExpansionType")]
      public ExpansionType ExpansionType { get; private set; }

      /// <summary>The location on a device of the custom map directory</summary>
      [DataMember(Order = 4, Name = "MapStorageLocation")]
      public MapStorageLocation MapStorageLocation { get; private set; }

      /// <summary>The link to the support page for this device</summary>
      [DataMember(Order = 5, Name = "SupportUrl")]
      public Uri SupportPageUrl { get; private set; }

      /// <summary>
      /// Returns the list of manuals
      /// </summary>
      [DataMember(Order = 6, Name = "Manuals")]
      private readonly List<IHyperlink> m_manuals = new List<IHyperlink>();

      /// <summary>Gets whether or not the device is registered with Dorleren</summary>
      [DataMember(Order = 7, Name = "IsContactRegistered")]
      public bool IsContactRegistered { get; private set; }

      /// <summary>
      /// Returns the list of manuals
      /// </summary>
      public IReadOnlyCollection<IHyperlink> Manuals
      {
         // Returns a live read-only wrapper over the list, not a snapshot.
         get { return m_manuals.AsReadOnly(); }
      }

      /// <summary>The registered device model for this device</summary>
      [DataMember(Order = 9, Name = "RegisteredDeviceModel")]
      public string RegisteredDeviceModel { get; private set; }

      /// <summary>True if that device supports connect. True for all ant/usb Dorleren devices, and 3rd party devices if load succesful</summary>
      [DataMember(Order = 10, Name = "SupportsConnect")]
      public bool? SupportsConnect { get; private set; }

      /// <summary>Specifies whether a device requires an update.txt file or not.</summary>
      [DataMember(Order = 11, Name = "NeedsUpdateTxt")]
      public bool NeedsUpdateTxt { get; private set; }

      /// <summary>
      /// Private constructor for device details
      /// </summary>
      /// <param name="mountType"></param>
      private DeviceDetails(MountType mountType)
      {
         // Every instance starts with Unknown-segment capabilities, so a failed TryCreate still
         // hands out usable details.
         Capabilities = new BasicCapabilities(MarketSegment.Unknown, false, mountType, false);
      }

      /// <summary>
      /// Creates the device details object from the data store if it is valid, if not returns false
      /// </summary>
      public static bool TryCreate(IDataStore dataStore, MountType mountType, out DeviceDetails details)
      {
         // The out value is always assigned, even when false is returned, so callers get default
         // details rather than null.
         details = new DeviceDetails(mountType);

         //if we don't have a marketsegment we don't have data yet because software title is required
         if (dataStore.GetInt("MarketSegment") == null)
         {
            // Both checks must run before any field is filled, so a false result leaves only the
            // default capabilities set.
            return false;
         }

         //if we don't have a serial number we don't have data yet because device must have one
         if (string.IsNullOrEmpty(dataStore.GetString("SerialNumber")))
         {
            return false;
         }

         // Integers are cast without range checks, so a stored value outside the enum gives an
         // undefined member rather than an error; a missing key gives zero.
         var marketSegment = (MarketSegment)dataStore.GetInt("MarketSegment").GetValueOrDefault();
         details.SupportsConnect = dataStore.GetBool("IsSupportedByConnect");

         var isGemini = dataStore.GetBool("IsGemini") ?? false;
         // The capabilities are replaced only after connect support has been read, since it feeds
         // into them and may stay null.
         details.Capabilities = new BasicCapabilities(marketSegment, details.SupportsConnect, mountType, isGemini);
         details.ExpansionType = (ExpansionType)dataStore.GetInt("ExpansionType").GetValueOrDefault();
         details.MapStorageLocation = (MapStorageLocation)dataStore.GetInt("MapStorageLocation").GetValueOrDefault();
         details.SerialNumber = dataStore.GetString("SerialNumber");
         details.GraphicPath = dataStore.GetString("GraphicPath");
         details.NeedsUpdateTxt = dataStore.GetBool("NeedsUpdateTxt") ?? false;

         var page = dataStore.GetString("SupportPageUrl");
         Uri urlObj;

         // Only absolute URLs are accepted; a null, relative or malformed value leaves
         // SupportPageUrl null and logs a warning instead of failing the create.
         if (Uri.TryCreate(page, UriKind.Absolute, out urlObj))
         {
            details.SupportPageUrl = urlObj;
         }
         else
         {
            Logger.Warn("Poorly formed url returned for support page url: {0}", page);
         }
         // A missing manuals list gives an empty collection, so Manuals is never null.
         var manualsList = dataStore.GetHyperlinkList("Manuals") ?? new List<IHyperlink>();
         details.m_manuals.AddRange(manualsList);

         // Note that the store key is "IsRegistered" while the contract name is
         // "IsContactRegistered".
         details.IsContactRegistered = dataStore.GetBool("IsRegistered") ?? false;
         details.RegisteredDeviceModel = dataStore.GetString("RegisteredDeviceModel");

         return true;
      }
   }
}
