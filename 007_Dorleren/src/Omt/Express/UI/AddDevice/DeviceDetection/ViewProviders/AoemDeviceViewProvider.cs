/*
 * Tracks attached devices whose capabilities mark them as AOEM and hands out one view model per
 * unit id. Models arrive in two ways: GetDetectedDeviceModelsAsync polls the device service and
 * reads each qualifying device, and OnDeviceChangedMessage reacts to insert and remove messages
 * from the subscription service. Both routes go through GetNewDeviceModels, which checks the
 * blacklist and the models already created, so a unit seen by both routes yields one model. The
 * constructor subscribes and Dispose unsubscribes, so an instance keeps receiving messages until
 * it is disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac.Features.OwnedInstances;
using DeviceManagement;
using GalaSoft.MvvmLight.Messaging;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Shared.Locale;
using Dorleren.Omt.Service.Subscription;
using Dorleren.Omt.Service.Utility;
using Dorleren.Omt.Device.DataTypes;
using IDeviceService = Dorleren.Omt.Service.Device.IDeviceService;

namespace Dorleren.Omt.Express.UI.AddDevice.DeviceDetection.ViewProviders
{
    public class AoemDeviceViewProvider : IDisposable
    {
        private readonly ISubService m_subService;
        private readonly Func<IDetailedDeviceInfo, Owned<StandardDeviceViewModel>> m_deviceModelFactory;
        private readonly IDeviceService m_deviceService;
        /// <summary>
        /// Every model created so far, guarded by locking the list itself; it is used to skip unit
        /// ids that already have a model and to find models to remove.
        /// </summary>
        private readonly List<StandardDeviceViewModel> m_detectedDeviceModels;
        /// <summary>
        /// The caller's set is stored by reference, so ids it already holds are excluded from the
        /// start; it is guarded by locking the set.
        /// </summary>
        private readonly HashSet<uint> m_unitIdBlacklist;

        public event EventHandler<DetectedItemChangedArgs> ConnectedDevicesChanged;

        public AoemDeviceViewProvider(IDeviceService deviceService,
            ISubService subService,
            Func<IDetailedDeviceInfo, Owned<StandardDeviceViewModel>> deviceModelFactory,
            HashSet<uint> blacklistIds = null)
        {
            m_deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            m_subService = subService ?? throw new ArgumentNullException(nameof(subService));
            m_deviceModelFactory = deviceModelFactory ?? throw new ArgumentNullException(nameof(deviceModelFactory));

            m_detectedDeviceModels = new List<StandardDeviceViewModel>();
            m_unitIdBlacklist = blacklistIds ?? new HashSet<uint>();

            // Paired with the unsubscribe in Dispose.
            m_subService.Subscribe<DeviceChangedMessage>(OnDeviceChangedMessage);
        }

        public void Dispose()
        {
            m_subService.Unsubscribe<DeviceChangedMessage>(OnDeviceChangedMessage);
        }

        public void BlacklistUnitId(uint unitId)
        {
            lock (m_unitIdBlacklist)
            {
                m_unitIdBlacklist.Add(unitId);
            }
        }

        /// <summary>
        /// Returns only models created by this call; devices that already have a model are left
        /// out, so a second call with the same devices yields an empty sequence.
        /// </summary>
        public async Task<IEnumerable<IDetectedItemModel>> GetDetectedDeviceModelsAsync()
        {
            var attachedDeviceList = await m_deviceService.GetAttachedDevicesAsync(false);
            var detailedDevices = new List<IDetailedDeviceInfo>();

            foreach (var deviceInfo in attachedDeviceList)
            {
                // Checked before fetching details, so blacklisted units cost no service calls.
                if (IsBlacklisted(deviceInfo))
                {
                    continue;
                }

                var detailDeviceRequest = new GetDetailedDeviceInfoRequest()
                {
                    DeviceInfo = deviceInfo,
                    Locale = LocaleHelper.GetDorlerenLocale(),
                    CacheLevel = RequestCacheLevel.AllowCache
                };

                try
                {
                    var detailResponse = await m_deviceService.GetDeviceDetailsAsync(detailDeviceRequest);

                    // Only AOEM devices are read in full; others are dropped here, and
                    // GetNewDeviceModels checks the flag again on the read result.
                    if (detailResponse.Device.Capabilities.IsAoem)
                    {
                        var readDeviceRequest = new ReadDeviceRequest()
                        {
                            DeviceInfo = detailResponse.Device,
                            Locale = LocaleHelper.GetDorlerenLocale()
                        };

                        var readResponse = await m_deviceService.ReadDeviceAsync(readDeviceRequest);
                        detailedDevices.Add(readResponse.Device);
                    }
                }
                catch (Exception)
                {
                    // Just continue if something happend
                }
            }

            return GetNewDeviceModels(detailedDevices);
        }

        /// <summary>
        /// Additions and removals are computed under the list lock; the event is raised after the
        /// lock is released, and only when something changed.
        /// </summary>
        private void OnDeviceChangedMessage(DeviceChangedMessage message)
        {
            List<StandardDeviceViewModel> newDeviceModels;
            var removedUnitIds = new List<string>();
            lock (m_detectedDeviceModels)
            {
                // GetNewDeviceModels locks the same list again; C# lock is reentrant on the same
                // thread, so this nested lock does not block.
                newDeviceModels = GetNewDeviceModels(message.Inserted);

                foreach (var removedDevice in message.Removed)
                {
                    // Removals match on unit id; removing a unit that never got a model, such as a
                    // blacklisted or non-AOEM one, does nothing and is not reported.
                    var removedModel = m_detectedDeviceModels.FirstOrDefault(x => x.Device.UnitID == removedDevice.UnitID);
                    if (removedModel != null)
                    {
                        m_detectedDeviceModels.Remove(removedModel);
                        // Removed units are reported as id strings, while additions are reported
                        // as model objects.
                        removedUnitIds.Add(removedDevice.UnitID.ToString());
                    }
                }
            }

            if (newDeviceModels.Any() || removedUnitIds.Any())
            {
                ConnectedDevicesChanged?.Invoke(this, new DetectedItemChangedArgs(newDeviceModels, removedUnitIds));
            }
        }

        /// <summary>
        /// Example: if models exist for units 5 and 7 and the input holds units 5, 7 and 9, only
        /// unit 9 gets a new model, which is both stored and returned.
        /// </summary>
        private List<StandardDeviceViewModel> GetNewDeviceModels(IEnumerable<IDetailedDeviceInfo> attachedDevices)
        {
            var newDeviceModels = new List<StandardDeviceViewModel>();
            foreach (var detailedDevice in attachedDevices)
            {
                if (!detailedDevice.Capabilities.IsAoem || IsBlacklisted(detailedDevice))
                {
                    continue;
                }

                // The check and the add happen under one lock, so two concurrent callers cannot
                // create two models for the same unit.
                lock (m_detectedDeviceModels)
                {
                    if (!m_detectedDeviceModels.Select(x => x.Device.UnitID).Contains(detailedDevice.UnitID))
                    {
                        var owned = m_deviceModelFactory(detailedDevice);
                        m_detectedDeviceModels.Add(owned.Value);
                        newDeviceModels.Add(owned.Value);
                    }
                }
            }

            return newDeviceModels;
        }

        /// <summary>
        /// Takes the set's lock because BlacklistUnitId may add ids from another thread.
        /// </summary>
        private bool IsBlacklisted(IDeviceInfo device)
        {
            lock (m_unitIdBlacklist)
            {
                return m_unitIdBlacklist.Contains(device.UnitID);
            }
        }
    }
}
