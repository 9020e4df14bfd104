/*
 * Serves per-device media settings: the folders to scan for media, and the file extensions a
 * device accepts. A single instance handles calls concurrently, so the default folder list set by
 * the first request that supplies defaults is shared by later devices. Folder lists are read from
 * and written to a device data store through IDeviceService, under a fixed store id and key.
 * Supported extensions come from the live device through IDeviceIO when it is connected, and from
 * its XML description otherwise.
 */
namespace Dorleren.Omt.Service.Media
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    using DeviceXmlUtil;

    using Dorleren.Omt.Device.DataTypes;
    using Dorleren.Omt.Device.IO;
    using Dorleren.Omt.Service.Device;

    using NLog;

    [System.ServiceModel.ServiceBehavior(InstanceContextMode = System.ServiceModel.InstanceContextMode.Single, ConcurrencyMode = System.ServiceModel.ConcurrencyMode.Multiple)]
    public class MediaService : IMediaService
    {
        // logging
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        // data store consts
        private const string DataStoreId = "Dorleren.Omt.Service.Media.MediaService";
        /// <summary>
        /// This key names the folder list inside the store named by DataStoreId; the private get
        /// and set methods rely on this same pair.
        /// </summary>
        private const string MediaPathsKey = "MediaPaths";

        private readonly IDeviceService m_deviceService;

        private readonly IDeviceIO m_deviceIO;

        // media paths
        private List<string> m_defaultMediaPaths;

        public MediaService(IDeviceService deviceService, IDeviceIO deviceIO)
        {
            this.m_deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            this.m_deviceIO = deviceIO ?? throw new ArgumentNullException(nameof(deviceIO));
            this.m_defaultMediaPaths = new List<string>();
        }

        public async Task<List<string>> GetMediaDirectoriesAsync(MediaServiceRequest request)
        {
            // Defaults are taken only while the list is still empty, so later requests carrying
            // other defaults do not replace them.
            if (this.m_defaultMediaPaths.Count == 0 && request.DefaultMediaFolders.Any()) 
            {
                this.m_defaultMediaPaths.AddRange(request.DefaultMediaFolders);
                Logger.Debug("Setting default folders " + string.Join(",", request.DefaultMediaFolders));
            }

            // Only the underlying device of the detailed device is used to look up the stored
            // folders.
            return await this.GetMediaDirectoriesAsync(request.Device.Device);
        }

        public async Task SetMediaDirectoriesAsync(UpdateDirectoriesRequest request)
        {
            await this.SetMediaDirectoriesAsync(request.Device, request.Directories);
        }

        public async Task<List<string>> GetSupportedMediaTypesAsync(MediaServiceRequest request)
        {
            return await this.GetSupportedMediaTypesAsync(request.Device);
        }
        
        private async Task<List<string>> GetSupportedMediaTypesAsync(IDevice device)
        {
            var supportedTypes = new HashSet<string>();
            if (await this.m_deviceService.IsDeviceConnectedAsync(device))
            {
                Logger.Debug($"Querying device {device.UnitID} for media extensions.");
                var (mediaTypes, playListTypes) = await this.m_deviceIO.GetMediaTypesAsync(device.MountPoint);

                foreach (var mediaType in mediaTypes)
                {
                    supportedTypes.Add(mediaType);
                }

                Logger.Debug("Media extensions found: " + string.Join(",", mediaTypes));

                foreach (var playlistType in playListTypes)
                {
                    supportedTypes.Add(playlistType);
                }

                Logger.Debug("Playlist extensions found: " + string.Join(",", playListTypes));
            }
            else
            {
                Logger.Debug($"Querying device {device.UnitID} XML for media extensions.");
                string[] supportedDataTypes =
                {
                    "MEDIA_AUDIOBOOK",
                    "MEDIA_PODCAST",
                    "MEDIA_TRACK",
                    "MEDIA_PLAYLIST"
                };
                foreach (var supportedDataType in supportedDataTypes)
                {
                    if (device.XmlDevice.MassStorageMode.DataTypes.TryGetValue(supportedDataType, out DataType dataType))
                    {
                        // Only file entries that accept uploads and name an extension count, and
                        // an extension "MP3" becomes ".mp3". The HashSet drops duplicates across
                        // data types.
                        supportedTypes.UnionWith(dataType.Files.Where(i => i.TransferDirection.HasFlag(TransferDirection.InputToUnit) && !string.IsNullOrWhiteSpace(i.Location.FileExtension)).Select(i => ("." + i.Location.FileExtension).ToLower()));
                    }
                }

                Logger.Debug("Media extensions found: " + string.Join(",", supportedTypes));
            }
            // The playlist extensions supported by PlaylistsNET are added in lowercase in both
            // branches, whether or not the device reported them.
            foreach (var playLists in PlaylistsNET.PlaylistFactory.SupportedPlaylists)
            {
                supportedTypes.Add(playLists.ToLowerInvariant());
            }
            return supportedTypes.ToList();
        }
        
        // get media directories
        private async Task<List<string>> GetMediaDirectoriesAsync(IDevice device)
        {
            // return value
            var mediaPaths = new List<string>();

            // first grab any stored media paths
            Logger.Debug($"Acquiring media directories for {device.UnitID}");
            // grab the settings to see if we have any folders
            var getDataStoreRequest = new GetDataStoreRequest
            {
                DataStoreId = DataStoreId,
                Device = device
            };

            var response = await this.m_deviceService.GetDataStoreAsync(getDataStoreRequest);
            var folders = response.DataStore.GetStringList(MediaPathsKey);

            // if there are no last used folders stored, we need to use the defaults
            if (folders == null || !folders.Any())
            {
                mediaPaths.AddRange(this.m_defaultMediaPaths);
                Logger.Debug("Using default folders " + string.Join(",", this.m_defaultMediaPaths));
            }
            else
            {
                mediaPaths.AddRange(folders);
                Logger.Debug("Using stored folders " + string.Join(",", folders));
            }
            return mediaPaths;
        }

        // store the media directories
        private async Task SetMediaDirectoriesAsync(IDevice device, List<string> directories)
        {
            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }

            // check for the data store, which is created upon retrieval if it doesn't exist
            var getDataStoreRequest = new GetDataStoreRequest
            {
                DataStoreId = DataStoreId,
                Device = device
            };
            var response = await this.m_deviceService.GetDataStoreAsync(getDataStoreRequest);
            // The fetched store is wrapped in a new DataStore that receives the folder list under
            // MediaPathsKey. A null list is stored as empty, which the getter later treats as a
            // request to use the defaults.
            var dataStore = new DataStore(response.DataStore);
            dataStore.AddStringList(MediaPathsKey, directories ?? new List<string>());

            var setDataStoreRequest = new SetDataStoreRequest
            {
                DataStoreId = DataStoreId,
                Device = device,
                DataStore = dataStore
            };
            await this.m_deviceService.SetDataStoreAsync(setDataStoreRequest);
        }
    }
}
