/*
 * Moves devices and settings from an older client's settings XML under the migration path into the
 * current services. Start runs device migration and settings migration together and logs a
 * failure. Device migration adds each Device element to a holding device list and sets up
 * auto-sync where an encrypted OAuth file exists for that unit. Settings migration carries over
 * the download schedule, proxy, startup and auto-update choices. GetMigratoryDevicesAsync later
 * drains the holding list: it records installed updates per device, returns the devices with their
 * OAuth data, moves passkey files and deletes the settings file, so the file-based steps find
 * nothing afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Xml.Linq;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Service.Configuration;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Shared;
using Dorleren.Omt.Service.Shared.Encryption;
using Dorleren.Omt.Service.Sync;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Service.Util;
using Dorleren.Omt.Service.Utility;
using Dorleren.Omt.Util.IO;
using Dorleren.Omt.Util.Net.OAuth;
using NLog;
using ProtoBuf;

namespace Dorleren.Omt.Service.Migration
{
   /// <summary>
   /// WCF keeps one instance of this class for every call and lets in one call at a time.
   /// Exceptions are routed through ErrorHandler.
   /// </summary>
   [ServiceBehavior(ConcurrencyMode = ConcurrencyMode.Single, InstanceContextMode = InstanceContextMode.Single),
   ErrorHandlerBehavior(typeof(ErrorHandler))]
   public class MigrationService : IMigrationService, Autofac.IStartable
   {
      #region Non-public Types

      /// <summary>
      /// Filled by protobuf-net from decrypted SSO files. The DataMember Order values act as the
      /// protobuf field numbers 1 to 4, so changing them breaks reading files that already exist.
      /// </summary>
      [DataContract]
      private class CoreOAuthDto
      {
         [DataMember(Order = 1, Name = "Token")]
         public string Token { get; set; }

         [DataMember(Order = 2, Name = "TokenSecret")]
         public string TokenSecret { get; set; }

         [DataMember(Order = 3, Name = "Username")]
         public string Username { get; set; }

         [DataMember(Order = 4, Name = "UserId")]
         public long UserId { get; set; }

         public OAuthData AsOAuthData()
         {
            return new OAuthData(Token, TokenSecret, Username, UserId);
         }
      }

      /// <summary>
      /// Pairs an update key parsed from the settings file with the unit id it was installed on.
      /// GetMigratoryDevicesAsync filters these by unit id.
      /// </summary>
      private class InstalledUpdate
      {
         public UInt32 UnitId { get; private set; }

         public UpdateKey Key { get; private set; }

         public InstalledUpdate(UInt32 unitId, UpdateKey updateKey)
         {
            UnitId = unitId;
            Key = updateKey;
         }
      }

      #endregion

      #region Non-public Proeprties

      /// <summary>
      /// Path of the old settings XML. Device, settings and update parsing all read it, and
      /// GetMigratoryDevicesAsync deletes it at the end.
      /// </summary>
      internal string ExpressSettingsLocation
      {
         get { return PathUtil.SafeCombine(m_migrationBasePath, CoreSettingsFile); }
      }

      /// <summary>
      /// Passed to ClassicDeviceParser together with each Device element.
      /// </summary>
      internal string DorlerenDeviceXmlFolder
      {
         get { return PathUtil.SafeCombine(m_migrationBasePath, "GDXML"); }
      }

      /// <summary>
      /// Holds one encrypted OAuth file per device, named by the unit id's decimal string.
      /// </summary>
      internal string SsoInfoFolder
      {
         get { return PathUtil.SafeCombine(m_migrationBasePath, "SSO"); }
      }

      #endregion

      #region Constructors

      /// <summary>
      /// All six services must be non-null and the path must contain non-whitespace text. Nothing
      /// touches the disk here, so a missing folder only shows up once migration runs.
      /// </summary>
      public MigrationService(IDeviceService deviceService, ISyncService syncService, IEncryptionService encryptionService, IConfigurationService configurationService, IDownloadService downloadService, IUpdateService updateService, string migrationPath)
      {
         if(deviceService == null)
         {
            throw new ArgumentNullException("deviceService");
         }

         if(syncService == null)
         {
            throw new ArgumentNullException("syncService");
         }

         if(encryptionService == null)
         {
            throw new ArgumentNullException("encryptionService");
         }

         if(configurationService == null)
         {
            throw new ArgumentNullException("configurationService");
         }

         if(downloadService == null)
         {
            throw new ArgumentNullException("downloadService");
         }

         if(updateService == null)
         {
            throw new ArgumentNullException("updateService");
         }

         if(String.IsNullOrWhiteSpace(migrationPath))
         {
            throw new ArgumentException("Migration path must not be empty.");
         }

         m_deviceService = deviceService;
         m_syncService = syncService;
         m_encryptionService = encryptionService;
         m_configurationService = configurationService;
         m_downloadService = downloadService;
         m_updateService = updateService;
         m_migrationBasePath = migrationPath;
      }

      #endregion

      #region Non-public Methods

      /// <summary>
      /// Called once when the container starts. As an async void method it returns to the caller at
      /// the first await, so any exception from either task is caught and logged here.
      /// </summary>
      public async void Start()
      {
         try
         {
            // Both tasks are started before either is awaited, so device migration and settings
            // migration run interleaved.
            var migrateDevices = MigrateExpressDevicesAsync();
            var migrateSettings = MigrateExpressSettingsAsync();

            await Task.WhenAll(migrateDevices, migrateSettings);
         }
         catch(Exception e)
         {
            Logger.Warn("Unable to migrate Express devices.", e);
         }
      }

      /// <summary>
      /// Each device is handled inside its own try block, so one failing device is logged and the
      /// remaining devices still migrate.
      /// </summary>
      public async Task MigrateExpressDevicesAsync()
      {
         var devices = GetMigratoryDeviceElements();
         // The locale defaults to en_US. Only a non-empty ClientLanguage under Program replaces
         // it, and a missing element becomes an empty placeholder instead of a null.
         string locale = "en_US";
         if(File.Exists(ExpressSettingsLocation))
         {
            XElement programElement = (XElement.Load(ExpressSettingsLocation).Element("Program") ?? new XElement("Program"));
            XElement languageElement = (programElement.Element("ClientLanguage") ?? new XElement("ClientLanguage"));
            if (!string.IsNullOrEmpty(languageElement.Value))
            {
               locale = languageElement.Value;
            }
         }

         foreach(XElement deviceElement in devices)
         {
            var parser = new ClassicDeviceParser(deviceElement, DorlerenDeviceXmlFolder);
            try
            {
               var deviceIdentifier = new DeviceIdentifier(parser.GetUnitID(), parser.GetManufacturerID(), parser.GetDeviceType(), PairingStatus.PairingNotNeeded, parser.GetModel());
               IMountPoint mountPoint;
               // ManufacturerID 1 gets an AntFS mount point and 2 gets an AntRenbeDex one. Any
               // other value falls back to an UnknownMountPoint built from the unit id alone.
               switch(deviceIdentifier.ManufacturerID)
               {
                  case 1:
                     mountPoint = new AntFSMountPoint(deviceIdentifier);
                     break;
                  case 2:
                     mountPoint = new AntRenbeDexMountPoint(deviceIdentifier);
                     break;
                  default:
                     mountPoint = new UnknownMountPoint(parser.GetUnitID());
                     break;
               }
               var newDevice = new DorlerenDevice(parser, mountPoint);

               var detailsRequest = new GetDetailedDeviceRequest();
               detailsRequest.Device = newDevice;
               // Details are fetched first, so the device stored in the holding list and used for
               // sync is the detailed one rather than the bare parsed device.
               var detailsResponse = await m_deviceService.GetDeviceDetailsAsync(detailsRequest);

               var request = new AddDeviceRequest();
               request.Device = detailsResponse.Device;
               request.DeviceListId = ListId;
               
               await m_deviceService.AddDeviceAsync(request);
               Logger.Info("Migrated device successfully: {0}", newDevice.UnitID);
               // The OAuth file is named by the unit id's ToString. For example, unit 3912345678
               // reads SSO\3912345678.
               string oAuthCommands = PathUtil.SafeCombine(SsoInfoFolder, newDevice.UnitID.ToString());
               if (File.Exists(oAuthCommands))
               {
                  byte[] buffer = File.ReadAllBytes(oAuthCommands);
                  var data = GetOAuthData(buffer);
                  // Active tracker errors are suppressed only when the device is hybrid and has
                  // already seen that error.
                  bool suppressActiveTrackerError = parser.GetIsHybridDevice() && parser.GetHasSeenActivityTrackerError();
                  if (data != null)
                  {
                     var connectRequest = new SyncDeviceRequest
                     {
                        Device = detailsResponse.Device,
                        OAuth = data,
                        ShouldAutoSync = parser.GetShouldAutoSync(),
                        SuppressActiveTrackerError = suppressActiveTrackerError,
                        Locale = locale
                     };

                     // Auto-sync is configured only for devices that have an OAuth file. A decrypt
                     // or parse failure throws into the catch below after the device has already
                     // been added to the list.
                     await m_syncService.SetAutoSyncAsync(connectRequest);

                     Logger.Info("Migrated connected device successfully: {0}", newDevice.UnitID);
                  }
               }
            }
            catch(Exception e)
            {
               Logger.Warn("Unable to migrate device " + parser.GetUnitID(), e);
            }
         }
      }

      /// <summary>
      /// Returns without doing anything if the settings file is gone. Otherwise each section is
      /// optional and handled in turn, and the method ends with one configuration settings request.
      /// </summary>
      public async Task MigrateExpressSettingsAsync()
      {
         if(!File.Exists(ExpressSettingsLocation))
         {
            return;
         }

         Logger.Info("Migration Express settings");

         var doc = XElement.Load(ExpressSettingsLocation);

         var downloadManager = doc.Element("DownloadManager") ?? new XElement("DownloadManager");

         var downloadScheduleElement = downloadManager.Element("DownloadSchedule");
         if(downloadScheduleElement != null)
         {
            // Builds a 7 by 24 grid. Each DayN text is read character by character, where '1'
            // turns that hour on and anything else leaves it off. Shorter text leaves the later
            // hours off and longer text is cut at 24. For example, Day0 = "0011" turns on only
            // hours 2 and 3 of day 0.
            var schedule = new bool[7][];
            for(int i = 0; i < 7; i++)
            {
               schedule[i] = new bool[24];
               string elementName = String.Format("Day{0}", i);
               var dayElement = downloadScheduleElement.Element(elementName) ?? new XElement(elementName);
               for (int j = 0; j < dayElement.Value.Length && j < schedule[i].Length; ++j)
               {
                  schedule[i][j] = (dayElement.Value[j] == '1');
               }
            }

            var scheduleRequest = new DownloadScheduleRequest(schedule, 0);
            await m_downloadService.SetDownloadScheduleAsync(scheduleRequest);
            Logger.Info("Migrated download schedule.");
         }

         ProxyInfo proxyInfo = null;
         var proxyElement = downloadManager.Element("ProxySettings");
         if(proxyElement != null)
         {
            // UseSystemSettings, Url, Port, Username and Password must exist, because Element
            // returns null for a missing child and .Value then throws; only AutoDetect gets a
            // placeholder. TryParse leaves false or 0 when the text does not parse.
            bool useSystemSettings;bool.TryParse(proxyElement.Element("UseSystemSettings").Value, out useSystemSettings);
            string url = proxyElement.Element("Url").Value;
            int port; int.TryParse(proxyElement.Element("Port").Value, out port);
            string username = proxyElement.Element("Username").Value;
            string password = proxyElement.Element("Password").Value;
            bool autoDetect; bool.TryParse((proxyElement.Element("AutoDetect") ?? new XElement("AutoDetect")).Value, out autoDetect);
            // System settings take priority over auto-detect. In both cases proxyInfo stays null,
            // so the final configuration request carries no proxy.
            if (useSystemSettings)
            {
               Logger.Info("Previous client was set to use the default system proxy. Not setting proxy.");
            }
            else if (autoDetect)
            {
               Logger.Info("Previous client was set to auto-detect proxy. Proxy will be set from client.");
            }
            else
            {
               // A blank URL is passed as Off rather than Manual.
               var proxyOption = string.IsNullOrWhiteSpace(url) ? ProxyOption.Off : ProxyOption.Manual;
               // CreateProxyInfo can return null. That case is logged, proxyInfo stays null, and
               // no proxy request is sent.
               proxyInfo = ProxyInfo.CreateProxyInfo(proxyOption, url, port, username, password);
               if (proxyInfo == null)
               {
                  Logger.Warn("Migrated proxy information is invalid. Not setting proxy.");
               }
               else
               {
                  var proxyRequest = new ProxyInfoRequest(proxyInfo);
                  await m_configurationService.ConfigureServiceProxyAsync(proxyRequest);
                  Logger.Info("Configured migrated proxy.");
               }
            }
         }

         // This file lives under the common application data folder, not under the migration path.
         string keepRunningFilePath = PathUtil.SafeCombine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Dorleren\Express", KeepRunningFile);
         if(File.Exists(keepRunningFilePath))
         {
            try
            {
               // Any content other than exactly "0" means keep running, so an empty file or "0"
               // followed by a newline both give true. The file is deleted before the service
               // call, so if that call fails the error is logged and the setting is not read
               // again.
               bool keepRunning = File.ReadAllText(keepRunningFilePath) != "0";
               File.Delete(keepRunningFilePath);
               var startupRequest = new ServiceStartupRequest(keepRunning);
               await m_configurationService.SetStartupConfigurationAsync(startupRequest);

               Logger.Info("Migrated startup configuration.");
            }
            catch(Exception e)
            {
               Logger.Warn("Unable to read keeprunning.config.", e);
            }
         }

         string autoUpdateFilePath = PathUtil.SafeCombine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Dorleren\Express", AutoUpdateFile);
         if (File.Exists(autoUpdateFilePath))
         {
            try
            {
               // The same "0" rule applies. The value is rewritten as "1" or "0" to the new config
               // file before the old file is deleted, so a failed write leaves the old file in
               // place.
               bool isAutoUpdate = File.ReadAllText(autoUpdateFilePath) != "0";
               File.WriteAllText(SharedConstants.AutoUpdateConfigFile, isAutoUpdate ? "1" : "0");
               File.Delete(autoUpdateFilePath);

               Logger.Info("Migrated auto update configuration.");
            }
            catch (Exception e)
            {
               Logger.Warn("Unable to read autoinstall.config.", e);
            }
         }

         // This request is sent whenever the settings file existed, even if no section was
         // present. ShouldStartExpress is always true, and Proxy is the migrated manual proxy or
         // null.
         var configRequest = new ConfigurationSettingsRequest();
         configRequest.ShouldStartExpress = true;
         configRequest.Proxy = proxyInfo;
         await m_configurationService.SetConfigurationSettingsAsync(configRequest);
      }

      /// <summary>
      /// Works through the holding list device by device. Only devices that still have a matching
      /// Device element in the settings file are returned and removed from the list. request.Locale
      /// is used only for the map update lookups.
      /// </summary>
      public async Task<GetMigratoryDevicesResponse> GetMigratoryDevicesAsync(GetMigratoryDeviceRequest request)
      {
         var deviceElements = GetMigratoryDeviceElements();
         var installedUpdates = GetInstalledUpdates();
         var migratoryDeviceRequest = new GetDevicesRequest();
         migratoryDeviceRequest.DeviceListId = ListId;
         var deviceResponse = await m_deviceService.GetDevicesAsync(migratoryDeviceRequest);
 
         var devices = new List<MigratoryDevice>();
         foreach(var device in deviceResponse.Devices)
         {
            // get the rich details for every device
            var detailsRequest = new GetDetailedDeviceRequest();
            detailsRequest.Device = device;
            // Details are requested before the element check, so a device that is skipped still
            // costs one details call.
            var detailsResponse = await m_deviceService.GetDeviceDetailsAsync(detailsRequest);

            // The match compares the UnitId text with the unit id's ToString, so every Device
            // element must have a UnitId child.
            var element = deviceElements.FirstOrDefault(x => x.Element("UnitId").Value == device.UnitID.ToString());
            // Devices without a matching element are skipped and stay in the holding list.
            if(element == null)
            {
               continue;
            }

            OAuthData oAuth = null;
            string previousOAuthLocation = PathUtil.SafeCombine(SsoInfoFolder, device.UnitID.ToString());
            if (File.Exists(previousOAuthLocation))
            {
               byte[] buffer = File.ReadAllBytes(previousOAuthLocation);
               oAuth = GetOAuthData(buffer);
            }

            // Installed map updates become part numbers: the device's available map updates are
            // searched for one whose key equals the installed key, and its recommended part number
            // is taken. Other update types keep their key as it is. The map lookup runs once for
            // each installed map update.
            var installedForDevice = installedUpdates.Where(x => x.UnitId == detailsRequest.Device.UnitID);
            var partNumbers = new List<string>();
            var updateKeys = new List<IUpdateKey>();
            foreach (var installed in installedForDevice)
            {
               if(installed.Key.UpdateType == UpdateType.Map)
               {
                  var mapUpdateRequest = new MapUpdateRequest { Device = detailsResponse.Device, Locale = request.Locale };
                  var mapsResponse = await m_updateService.GetMapUpdatesAsync(mapUpdateRequest);
                  foreach(var map in mapsResponse.Updates)
                  {
                     if(map.DeviceMapUpdate != null && map.DeviceMapUpdate.UpdateKey.Equals(installed.Key))
                     {
                        string partNumber = map.DeviceMapUpdate.Recommended().PartNumber;
                        partNumbers.Add(partNumber);
                     }
                  }
               }
               else
               {
                  updateKeys.Add(installed.Key);
               }
            }

            var dataStoreRequest = new GetDataStoreRequest();
            dataStoreRequest.Device = device;
            dataStoreRequest.DataStoreId = CompleteUpdatesStoreId;
            var dataStoreResponse = await m_deviceService.GetDataStoreAsync(dataStoreRequest);
            // The completed updates store is read, rebuilt from its current contents plus the
            // collected keys and part numbers, and written back as per-connection data under the
            // same id.
            var dataStore = new DataStore(dataStoreResponse.DataStore);

            var dataStoreWithData = new SetPerConnectionDataRequest();
            dataStoreWithData.Device = detailsResponse.Device;
            dataStoreWithData.DataStore = DataStores.CreateCompletedUpdatesStore(dataStore, updateKeys, partNumbers);
            await m_deviceService.SetPerConnectionDataAsync(dataStoreWithData, CompleteUpdatesStoreId);

            devices.Add(MigratoryDevice.GetMigratoryDevice(detailsResponse.Device, element, oAuth));

            Logger.Info("Completing migration for device: {0}", device.UnitID);
            // removed device from migration list
            var removeRequest = new RemoveDeviceRequest();
            removeRequest.Device = device;
            removeRequest.DeviceListId = ListId;
            await m_deviceService.RemoveDeviceAsync(removeRequest);
            // oAuth is declared inside the loop, so each device starts with null in any case.
            oAuth = null; // ensure OAuth is reset
         }

         // Union passkeys
         string commonPasskeyPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Dorleren", @"Passkeys");
         // Passkey files are moved, not copied, from the common data Passkeys folder into the
         // NonVol program data folder. File.Move throws when a file of the same name already
         // exists there; that is logged and the source file stays where it is.
         string nonVolPasskeyPath = Path.Combine(NonVol.GetProgramDataPath(), @"Passkeys");
         if(Directory.Exists(commonPasskeyPath))
         {
            Directory.CreateDirectory(nonVolPasskeyPath);
            foreach(string file in Directory.GetFiles(commonPasskeyPath))
            {
               try
               {
                  string movePath = Path.GetFileName(file);
                  File.Move(file, PathUtil.SafeCombine(nonVolPasskeyPath, movePath));
               }
               catch(Exception e)
               {
                  Logger.Warn("Unable to move passkey to new CoreService location.", e);
               }
            }
         }

         // Delete old express settings file.
         if(File.Exists(ExpressSettingsLocation))
         {
            try
            {
               Logger.Info("Deleting old Express settings file.");
               // Deleting the settings file ends migration. Afterwards both element readers return
               // empty sequences and MigrateExpressSettingsAsync returns at once.
               File.Delete(ExpressSettingsLocation);
            }
            catch(Exception e)
            {
               Logger.Warn("Unable to delete old Express settings file.", e);
            }
         }
         
         return new GetMigratoryDevicesResponse(devices);
      }

      /// <summary>
      /// Reloads the file on every call. A missing DeviceManager or Devices element yields an empty
      /// sequence.
      /// </summary>
      private IEnumerable<XElement> GetMigratoryDeviceElements()
      {
         if(!File.Exists(ExpressSettingsLocation))
         {
            return Enumerable.Empty<XElement>();
         }

         XElement doc = XElement.Load(ExpressSettingsLocation);

         var deviceManager = doc.Element("DeviceManager") ?? new XElement("DeviceManager");
         var devices = deviceManager.Element("Devices") ?? new XElement("Devices");
         return devices.Elements("Device");
      }

      /// <summary>
      /// Reloads the file and parses each Update's Key text of the form "[first,unit]". For
      /// example, "[MAP-a-R-123-4,77]" gives unit 77 and a map key with region R, product 123 and
      /// data store 4, while "[SW-a-b-c-d-e,77]" gives a firmware key with serial "b-c-d.e".
      /// </summary>
      private IEnumerable<InstalledUpdate> GetInstalledUpdates()
      {
         if(!File.Exists(ExpressSettingsLocation))
         {
            return Enumerable.Empty<InstalledUpdate>();
         }

         XElement doc = XElement.Load(ExpressSettingsLocation);

         var updateManager = doc.Element("UpdateManager") ?? new XElement("UpdateManager");
         var installedUpdates = updateManager.Element("InstalledUpdates") ?? new XElement("InstalledUpdates");
         var keys = installedUpdates.Elements("Update").Select(y => y.Element("Key"));

         var updates = new List<InstalledUpdate>();
         foreach(XElement updateKeyElement in keys)
         {
            string[] keyComponents = updateKeyElement.Value.Trim(new[] { '[', ']' }).Split(',');
            UInt32 unitId;
            // Keys that do not split into exactly two comma parts, or whose unit id is not a valid
            // UInt32, are dropped.
            if(keyComponents.Length == 2 && UInt32.TryParse(keyComponents[1], out unitId))
            {
               string[] components = keyComponents[0].Split('-');
               // MAP keys need at least five dash parts and SW keys at least six. Any other prefix
               // is ignored.
               if(components[0] == "MAP")
               {
                  Int32 productId;
                  Int32 dataStoreNumber;
                  if(Int32.TryParse(components[3], out productId) && Int32.TryParse(components[4], out dataStoreNumber))
                  {
                     var newKey = new UpdateKey(UpdateType.Map, components[2], productId, dataStoreNumber);
                     updates.Add(new InstalledUpdate(unitId, newKey));
                  }
               }
               else if(components[0] == "SW")
               {
                  string serial = String.Format("{0}-{1}-{2}.{3}", components[2], components[3], components[4], components[5]);
                  var newKey = new UpdateKey(UpdateType.Firmware, serial);
                  updates.Add(new InstalledUpdate(unitId, newKey));
               }
            }
         }

         return updates;
      }

      /// <summary>
      /// Decrypts the bytes through the encryption service with the Entropy bytes and CurrentUser
      /// scope, then protobuf-deserializes the plain bytes into CoreOAuthDto. Failures throw to the
      /// caller.
      /// </summary>
      private OAuthData GetOAuthData(byte[] bytes)
      {
         OAuthData data;
         using (var stream = new MemoryStream(m_encryptionService.Decrypt(bytes, Entropy, DataProtectionScope.CurrentUser)))
         {
            var dto = ProtoBuf.Serializer.Deserialize<CoreOAuthDto>(stream);
            data = dto.AsOAuthData();
         }
         return data;
      }
      #endregion

      #region Non-public Variables

      private const string CoreSettingsFile = "core_service_settings.xml";
      /// <summary>
      /// Names the holding device list that MigrateExpressDevicesAsync fills and
      /// GetMigratoryDevicesAsync drains.
      /// </summary>
      private const string ListId = "Dorleren.Omt.Service.Migration.MigratoryDevices";
      /// <summary>
      /// Data store id that GetMigratoryDevicesAsync reads and writes back with the migrated update
      /// keys and part numbers.
      /// </summary>
      private const string CompleteUpdatesStoreId = "Dorleren.Omt.Service.Update.CompletedUpdates";
      private const string KeepRunningFile = "keeprunning.config";
      private const string AutoUpdateFile = "autoinstall.config";

      private readonly IDeviceService m_deviceService;
      private readonly ISyncService m_syncService;
      private readonly IEncryptionService m_encryptionService;
      private readonly IConfigurationService m_configurationService;
      private readonly IDownloadService m_downloadService;
      private readonly IUpdateService m_updateService;
      private readonly string m_migrationBasePath;

      private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

      static private readonly byte[] Entropy = {
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
         };

      #endregion
   }
}
