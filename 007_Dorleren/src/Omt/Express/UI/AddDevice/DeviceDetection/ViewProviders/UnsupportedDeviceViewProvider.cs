using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Service.Faults;

namespace Dorleren.Omt.Express.UI.AddDevice.DeviceDetection.ViewProviders;

/// <summary>
/// Lists devices that cannot be added: unsupported, legacy, or ones whose details could not be
/// read, along with the reason. Blacklisted unit IDs are never shown.
/// </summary>
public class UnsupportedDeviceViewProvider : IDisposable
{
    public event EventHandler<DetectedItemChangedArgs> ConnectedDevicesChanged;

    
    private readonly Omt.Service.Subscription.ISubService m_subService;
    private readonly Omt.Service.Device.IDeviceService m_deviceService;
    private readonly Func<Omt.Service.Device.IDetailedDeviceInfo, UnsupportedDeviceViewModel> m_deviceModelFactory;
    private readonly Func<Omt.Device.DataTypes.IDeviceInfo, Service.Subscription.ErrorType, string, UnsupportedDeviceViewModel> m_deviceFailedModelFactory;
    private readonly IDeviceIO _io;
    private readonly HashSet<uint> m_blacklist = new HashSet<uint>();
    private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
    /// <summary>
    /// Only OnDetailsFailedMessage checks this flag. It suppresses failure messages that arrive
    /// after Dispose.
    /// </summary>
    private bool m_isDisposed;

    /// <summary>
    /// Initializes a new instance of the <see cref="UnsupportedDeviceViewProvider"/> class.
    /// </summary>
    /// <param name="subService">
    /// The subscription service.
    /// </param>
    /// <param name="deviceService">
    /// The device service.
    /// </param>
    /// <param name="deviceIO"></param>
    /// <param name="deviceModelFactory">
    /// Factory function to get a UnsupportedDeviceViewModel from detailed device info.
    /// </param>
    /// <param name="deviceFailedModelFactory">
    /// Factory function to get a UnsupportedDeviceViewModel from basic device info and the reason the device details failed to load.
    /// (e.g. because the GpId's are all invalid.)
    /// </param>
    public UnsupportedDeviceViewProvider(
        Omt.Service.Subscription.ISubService subService,
        Omt.Service.Device.IDeviceService deviceService,
        IDeviceIO deviceIO,
        Func<Omt.Service.Device.IDetailedDeviceInfo, UnsupportedDeviceViewModel> deviceModelFactory,
        Func<Omt.Device.DataTypes.IDeviceInfo, Service.Subscription.ErrorType, string, UnsupportedDeviceViewModel> deviceFailedModelFactory)
    {
        m_subService = subService ?? throw new ArgumentNullException(nameof(subService));
        m_deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
        m_deviceModelFactory = deviceModelFactory ?? throw new ArgumentNullException(nameof(deviceModelFactory));
        m_deviceFailedModelFactory = deviceFailedModelFactory ?? throw new ArgumentNullException(nameof(deviceFailedModelFactory));
        _io = deviceIO;
        m_subService.Subscribe<Omt.Service.Subscription.DeviceChangedMessage>(OnDeviceChangedMessage);
        m_subService.Subscribe<Omt.Service.Subscription.DeviceDetailsFailedMessage>(OnDetailsFailedMessage);
    }

    /// <summary>
    /// Cleans up this object by removing all event handlers being listened to.
    /// </summary>
    public void Dispose()
    {
        m_isDisposed = true;
        m_subService.Unsubscribe<Omt.Service.Subscription.DeviceChangedMessage>(OnDeviceChangedMessage);
        m_subService.Unsubscribe<Omt.Service.Subscription.DeviceDetailsFailedMessage>(OnDetailsFailedMessage);
    }

    /// <summary>
    /// Gets the current list of detected device models.
    /// </summary>
    public async Task<IEnumerable<IDetectedItemModel>> GetDetectedDeviceModelsAsync()
    {
        // Get all compatible devices.
        var devices = await m_deviceService.GetAttachedDevicesAsync();

        // Filter on blacklist.
        var detailedDevices = new List<Omt.Service.Device.IDetailedDeviceInfo>();
        var invalidModels = new List<UnsupportedDeviceViewModel>();
        var failedModels = new List<UnsupportedDeviceViewModel>();
        foreach (var deviceInfo in devices)
        {
            lock (m_blacklist)
            {
                if (m_blacklist.Contains(deviceInfo.UnitID))
                {
                    continue;
                }
            }

            // A device that can be remounted is remounted instead of being read, so it adds no
            // model in this pass.
            if (_io.SupportsRemount(deviceInfo.MountPoint, deviceInfo.MountPoint.MountType))
            {
                _io.RemountDevice(deviceInfo.MountPoint, deviceInfo.MountPoint.MountType);
            }
            else
            {
                // Get details.
                var request = new Omt.Service.Device.GetDetailedDeviceInfoRequest
                {
                    DeviceInfo = deviceInfo,
                    Locale = Omt.Service.Shared.Locale.LocaleHelper.GetDorlerenLocale(),
                    CacheLevel = Omt.Service.Utility.RequestCacheLevel.NoCache,
                };

                try
                {
                    var response = await m_deviceService.GetDeviceDetailsAsync(request);
                    detailedDevices.Add(response.Device);
                }
                catch (CustomServerErrorException e)
                {
                    Logger.Warn(e, "DeviceDetails returned CustomServerErrorFault");
                    // ServerErrorWithMessage carries the server's text, while
                    // UnableToGetAdditionalData below passes null as the message.
                    invalidModels.Add(m_deviceFailedModelFactory(deviceInfo, Service.Subscription.ErrorType.CustomServer, e.CustomServerMessage));
                }
                
                catch (Exception e)
                {
                    Logger.Warn(e, "Failed to get device details");
                    failedModels.Add(m_deviceFailedModelFactory(deviceInfo, Service.Subscription.ErrorType.Generic, null));
                }
            }
        }

        // Get models.
        var models = failedModels.Concat(GetNewDeviceModels(detailedDevices));

        // Add models with errors.
        return models.Concat(invalidModels);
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

    private IEnumerable<UnsupportedDeviceViewModel> GetNewDeviceModels(IEnumerable<Omt.Service.Device.IDetailedDeviceInfo> devices)
    {
        List<UnsupportedDeviceViewModel> models = new List<UnsupportedDeviceViewModel>();
        var supportedUnitIds = new HashSet<uint>();
        // Sorting on the flag puts non-legacy devices first, because false orders before true.
        foreach (var device in devices.OrderBy(x => x.Capabilities.IsLegacyDevice))
        {
            if (!device.Capabilities.IsLegacyDevice && device.Capabilities.IsSupported)
            {
                supportedUnitIds.Add(device.UnitID);
            }

            // If we get a legacy device, and there is not previously a non-legacy device for this unit id, it's
            // unsupported.
            if (device.Capabilities.IsLegacyDevice
                ? !supportedUnitIds.Contains(device.UnitID)
                : !device.Capabilities.IsSupported)
            {
                var newModel = m_deviceModelFactory(device);
                models.Add(newModel);
            }
        }

        return models;
    }

    private void OnDeviceChangedMessage(Omt.Service.Subscription.DeviceChangedMessage message)
    {
        var removed = new List<string>();
        var inserted = new List<Omt.Service.Device.IDetailedDevice>();

        // Get disconnected compatible devices.
        foreach (var device in message.Removed)
        {
            lock (m_blacklist)
            {
                if (!m_blacklist.Contains(device.UnitID))
                {
                    removed.Add(device.UnitID.ToString());
                }
            }
        }

        // Get connected devices.
        foreach (var device in message.Inserted)
        {
            lock (m_blacklist)
            {
                if (!m_blacklist.Contains(device.UnitID))
                {
                    inserted.Add(device);
                }
            }
        }

        // Get models.
        var models = GetNewDeviceModels(inserted);

        // Notify the outside world.
        if (models.Any() || removed.Any())
        {
            ConnectedDevicesChanged?.Invoke(this, new DetectedItemChangedArgs(models, removed));
        }
    }

    /// <summary>
    /// Each failure is reported on its own, as a connected item with no removals.
    /// </summary>
    private void OnDetailsFailedMessage(Omt.Service.Subscription.DeviceDetailsFailedMessage message)
    {
        if (m_isDisposed)
        {
            return;
        }
        
        lock (m_blacklist)
        {
            if (m_blacklist.Contains(message.DeviceInfo.UnitID))
            {
                return;
            }
        }

        var model = m_deviceFailedModelFactory(message.DeviceInfo, message.ErrorType, message.Message);
        // The removed list is passed as null here, unlike the change handler, which always passes
        // a list.
        ConnectedDevicesChanged?.Invoke(this, new DetectedItemChangedArgs(new[] { model }, null));
    }
}
