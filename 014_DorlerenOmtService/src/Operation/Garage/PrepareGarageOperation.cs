/*
 * Finds which garage updates are already on the connected device, for three request lists:
 * vehicles, voices and collections. After acquiring the device resource, each list goes through
 * GetInstalledItems. A single item counts as installed when its file exists at the device path
 * built from its data type and deliverable file name. A collection counts as installed only when
 * all of its related updates are installed. The three lists of installed update keys form the
 * response, and the time the lookup took is logged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Shared.Analytics;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Garage;
using Dorleren.Omt.Util;
using NLog;

namespace Dorleren.Omt.Service.Operation.Garage
{
    public class PrepareGarageOperation : OperationBase<PrepareGarageResponse>
    {
        private readonly IDeviceIO m_io;
        private readonly Service.Device.IDeviceService m_deviceService;
        private readonly PrepareGarageRequest m_request;

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public PrepareGarageOperation(IDeviceIO deviceIO, Service.Device.IDeviceService deviceService, PrepareGarageRequest request) : 
            base(request.Device, deviceService, OperationType.PrepareGarage)
        {
            if (deviceService == null) { throw new ArgumentNullException(nameof(deviceService)); }
            if (deviceIO == null) { throw new ArgumentNullException(nameof(deviceIO)); }
            if (request == null) { throw new ArgumentNullException(nameof(request)); }

            m_io = deviceIO;
            m_deviceService = deviceService;
            m_request = request;
        }

        protected override async Task<PrepareGarageResponse> RunAsync(CancellationToken cancelToken)
        {
            // Unlike the install and read operations, this one reports no WaitingForResource phase
            // while it waits.
            await WhenAcquiredAsync();

            var device = await GetDeviceAsync(cancelToken);

            if (device == null)
            {
                throw new IOException("The device is not connected.  PrepareGarageOperation requires device connection");
            }

            var stopWatch = Stopwatch.StartNew();
            var vehicles = GetInstalledItems(m_request.Vehicles, device);
            var voices = GetInstalledItems(m_request.Voices, device);
            var collections = GetInstalledItems(m_request.Collections, device);

            Logger.Info($"Finding Installed garage items took {stopWatch.Elapsed.TotalSeconds} sec.  Found {vehicles.Count + voices.Count + collections.Count} items.");

            return new PrepareGarageResponse(collections, vehicles, voices);
        }

        private List<IUpdateKey> GetInstalledItems(IEnumerable<IGarageUpdate> updates, IDevice device)
        {
            var installedItems = new List<IUpdateKey>();

            foreach (var update in updates)
            {
                // Since the collection itself is not directly installed, we need to 
                // check each individual item to determine if the entire collection is installed
                if (update.ContentType == GarageContentType.Collection)
                {
                    // Recurses into the related updates, so a collection inside a collection is
                    // checked the same way.
                    var collectionItems = GetInstalledItems(update.RelatedUpdates, device);

                    // With 3 related updates and 3 installed, the collection is installed; with 2
                    // of 3 it is not. An empty related list never counts, because Any() is checked
                    // first.
                    bool installed = update.RelatedUpdates.Any() && collectionItems.Count == update.RelatedUpdates.Count;

                    if (installed)
                    {
                        installedItems.Add(update.UpdateKey);
                    }
                }
                else // !IsCollection
                {
                    // Single content items can be directly queried to see if installed
                    var devicePath = GetDeviceFilePath(device, update);

                    // An empty path means the device has no data type for the item, so no file
                    // check is made and the item counts as not installed.
                    if (string.IsNullOrWhiteSpace(devicePath) == false && m_io.FileExistsInternal(device.MountPoint, devicePath))
                    {
                        installedItems.Add(update.UpdateKey);
                    }
                }
            }

            return installedItems;
        }

        private string GetDeviceFilePath(IDevice device, IGarageUpdate update)
        {
            // When the data type name has no entries, this returns an empty string instead of
            // throwing. When entries exist but none has a FilePath, First still throws.
            IEnumerable<DeviceDataType> dataTypes = device.DataTypes[update.DataTypeName];
            bool primaryDataTypeExists = dataTypes.Any();

            if (primaryDataTypeExists)
            {
                var dataType = dataTypes.First(x => x.FilePath != null);

                var fileName = Path.GetFileName(update.DeliverablePathAndQuery.ToString());

                return Path.Combine(dataType.FilePath, fileName);
            }

            return string.Empty;
        }
    }
}
