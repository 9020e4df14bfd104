/*
 * Turns attached and newly inserted marine devices into detected-item view models, either a plain
 * device model or a vessel model. GetDetectedDeviceModelsAsync reads the attached devices, drops
 * blacklisted ones and any whose details cannot be read, and passes the rest to
 * GetNewDeviceModelsAsync. The device-changed handler passes inserted devices to that same method.
 * The blacklist set is shared across these paths and is locked for every read and write.
 * Construction subscribes to device-changed messages and Dispose unsubscribes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dorleren.Omt.Express.Models;

namespace Dorleren.Omt.Express.UI.AddDevice.DeviceDetection.ViewProviders;

public class MarineDeviceViewProvider : IDisposable
{
    public event EventHandler<DetectedItemChangedArgs> ConnectedDevicesChanged;
    
    private readonly Omt.Service.Subscription.ISubService m_subService;
    private readonly Omt.Service.Device.IDeviceService m_deviceService;
    private readonly Func<Omt.Service.Device.DisplayDevice, MarineDeviceViewModel> m_deviceModelFactory;
    /// <summary>
    /// The vessel factory receives the base device, display info for the other units in the vessel,
    /// and the GMA contents that are not vessel base IDs.
    /// </summary>
    private readonly Func<Omt.Service.Device.IDetailedDevice, List<Omt.Service.Device.DisplayDevice>, List<Networking.Omt.Dto.MarineChartService.GmaContent>, MarineVesselViewModel> m_vesselModelFactory;
    private readonly Networking.Omt.IMarineChartService _marineChartService;
    /// <summary>
    /// Holds unit IDs that are excluded from every model list and from removal notifications. A set
    /// passed to the constructor is used as is, so later BlacklistUnitId calls add to the caller's
    /// instance.
    /// </summary>
    private readonly HashSet<uint> m_blacklist;
    private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Initializes a new instance of the <see cref="MarineDeviceViewProvider"/> class.
    /// </summary>
    /// <param name="subService">
    /// The subscription service.
    /// </param>
    /// <param name="deviceService">
    /// The device service.
    /// </param>
    /// <param name="vesselModelFactory">
    /// Factory function to get a MarineVesselViewModel from a detailed device info plus the list of other user devices that have had
    /// their info acquired.
    /// </param>
    /// <param name="deviceModelFactory">
    /// Factory function to get a MarineDeviceViewModel from detailed device info.
    /// </param>
    /// <param name="blacklistIds">
    /// Optional initial blacklist.
    /// </param>
    public MarineDeviceViewProvider(
        Omt.Service.Subscription.ISubService subService,
        Omt.Service.Device.IDeviceService deviceService,
        Func<Omt.Service.Device.IDetailedDevice, List<Omt.Service.Device.DisplayDevice>, List<Networking.Omt.Dto.MarineChartService.GmaContent>, MarineVesselViewModel>
            vesselModelFactory,
        Func<Omt.Service.Device.DisplayDevice, MarineDeviceViewModel> deviceModelFactory, 
        Networking.Omt.IMarineChartService marineChartService,
        HashSet<uint> blacklistIds = null)
    {
        m_subService = subService ?? throw new ArgumentNullException(nameof(subService));
        m_deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
        m_deviceModelFactory = deviceModelFactory ?? throw new ArgumentNullException(nameof(deviceModelFactory));
        // Used only in GetNewDeviceModelsAsync, and only for devices whose register extension
        // lists GMAs.
        _marineChartService = marineChartService;
        m_vesselModelFactory = vesselModelFactory ?? throw new ArgumentNullException(nameof(vesselModelFactory));
        m_blacklist = blacklistIds ?? new HashSet<uint>();

        // From here on, insertions and removals reach OnDeviceChangedMessageAsync until Dispose
        // unsubscribes the same handler.
        m_subService.SubscribeAsync<Omt.Service.Subscription.DeviceChangedMessage>(OnDeviceChangedMessageAsync);
    }

    /// <summary>
    /// Cleans up this object by removing all event handlers being listened to.
    /// </summary>
    public void Dispose()
    {
        m_subService.UnsubscribeAsync<Omt.Service.Subscription.DeviceChangedMessage>(OnDeviceChangedMessageAsync);
    }

    /// <summary>
    /// Gets the current list of detected device models.
    /// </summary>
    public async Task<IEnumerable<IDetectedItemModel>> GetDetectedDeviceModelsAsync()
    {
        // Get all compatible devices.
        var devices = await m_deviceService.GetAttachedDevicesAsync();

        // Filter on blacklist.
        var detailedDevices = new List<Omt.Service.Device.IDetailedDevice>();
        foreach (var device in devices)
        {
            // A continue inside the lock releases it and moves on to the next device.
            lock (m_blacklist)
            {
                if (m_blacklist.Contains(device.UnitID))
                {
                    continue;
                }
            }

            // Get details.
            var request = new Omt.Service.Device.ReadDeviceRequest
            {
                DeviceInfo = device,
                Locale = Omt.Service.Shared.Locale.LocaleHelper.GetDorlerenLocale(),
            };

            // If the details read fails, the device is dropped from the result without any model
            // or log entry.
            try
            {
                var response = await m_deviceService.ReadDeviceAsync(request);
                detailedDevices.Add(response.Device);
            }
            catch (Exception)
            {
                // Nothing to do, skip this device.
            }
        }

        // Get models.
        return await GetNewDeviceModelsAsync(detailedDevices);
    }

    /// <summary>
    /// Blacklist a device by it's unit ID.
    /// </summary>
    public void BlacklistUnitId(uint unitId)
    {
        lock (m_blacklist)
        {
            m_blacklist.Add(unitId);
        }
    }

    /// <summary>
    /// Returns one model per account-based, non-blacklisted device, in input order. For example, a
    /// device whose register extension lists no GMAs and no unit IDs becomes a device model, while
    /// one listing unit IDs 5 and 7 becomes a vessel model with display info for those units.
    /// </summary>
    private async Task<IEnumerable<IDetectedItemModel>> GetNewDeviceModelsAsync(IEnumerable<Omt.Service.Device.IDetailedDevice> devices)
    {
        List<IDetectedItemModel> models = new List<IDetectedItemModel>();
        
        // Find vessels.
        foreach (var insertedDevice in devices)
        {
            // Skip non-account devices.
            if (!((Omt.Service.Device.IBasicCapabilities)insertedDevice.Capabilities).IsAccountBased)
            {
                continue;
            }

            // Skip blacklisted devices.
            lock (m_blacklist)
            {
                // This check matters for the change handler, which passes message.Inserted in
                // without filtering it first.
                if (m_blacklist.Contains(insertedDevice.UnitID))
                {
                    continue;
                }
            }

            var volatileInfo = DeviceXmlUtil.Serializer.Deserialize(insertedDevice.DeviceXml);
            // The null-conditional with ?? false treats a missing register extension the same as
            // empty lists, so such a device gets a plain device model.
            if (!(volatileInfo.Extensions.RegisterExtension?.GMAs.Any() ?? false) &&
                !(volatileInfo.Extensions.RegisterExtension?.UnitIds.Any() ?? false))
            {
                var deviceModel = m_deviceModelFactory(insertedDevice.AsDisplayDevice());
                models.Add(deviceModel);
                continue;
            }

            // Get other devices and gma info in the vessel.
            List<long> unitIds = volatileInfo.Extensions.RegisterExtension?.UnitIds.Select(i => (long)i).ToList() ?? new List<long>();
            
            // Collects GMA contents of any type other than VESSEL_BASE_ID; these go to the vessel
            // factory unchanged.
            List<Networking.Omt.Dto.MarineChartService.GmaContent> extraGmaContentData = new();
            if (volatileInfo.Extensions.RegisterExtension?.GMAs.Any() ?? false)
            {
                var locale = Omt.Service.Shared.Locale.LocaleHelper.GetDorlerenLocale();
                // Starts one lookup per GMA so they run concurrently. ToList creates the tasks
                // once, so WhenAll and the loop below read the same tasks.
                var tasks = volatileInfo.Extensions.RegisterExtension.GMAs.Select(gma => _marineChartService.GetGmaContentAsync(locale, gma)).ToList();
                    
                try
                {
                    // WhenAll throws if any lookup faults. The exception is logged here, and the
                    // successful lookups are still used below.
                    await Task.WhenAll(tasks);
                }
                catch (Exception e)
                {
                    Logger.Warn(e, $"Failed to get some gma content details for vessel with base id: {insertedDevice.UnitID}");
                }

                // Only non-faulted tasks are read, so one failed GMA lookup does not discard the
                // others.
                foreach (var gmaContent in tasks.Where(x => !x.IsFaulted).Select(x => x.Result))
                {
                    if (gmaContent.Type == Networking.Omt.Dto.MarineChartService.ContentType.VESSEL_BASE_ID)
                    {
                        // A base-ID content adds its parsed identifier to the units to look up,
                        // for example "12345" adds 12345. Identifiers that do not parse are
                        // dropped.
                        if (long.TryParse(gmaContent.Identifier, out var parsedBaseId))
                        {
                            unitIds.Add(parsedBaseId);
                        }
                    }
                    else
                    {
                        extraGmaContentData.Add(gmaContent);
                    }
                }
            }
            
            // Stays empty when there are no unit IDs or the display-info request fails; the vessel
            // model is built either way.
            var calcCost = new List<Omt.Service.Device.DisplayDevice>();
            if (unitIds.Any())
            {
                var request = new Omt.Service.Device.DeviceDisplayInfoRequest
                {
                    UnitIds = unitIds,
                    Locale = Omt.Service.Shared.Locale.LocaleHelper.GetDorlerenLocale(),
                    CacheLevel = Omt.Service.Utility.RequestCacheLevel.NoCache,
                };

                // A failure here is logged, and the vessel keeps an empty device list rather than
                // being skipped.
                try
                {
                    var response = await m_deviceService.GetDeviceDisplayInfoAsync(request);
                    calcCost = response.DisplayDevices.ToList();
                }
                catch (Exception e)
                {
                    Logger.Warn(e, $"Failed to get network device details for vessel with base id: {insertedDevice.UnitID}");
                    // Nothing to do
                }
            }
            
            var newModel = m_vesselModelFactory(insertedDevice, calcCost, extraGmaContentData);
            models.Add(newModel);
        }

        return models;
    }

    /// <summary>
    /// Builds models for the inserted devices and string IDs for the removed, non-blacklisted
    /// devices, then raises ConnectedDevicesChanged once if either list has entries.
    /// </summary>
    private async Task OnDeviceChangedMessageAsync(Omt.Service.Subscription.DeviceChangedMessage message)
    {
          var connected = new List<IDetectedItemModel>();
        // If model building throws, the insertions are treated as none, but removals are still
        // reported.
        try
        {
            connected = (await GetNewDeviceModelsAsync(message.Inserted)).ToList();
        }
        catch (Exception ex)
        {
            Logger.Warn(ex, "Failed to get new device models on connection.");
        }
        var disconnected = new List<string>();
            
        foreach (var device in message.Removed)
        {
            lock (m_blacklist)
            {
                if (!m_blacklist.Contains(device.UnitID))
                {
                    // Removed units are reported as decimal strings of the unit ID, for example
                    // unit 42 becomes "42".
                    disconnected.Add(device.UnitID.ToString());
                }
            }
        }

        // Notify the outside world.
        if (connected.Any() || disconnected.Any())
        {
            ConnectedDevicesChanged?.Invoke(this, new DetectedItemChangedArgs(connected, disconnected));
        }
    }
}
