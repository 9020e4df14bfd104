/*
 * Keeps view models for attached standard devices, filtered by capability flags, a market-segment
 * whitelist and blacklists of unit IDs and mount types. GetDetectedDeviceModelsAsync builds the
 * initial list from the device service. Later DeviceChangedMessage notifications add and remove
 * models and raise ConnectedDevicesChanged. Both paths go through GetNewDeviceModels, which tracks
 * each UnitID once, so a device reported twice yields one model. The filter sets can grow at run
 * time, and each is guarded by its own lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Subscription;
using Dorleren.Omt.Service.Utility;
using Networking.Omt.Dto.UnitService;
using Dorleren.Omt.Service.Shared.Locale;

namespace Dorleren.Omt.Express.UI.AddDevice.DeviceDetection.ViewProviders
{
    public class StandardDeviceViewProvider : IDisposable
    {
        private readonly ISubService m_subService;
        private readonly Func<IDetailedDeviceInfo, StandardDeviceViewModel> m_deviceModelFactory;
        private readonly IDeviceService m_deviceService;
        private readonly List<StandardDeviceViewModel> m_detectedDeviceModels;
        private readonly HashSet<uint> m_unitIdBlacklist;
        private readonly HashSet<MountType> m_mountTypesBlacklist;
        /// <summary>
        /// An empty whitelist accepts every market segment.
        /// </summary>
        private readonly HashSet<MarketSegment> m_marketSegmentsWhitelist;

        public StandardDeviceViewProvider(
            IDeviceService deviceService,
            ISubService subService,
            Func<IDetailedDeviceInfo, StandardDeviceViewModel> deviceModelFactory,
            HashSet<uint> blacklistIds = null,
            HashSet<MountType> blacklistMountTypes = null,
            HashSet<MarketSegment> marketSegmentsWhitelist = null,
            HashSet<DeviceDataType> whitelistDeviceDataTypes = null)
        {
            m_deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            m_subService = subService ?? throw new ArgumentNullException(nameof(subService));
            m_deviceModelFactory = deviceModelFactory ?? throw new ArgumentNullException(nameof(deviceModelFactory));
            m_detectedDeviceModels = new List<StandardDeviceViewModel>();
            m_unitIdBlacklist = blacklistIds ?? new HashSet<uint>();
            m_mountTypesBlacklist = blacklistMountTypes ?? new HashSet<MountType>();
            m_marketSegmentsWhitelist = marketSegmentsWhitelist ?? new HashSet<MarketSegment>();

            m_subService.Subscribe<DeviceChangedMessage>(OnDeviceChangedMessage);
        }

        public event EventHandler<DetectedItemChangedArgs> ConnectedDevicesChanged;

        public void Dispose()
        {
            m_subService.Unsubscribe<DeviceChangedMessage>(OnDeviceChangedMessage);
        }

        /// <summary>
        /// Only later lookups are filtered; a model that already exists for this unit is not
        /// removed.
        /// </summary>
        public void BlacklistUnitId(uint unitId)
        {
            lock (m_unitIdBlacklist)
            {
                m_unitIdBlacklist.Add(unitId);
            }
        }

        public void BlacklistMountType(MountType mountType)
        {
            lock (m_mountTypesBlacklist)
            {
                m_mountTypesBlacklist.Add(mountType);
            }
        }

        public void WhitelistMarketSegment(MarketSegment segment)
        {
            lock (m_marketSegmentsWhitelist)
            {
                m_marketSegmentsWhitelist.Add(segment);
            }
        }

        public async Task<IEnumerable<IDetectedItemModel>> GetDetectedDeviceModelsAsync()
        {
            var attachedDevices = await m_deviceService.GetAttachedDevicesAsync(false);
            var detailedDevices = new List<IDetailedDeviceInfo>();
            foreach (var device in attachedDevices)
            {
                // Blacklisted devices are skipped before the details request, so no call is made
                // for them.
                if (IsBlacklisted(device))
                {
                    continue;
                }

                var detailsRequest = new GetDetailedDeviceInfoRequest
                {
                    DeviceInfo = device,
                    Locale = LocaleHelper.GetDorlerenLocale(),
                    CacheLevel = RequestCacheLevel.AllowCache
                };

                try
                {
                    // A device whose details fail is skipped; the rest are still processed.
                    var details = await m_deviceService.GetDeviceDetailsAsync(detailsRequest);
                    detailedDevices.Add(details.Device);
                }
                catch (Exception)
                {
                    // Ignore devices that we fail to get details on
                    continue;
                }
            }

            // Returns only models that aren't already tracked. Calling this twice with the same
            // devices attached returns them the first time and an empty sequence the second.
            return GetNewDeviceModels(detailedDevices);
        }

        private void OnDeviceChangedMessage(DeviceChangedMessage message)
        {
            IEnumerable<StandardDeviceViewModel> insertedModels;
            var removedModels = new List<string>();
            // Inserts and removals are applied under one lock. GetNewDeviceModels takes the same
            // lock again, which is allowed because Monitor locks are reentrant.
            lock (m_detectedDeviceModels)
            {
                insertedModels = GetNewDeviceModels(message.Inserted);
                foreach (var removedDevice in message.Removed)
                {
                    // Matched by UnitID; removing a device that has no model is neither applied
                    // nor reported.
                    var matchingModelRemoved = m_detectedDeviceModels.FirstOrDefault(x => x.Device.UnitID == removedDevice.UnitID);
                    if (matchingModelRemoved == null)
                    {
                        continue;
                    }

                    m_detectedDeviceModels.Remove(matchingModelRemoved);
                    removedModels.Add(removedDevice.UnitID.ToString());
                }
            }

            if (insertedModels.Any() || removedModels.Any())
            {
                // Raised outside the lock, and only when something changed.
                ConnectedDevicesChanged?.Invoke(this, new DetectedItemChangedArgs(insertedModels, removedModels));
            }
        }

        /// <summary>
        /// Creates the models for any device that we do not already have
        /// </summary>
        /// <param name="attachedDevices"></param>
        /// <returns></returns>
        private IEnumerable<StandardDeviceViewModel> GetNewDeviceModels(IEnumerable<IDetailedDeviceInfo> attachedDevices)
        {
            var newDeviceModels = new List<StandardDeviceViewModel>();

            // Legacy or unsupported devices are excluded first; ANT, account-based and Aoem
            // devices are skipped below.
            var supportedDevices = attachedDevices.Where(attachedDevice => !attachedDevice.Capabilities.IsLegacyDevice && attachedDevice.Capabilities.IsSupported);
            foreach (var device in supportedDevices)
            {
                if (device.Capabilities.IsAnt)
                {
                    continue;
                }
                if (device.Capabilities.IsAccountBased)
                {
                    continue;
                }
                if(device.Capabilities.IsAoem)
                {
                    continue;
                }

                HashSet<MarketSegment> whitelistCopy;
                lock (m_marketSegmentsWhitelist)
                {
                    // The whitelist is copied under its lock so the check below reads a stable set
                    // without holding the lock.
                    whitelistCopy = new HashSet<MarketSegment>(m_marketSegmentsWhitelist);
                }

                // With whitelist {MarineDisplay}, a device in any other segment is skipped; with
                // an empty whitelist, every segment passes.
                if (whitelistCopy.Any() && !whitelistCopy.Contains(device.Capabilities.MarketSegment))
                {
                    continue;
                }

                // Checked here too, because devices that arrive through change messages bypass the
                // check in GetDetectedDeviceModelsAsync.
                if (IsBlacklisted(device))
                {
                    continue;
                }

                lock (m_detectedDeviceModels)
                {
                    // The check and the add share one lock, so two concurrent callers can't both
                    // add a model for the same UnitID.
                    if (m_detectedDeviceModels.Select(x => x.Device.UnitID).Contains(device.UnitID))
                    {
                        // Device is already listed, do not add it
                        continue;
                    }

                    var newDeviceModel = m_deviceModelFactory(device);
                    m_detectedDeviceModels.Add(newDeviceModel);
                    newDeviceModels.Add(newDeviceModel);
                }
            }

            return newDeviceModels;
        }

        /// <summary>
        /// Unit ID first, then mount type, each under its own set's lock, so blacklisting from
        /// another thread doesn't race with this lookup.
        /// </summary>
        private bool IsBlacklisted(IDeviceInfo device)
        {
            lock (m_unitIdBlacklist)
            {
                if (m_unitIdBlacklist.Contains(device.UnitID))
                {
                    return true;
                }
            }

            lock (m_mountTypesBlacklist)
            {
                if (m_mountTypesBlacklist.Contains(device.MountPoint.MountType))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
