namespace Dorleren.Omt.Service.Device
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Immutable;
    using System.IO;
    using System.Linq;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Dorleren.Omt.Device.DataTypes;
    using Dorleren.Omt.Device.DataTypes.MountPoints;
    using DeviceManagement;
    using DeviceManagement.Ant;
    using DeviceXmlUtil;
    using Dorleren.Omt.Device.IO;
    using Dorleren.Omt.Service.Shared.IO;
    using Dorleren.Omt.Service.Subscription;
    using Networking;
    using Networking.Omt;
    using NLog;
    using Services;
    using Utilities;
    using IDevice = Dorleren.Omt.Device.DataTypes.IDevice;
    using AntStickStatus = DeviceManagement.Ant.AntStickStatus;
    using StorageLocation = Dorleren.Omt.Device.DataTypes.StorageLocation;
    using ConnectSupport = Networking.Omt.Dto.UnitService.ConnectSupport;
    using MapUpdateType = Networking.Omt.Dto.UnitService.MapUpdateType;

    public partial class DeviceService
    {
        #region Commands

        /// <summary>
        /// Asynchronously reads a device.
        /// </summary>
        /// <param name="request">
        /// The device to read.
        /// </param>
        /// <returns>
        /// The device information.
        /// </returns>
        public async Task<ReadDeviceResponse> ReadDeviceAsync(ReadDeviceRequest request)
        {
            if (request == null)
                throw new ArgumentNullException("request");

            if (request.DeviceInfo == null)
                throw new ArgumentException("request.DeviceInfo cannot be null");

            if (request.DeviceInfo.MountPoint == null)
                throw new IOException("Cannot load an unmounted device");
            
            var deviceInfo = request.DeviceInfo;
            // Authentication runs off the calling thread; a device that refuses it is never
            // loaded.
            if (!await Task.Run(() => m_io.Authenticate(deviceInfo.MountPoint, "Dorleren")))
                throw new IOException(string.Format("Could not authenticate device {0}", deviceInfo.UnitID));

            var device = await LoadDeviceAsync(deviceInfo);
            if (device == null)
                throw new IOException(string.Format("Failed to load device {0}", deviceInfo.UnitID));

            var deviceDetails = await GetDeviceDetailsCoalescedAsync(device);
            if (deviceDetails == null)
                throw new IOException(string.Format("Failed to load required data for device {0}", deviceInfo.UnitID));

            try
            {
                var newSessionCapabilities = new Capabilities(device, deviceDetails.Capabilities);
                var newDevice = new DetailedDevice(device, deviceDetails, newSessionCapabilities);

                // This check uses capabilities computed before any repair; a thrown repair error
                // marks the device as disconnected instead of failing the read.
                if (newDevice.XmlRepair == Networking.Omt.Dto.UnitService.XmlRepair.Required)
                {
                    Logger.Info("XML repair required");
                    device = await RequestRepairedDeviceXmlAsync(device);
                }
                else
                {
                    Logger.Info("No XML repair required");
                }
                
            }
            catch (Exception e)
            {
                Logger.Warn(e, $"Failed to repair device XML for {device.UnitID}");

                var disconnectedMp = device.MountPoint.AsDisconnected();
                device = DorlerenDevice.ChangeMountPoint(device, disconnectedMp);
            }

            // A failure to update the device list is only logged, and the read still succeeds.
            if (!(await Task.Factory.StartNew(() => UpdateDeviceInfo(device))))
            {
                Logger.Warn($"Failed to update device list entries for device {device.UnitID}.");
            }
            
            // Update the session capabilities since repair XML could have changed them
            var capabilities = new Capabilities(device, deviceDetails.Capabilities);
            return new ReadDeviceResponse(new DetailedDevice(device, deviceDetails, capabilities));
        }

        /// <summary>
        /// Asynchronously retrieves detailed information for a given device.
        /// </summary>
        /// <param name="request">
        /// The device to get detailed information about.
        /// </param>
        /// <returns>
        /// The detailed device information.
        /// </returns>
        public async Task<GetDetailedDeviceInfoResponse> GetDeviceDetailsAsync(
            GetDetailedDeviceInfoRequest request)
        {
            if (request == null)
                throw new ArgumentNullException("request");

            if (request.DeviceInfo == null)
                throw new ArgumentException("request.DeviceInfo can not be null");
            
            var deviceDetails = await GetDeviceDetailsCoalescedAsync(request.DeviceInfo);
            if (deviceDetails == null)
                throw new IOException(string.Format("Failed to load required data for device {0}", request.DeviceInfo.UnitID));

            return new GetDetailedDeviceInfoResponse(
                new DetailedDeviceInfo(request.DeviceInfo, deviceDetails),
                deviceDetails.SupportsConnect ?? false);
        }

        public async Task<GetDetailedDeviceResponse> GetDeviceDetailsAsync(GetDetailedDeviceRequest request)
        {
            if (request == null)
                throw new ArgumentNullException("request");

            if (request.Device == null)
                throw new ArgumentException("request.Device can not be null");

            var deviceDetails = await GetDeviceDetailsCoalescedAsync(request.Device);
            if (deviceDetails == null)
                throw new IOException(string.Format("Failed to load required data for device {0}", request.Device.UnitID));

            var capabilities = new Capabilities(request.Device, deviceDetails.Capabilities);
            return new GetDetailedDeviceResponse(
                new DetailedDevice(request.Device, deviceDetails, capabilities));
        }

        /// <summary>
        /// Asynchronously retrieves display information for a given device.
        /// </summary>
        /// <param name="request">
        /// The device to get display information about.
        /// </param>
        /// <returns>
        /// The display device.
        /// </returns>
        public async Task<DeviceDisplayInfoResponse> GetDeviceDisplayInfoAsync(DeviceDisplayInfoRequest request)
        {
            var deviceTasks = new Dictionary<long, Task<DisplayDevice>>();
            foreach (var unitId in request.UnitIds)
            {
                // All lookups are started before any of them is awaited, so they run concurrently.
                // A duplicate unit id makes Add throw before anything is awaited.
                deviceTasks.Add(unitId, GetDisplayInfoAsync((uint)unitId));
            }

            var displayDevices = new List<DisplayDevice>();
            var failedDevices = new List<long>();
            // A failed lookup reports only its id, and the other results are kept.
            foreach (var deviceTask in deviceTasks)
            {
                try
                {
                    displayDevices.Add(await deviceTask.Value);
                }
                catch (Exception)
                {
                    failedDevices.Add(deviceTask.Key);
                }
            }

            return new DeviceDisplayInfoResponse(displayDevices, failedDevices);
        }

        /// <summary>
        /// Asynchronously registers a device to the device list.
        /// </summary>
        /// <param name="request">
        /// The device to register.
        /// </param>
        /// <returns>
        /// <c>true</c> if the device was successfully registered; otherwise <c>false</c>.
        /// </returns>
        public Task<AddDeviceResponse> AddDeviceAsync(AddDeviceRequest request)
        {
            if (request == null)
                throw new ArgumentNullException("request");

            if (string.IsNullOrEmpty(request.DeviceListId))
                throw new ArgumentException("DeviceListId cannot be empty");

            if (request.Device == null)
                throw new ArgumentException("request.Device cannot be null");

            return Task.Run(() =>
            {
                // AddIfAbsent returns the updated list, and the ANT whitelist is rebuilt from it
                // so it always matches what is stored.
                var devices = m_deviceList.AddIfAbsent(request.Device, request.DeviceListId);
                _antDeviceService.SetAntWhitelist(devices
                    .Where(x => x.IsAnt())
                    .Select(GetAntDeviceId));
                return new AddDeviceResponse(request.DeviceListId, devices);
            });
        }

        /// <summary>
        /// Asynchronously un-registers a device from the device list.
        /// </summary>
        /// <param name="request">
        /// The device to unregister.
        /// </param>
        /// <returns>
        /// <c>true</c> if the device was successfully unregistered; otherwise <c>false</c>.
        /// </returns>
        public Task<RemoveDeviceResponse> RemoveDeviceAsync(RemoveDeviceRequest request)
        {
            if (request == null)
                throw new ArgumentNullException("request");

            if (string.IsNullOrEmpty(request.DeviceListId))
                throw new ArgumentException("DeviceListId cannot be empty.");

            if (request.Device == null)
                throw new ArgumentException("request.Device cannot be null");

            return Task.Run(() =>
            {
                // The whitelist is rebuilt from the list after removal, so a removed ANT device
                // stops being allowed.
                var devices = m_deviceList.Remove(request.Device, request.DeviceListId);
                _antDeviceService.SetAntWhitelist(devices
                    .Where(x => x.IsAnt())
                    .Select(GetAntDeviceId));
                return new RemoveDeviceResponse(request.DeviceListId, devices);
            });
        }

        /// <summary>
        /// Asynchronously retrieves the list of all registered devices including their connectivity status.
        /// </summary>
        /// <param name="request">
        /// The request to retrieve the list of all registered devices.
        /// </param>
        /// <returns>
        /// The list of registered devices and their connectivity status.
        /// </returns>
        public async Task<GetDevicesResponse> GetDevicesAsync(GetDevicesRequest request)
        {
            if (request == null)
                throw new ArgumentNullException("request");

            if (string.IsNullOrEmpty(request.DeviceListId))
                throw new ArgumentException("DeviceListId cannot be empty.");

            var deviceList = m_deviceList.GetDevices(request.DeviceListId);

            var devices = new List<IDevice>();
            var attachedDevices = await GetAttachedDevicesAsync();
            // Registered devices are read one at a time; each attached one goes through a full
            // read, including the unit service lookup and any XML repair.
            foreach (var device in deviceList)
            {
                // Find currently attached ones
                var attached = attachedDevices.FirstOrDefault(x => x.UnitID == device.UnitID);
                if (attached == null)    // Not attached, move along
                {
                    devices.Add(DorlerenDevice.ChangeMountPoint(device, device.MountPoint.AsDisconnected()));
                    continue;
                }

                try
                {
                    // If attached, read it and add it to the collection.
                    var readRequest = new ReadDeviceRequest { DeviceInfo = attached };
                    var response = await ReadDeviceAsync(readRequest);
                    devices.Add(response.Device);
                }
                catch (Exception e)
                {
                    // Error reading the corresponding attached device
                    // Add it to the list of unreadable and report it as disconnected.
                    Logger.Error(e, $"Failed to read device {device.UnitID}");

                    // Once a device is marked unreadable, later GetAttachedDevicesAsync calls
                    // exclude it, so it keeps showing as disconnected.
                    _unreadableDevices.Add(device);
                    devices.Add(DorlerenDevice.ChangeMountPoint(device, device.MountPoint.AsDisconnected()));
                }

            }
            return new GetDevicesResponse(request.DeviceListId, devices);
        }

        /// <summary>
        /// Asynchronously retrieves all currently attached Dorleren devices (internal and removable).
        /// </summary>
        /// <param name="includeInaccessible">
        /// Either to include inaccessible devices or not.
        /// </param>
        /// <returns>
        /// The list of all currently attached Dorleren devices.
        /// </returns>
        public async Task<ImmutableHashSet<IDeviceInfo>> GetAttachedDevicesAsync(bool includeInaccessible = false)
        {
            if (includeInaccessible)
            {
                return _connectedDevices.Values.ToImmutableHashSet();
            }
            else
            {
                // Except compares by the devices' equality, which may be reference equality, so a
                // reconnect that creates a new info object makes the device visible again.
                return _connectedDevices.Values.Except(_unreadableDevices).ToImmutableHashSet();
            }
        }

        /// <summary>
        /// Asynchronously writes a data store to disk.
        /// </summary>
        /// <param name="request">
        /// Contains the data store to write.
        /// </param>
        /// <returns>
        /// The data store that was written.
        /// </returns>
        public async Task<SetDataStoreResponse> SetDataStoreAsync(SetDataStoreRequest request)
        {
            if (request == null)
                throw new ArgumentNullException("request");

            if (request.Device == null)
                throw new ArgumentException("request.Device cannot be null");

            if (request.DataStore == null)
                throw new ArgumentException("request.DataStore cannot be null");

            // This check does not reject a null or blank DataStoreId, unlike GetDataStoreAsync;
            // that value is stored as the key.
            var dataStore = await Task.Factory.StartNew(() => WriteDataStore(request.Device.UnitID, request.DataStoreId, request.DataStore));
            return new SetDataStoreResponse(request.Device, request.DataStoreId, dataStore);
        }

        /// <summary>
        /// Asynchronously gets a data store from disk.
        /// </summary>
        /// <param name="request">
        /// Contains the device to get per-connection data for.
        /// </param>
        /// <returns>
        /// The per-connection data store.
        /// </returns>
        public async Task<GetDataStoreResponse> GetDataStoreAsync(GetDataStoreRequest request)
        {
            if (request == null)
                throw new ArgumentNullException("request");

            if (request.Device == null)
                throw new ArgumentException("request.Device cannot be null");

            if (string.IsNullOrWhiteSpace(request.DataStoreId))
                throw new ArgumentException("request.DataStoreId can not be empty");

            var dataStore = await Task.Factory.StartNew(() => ReadDataStore(request.Device.UnitID, request.DataStoreId));
            return new GetDataStoreResponse(request.Device, request.DataStoreId, dataStore);
        }

        /// <summary>
        /// Removes every entry for the unit and store id pair. A missing or unreadable file, or no
        /// match, leaves the file untouched.
        /// </summary>
        public Task RemoveDataStoreAsync(uint unitId, string dataStoreId)
        {
            return Task.Run(() =>
            {
                lock (m_dataStoreLock)
                {
                    IDataStore store = null;
                    if (m_serializer.TryDeserialize(DataStoreLocation, out List<DataStoreEntry> history))
                    {
                        var entry = history.FirstOrDefault(x => x.UnitId == unitId && x.DataStoreId == dataStoreId);
                        if (entry != null)
                        {
                            history.RemoveAll(x => x.UnitId == unitId && x.DataStoreId == dataStoreId);
                            m_serializer.Serialize(history, DataStoreLocation);
                            store = entry.DataStore;
                        }
                    }
                    return store;
                }
            });
        }

        /// <summary>
        /// Asynchronously writes per-connection device data to disk.
        /// </summary>
        /// <remarks>
        /// This method uses the per-connection data store ID.
        /// </remarks>
        /// <param name="request">
        /// Contains the per-connection data store to write and the device to write it for.
        /// </param>
        /// <returns>
        /// The per-connection device data.
        /// </returns>
        public async Task<SetPerConnectionDataResponse> SetPerConnectionDataAsync(
            SetPerConnectionDataRequest request,
            string dataStoreID = null)
        {
            if (request == null)
                throw new ArgumentNullException("request");

            if (request.Device == null)
                throw new ArgumentException("request.Device cannot be null");

            var input = new SetDataStoreRequest
            {
                Device = request.Device,
                DataStoreId = dataStoreID != null ? dataStoreID : PerConnectionDataStoreID,
                DataStore = request.DataStore
            };

            var output = await SetDataStoreAsync(input);
            return new SetPerConnectionDataResponse(output.DataStore);
        }

        /// <summary>
        /// Asynchronously gets per-connection device data from disk.
        /// </summary>
        /// <remarks>
        /// This method uses the per-connection data store ID.
        /// </remarks>
        /// <param name="request">
        /// Contains the device to get per-connection data for.
        /// </param>
        /// <returns>
        /// The per-connection device data.
        /// </returns>
        public async Task<GetPerConnectionDataResponse> GetPerConnectionDataAsync(GetPerConnectionDataRequest request)
        {
            if (request == null)
                throw new ArgumentNullException("request");

            if (request.Device == null)
                throw new ArgumentException("request.Device cannot be null");

            var input = new GetDataStoreRequest
            {
                Device = request.Device,
                DataStoreId = PerConnectionDataStoreID
            };

            var output = await GetDataStoreAsync(input);
            return new GetPerConnectionDataResponse(output.DataStore);
        }

        /// <summary>
        /// Asynchronously gets a connected device.
        /// </summary>
        /// <param name="unitId">
        /// The unit ID of the device to get.
        /// </param>
        /// <returns>
        /// The connected device.
        /// </returns>
        public async Task<IDetailedDevice> GetAttachedDeviceAsync(uint unitId)
        {
            var attached = (await GetAttachedDevicesAsync())
                .FirstOrDefault(x => x.UnitID == unitId);

            return attached == null ?
                null :
                (await ReadDeviceAsync(new ReadDeviceRequest { DeviceInfo = attached })).Device;
        }

        /// <summary>
        /// Asynchronously determines if a device is attached.
        /// </summary>
        /// <param name="device">
        /// The device to check.
        /// </param>
        /// <returns>
        /// True if the device is attached.
        /// </returns>
        public async Task<bool> IsDeviceMountPointAttachedAsync(IDeviceInfo device)
        {
            // ANT mount points are always reported as attached, whatever the connected set holds.
            if (device.MountPoint.IsAnt())
                return true;

            return (await GetAttachedDevicesAsync())
                .Any(attached => attached.UnitID == device.UnitID && attached.MountPoint.Equals(device.MountPoint));
        }

        public async Task<bool> IsDeviceConnectedAsync(IDeviceInfo device)
        {
            if (device.MountPoint.IsAnt())
                return true;

            return (await GetAttachedDevicesAsync())
                .Any(attached => attached.UnitID == device.UnitID);
        }
        
        /// <summary>
        /// Asynchronously waits for a device.
        /// </summary>
        /// <param name="request">
        /// Contains the device(s) to wait for.
        /// </param>
        /// <returns></returns>
        public async Task<WhenDeviceAttachedResponse> WhenDeviceAttachedAsync(WhenDeviceAttachedRequest request)
        {
            if (request == null)
                throw new ArgumentNullException("request");

            var white = request.WhiteList;
            var black = request.BlackList;
            var existingInfos = await GetAttachedDevicesAsync();

            // The result is materialized once, so the snapshot checked here is the same one
            // returned.
            IEnumerable<IDeviceInfo> filtered = existingInfos
                .Where(x => IsDeviceMatch(x, white, black))
                .ToList();

            // If there are no devices in the filtered object
            // start listening for updates 
            // and wait until the first device is found.
            if (!filtered.Any())
            {
                // The handler rebinds filtered, so the response returns the devices from the event
                // that completed the wait.
                var tcs = new TaskCompletionSource<bool>();
                EventHandler<IEnumerable<IDetailedDevice>> handler = (sender, devices) =>
                {
                    filtered = devices
                        .Where(id => IsDeviceMatch(id, white, black));
                    if (filtered.Any())
                    {
                        // SetResult would throw on a second matching event before the handler is
                        // removed; with no timeout or cancellation, the wait may never end.
                        tcs.SetResult(true);   
                    }
                };
                DevicesChanged += handler;
                await tcs.Task;
                DevicesChanged -= handler;
            }

            return new WhenDeviceAttachedResponse(filtered);
        }

        /// <summary>
        /// Asynchronously waits for a Dorleren device's SD card.
        /// </summary>
        /// <remarks>
        /// This method presumes that the device SD card status has already been checked
        /// and is not attached (it is not ideal to look for a device SD card in non-MSM mode).
        /// 
        /// </remarks>
        /// <param name="request">
        /// Specifies the device to look for.
        /// </param>
        /// <param name="timeout">
        /// The maximum amount of time to continue to look.
        /// </param> 
        /// 
        /// <returns>
        /// The response containing the device sd card free size and total size, or the clear
        /// presence of the SD card.
        /// </returns>
        public async Task<WhenSdAttachedResponse> WhenSdAttachedAsync(WhenSdAttachedRequest request, TimeSpan timeout)
        {
            if (request == null)
                throw new ArgumentNullException("request");

            if (request.Device == null)
                return null;

            var mp = request.Device.MountPoint;

            // If the mount point isn't connected, then quit now
            if (!mp.IsConnected)
                return null;

            // Look for an SD card until the timeout expires
            // Use a loop since we have to recheck every time as the ID can change.
            DateTime startTime = DateTime.Now;

            // At least one check always runs, even with a zero timeout, and the loop polls about
            // once a second.
            do
            {
                if (await m_io.DirectoryExistsAsync(StorageLocation.Sd, mp, string.Empty))
                {
                    WhenSdAttachedResponse result;
                    try
                    {
                        result = new WhenSdAttachedResponse(
                            m_io.FreeSDSpace(mp), 
                            m_io.TotalSDCapacity(mp),
                            m_io.IsSDCardLocked(mp));
                    }
                    catch (IOException e)
                    {
                        Logger.Warn(e, "SD card was connected but IO operations failed.");
                        // A card that is seen but cannot be read returns null at once instead of
                        // polling again.
                        result = null;
                    }
                    return result;
                }

                await Task.Delay(1000);
            }
            while (DateTime.Now - startTime < timeout);

            return null;
        }

        public Task<AntStickStatus> GetAntStickStatusAsync()
        {
            return Task.FromResult(_antDeviceService.GetAntStickStatus());
        }

        public Task<bool> CanFactoryResetAsync(IDeviceInfo deviceInfo)
        {
            return Task.FromResult(m_io.CanFactoryReset(deviceInfo.MountPoint));
        }

        public Task FactoryResetAsync(IDeviceInfo deviceInfo)
        {
            return Task.Run(() => m_io.FactoryReset(deviceInfo.MountPoint));
        }

        public Task<bool> IsSDCardLockedAsync(IDeviceInfo deviceInfo)
        {
            return Task.Run(() => m_io.IsSDCardLocked(deviceInfo.MountPoint));
        }
        /// <summary>
        /// Asynchronously ejects a device.
        /// </summary>
        /// <param name="mp">
        /// The mount point of the device to eject.
        /// </param>
        /// <returns>
        /// True on success.
        /// </returns>
        public Task<bool> EjectAsync(IMountPoint mp)
        {
            return m_io.EjectAsync(mp);
        }

        #endregion

        #region Helper Methods

        private async Task<DeviceDetails> GetDeviceDetailsCoalescedAsync(IDeviceInfo deviceInfo)
        {
            // Ensure that only one GetUnitDisplayInfoAsync() call runs at a time.
            using (await _lock.LockAsync())
            {
                // The lock ensures only one unit service lookup runs at a time, including its
                // image download, so concurrent device reads wait for each other here.
                var unitDisplayInfo = await m_unitServiceFunc(new UnitId(deviceInfo.UnitID)).GetUnitDisplayInfoAsync(deviceInfo.FirmwarePartNumber);

                var eitherAntDeviceInRenbeDexOrConnectable = (deviceInfo.IsAnt() && deviceInfo.IsRenbeDex()) ||
                                                               unitDisplayInfo.ConnectSupport == ConnectSupport.Native ||
                                                               unitDisplayInfo.ConnectSupport == ConnectSupport.CrossPlatform;

                string graphicPath = null;
                if (unitDisplayInfo.GraphicUrl != null)
                {
                    try
                    {
                        var imgDir = Path.Combine(PathUtils.GetAppDataPath(), unitDisplayInfo.UnitId.ToString());
                        // The image is cached per unit id under the app data folder, with the
                        // extension taken from the URL. Example: a URL ending in .png gives
                        // device.png.
                        var imgFilename = "device" + Path.GetExtension(unitDisplayInfo.GraphicUrl.AbsoluteUri);
                        graphicPath = Path.Combine(imgDir, imgFilename);

                        // An existing file is never downloaded again, even when it is partial from
                        // an earlier failed copy.
                        if (!File.Exists(graphicPath))
                        {
                            Directory.CreateDirectory(imgDir);

                            using (var graphicStream = await m_httpClient.GetStreamAsync(unitDisplayInfo.GraphicUrl))
                            using (var fileStream = File.Create(graphicPath))
                            {
                                await graphicStream.CopyToAsync(fileStream);
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                return new DeviceDetails
                {
                    SerialNumber = unitDisplayInfo.SerialNumber,
                    GraphicPath = graphicPath,
                    Capabilities = new BasicCapabilities(
                        unitDisplayInfo.SegmentType,
                        eitherAntDeviceInRenbeDexOrConnectable,
                        deviceInfo.MountPoint.MountType,
                        unitDisplayInfo.MapUpdateType == MapUpdateType.Paid),
                    ExpansionType = unitDisplayInfo.ExpansionType,
                    MapStorageLocation = unitDisplayInfo.MapStorageLocation,
                    SupportPageUrl = unitDisplayInfo.SupportPageUrl,
                    RegisteredDeviceModel = unitDisplayInfo.DeviceModel,
                    SupportsConnect = eitherAntDeviceInRenbeDexOrConnectable,
                    NeedsUpdateTxt = unitDisplayInfo.NeedsUpdateTxt,
                    MapUpdateType = unitDisplayInfo.MapUpdateType,
                    XmlRepair = unitDisplayInfo.XmlRepair,
                };
            }
        }

        private async Task<DisplayDevice> GetDisplayInfoAsync(uint unitId)
        {
            var unitDisplayInfo = await m_unitServiceFunc(new UnitId(unitId)).GetUnitDisplayInfoAsync();

            return new DisplayDevice(
                unitDisplayInfo.UnitId,
                unitDisplayInfo.DeviceModel,
                unitDisplayInfo.SegmentType,
                unitDisplayInfo.GraphicUrl,
                unitDisplayInfo.SupportPageUrl,
                unitDisplayInfo.SerialNumber,
                unitDisplayInfo.MapStorageLocation,
                unitDisplayInfo.ExpansionType,
                unitDisplayInfo.MapUpdateType == MapUpdateType.Paid,
                unitDisplayInfo.NeedsUpdateTxt);
        }

        /// <summary>
        /// Reads the requested data store or returns an empty one if there is no data for it.
        /// </summary>
        /// <param name="unitId"></param>
        /// <param name="dataStoreId"></param>
        /// <returns>
        /// The data store.
        /// </returns>
        private IDataStore ReadDataStore(uint unitId, string dataStoreId)
        {
            lock (m_dataStoreLock)
            {
                if (m_serializer.TryDeserialize(DataStoreLocation, out List<DataStoreEntry> history))
                {
                    var entry = history.FirstOrDefault(x => x.UnitId == unitId && x.DataStoreId == dataStoreId);
                    if (entry != null && entry.DataStore != null)
                    {
                        return entry.DataStore;
                    }
                }
            }

            // A missing file, entry or store yields a new empty store, never null.
            return new DataStore();
        }

        /// <summary>
        /// Writes the new data store.
        /// </summary>
        /// <param name="unitId">The unit id of the device.</param>
        /// <param name="storeId">The id of the data store.</param>
        /// <param name="store">
        /// The data store to merge with the existing one (if any).
        /// </param>
        /// <returns>The newly inserted or merged data store.</returns>
        private IDataStore WriteDataStore(uint unitId, string storeId, IDataStore store)
        {
            lock (m_dataStoreLock)
            {
                if (!m_serializer.TryDeserialize(DataStoreLocation, out List<DataStoreEntry> history))
                    history = new List<DataStoreEntry>();

                var entry = history.FirstOrDefault(x => x.UnitId == unitId && x.DataStoreId == storeId);
                // All duplicates of the pair are dropped, and only the first match is merged into
                // the new store.
                history.RemoveAll(x => x.UnitId == unitId && x.DataStoreId == storeId);

                var dataStore = new DataStore();

                if (entry != null && entry.DataStore != null)
                {
                    // The old values are added before the new ones; whether the new ones then
                    // override depends on how the store handles AddRange.
                    dataStore.AddRange(entry.DataStore);
                }

                dataStore.AddRange(store);

                history.Add(new DataStoreEntry(unitId, storeId, dataStore));
                m_serializer.Serialize(history, DataStoreLocation);

                return dataStore;
            }
        }

        private async Task<IEnumerable<IDetailedDevice>> UpdateAttachedDevicesAsync(IEnumerable<IDeviceInfo> deviceInfos)
        {
            var updatedDevices = new List<IDetailedDevice>();
            var exceptions = new List<Exception>();
            // Every device is attempted even after a failure; any failure throws, and the devices
            // that did read are discarded.
            foreach (var info in deviceInfos ?? Enumerable.Empty<IDeviceInfo>())
            {
                try
                {
                    var request = new ReadDeviceRequest { DeviceInfo = info };
                    var response = await ReadDeviceAsync(request);
                    updatedDevices.Add(response.Device);
                }
                catch (Exception e)
                {
                    exceptions.Add(e);
                }
            }

            if (exceptions.Any())
            {
                throw new AggregateException(exceptions);
            }
            return updatedDevices;
        }


        #endregion

    }
}
