/*
 * Tracks connected volumes that carry the DorlerenDevice.bin file and are identified by the SD
 * card update service. The constructor subscribes to volume connect and disconnect messages, and
 * Start does nothing. On connect, a volume is registered only if it has the file and the
 * app-config flag is "true". The file bytes are then sent to the service for display info, the
 * card is stored against its volume device and parent device, and UpdatableSdCardConnected is
 * raised. On disconnect, the entry whose volume device matches is removed and
 * UpdatableSdCardDisconnected is raised. Every dictionary access happens under _lock, and events
 * are raised after the lock is released.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Dorleren.Omt.Express.Models;
using Microsoft.Extensions.Logging;
using Networking.Omt;
using Networking.Omt.Dto.AppConfig;
using Networking.Omt.Dto.SdCardUpdateService;
using Services;
using DeviceManagement;
using DeviceManagement.Messages;

namespace Dorleren.Omt.Express.UI.AddDevice.DeviceDetection;

public class UpdatableSdCardRepo : IStartable
{
    private readonly ILogger<UpdatableSdCardRepo> _logger;
    private readonly ISubscriptionService _subscriptionService;
    private readonly IDeviceService _deviceService;
    private readonly ISdCardUpdateService _sdCardUpdateService;
    private readonly IAppConfig _appConfig;
    /// <summary>
    /// Item1 is the volume device from the message, and Item2 is the volume manager's parent
    /// device. Registering a card equal to an existing key overwrites that entry.
    /// </summary>
    private readonly Dictionary<UpdatableSdCard, (IDevice, IDevice)> _devices = new();
    private readonly object _lock = new();

    private const string DorlerenDeviceBinPath = "DorlerenDevice.bin";
    private const string UpdatableFeatureFlagName = "UpdatableSdCards";

    public event Action<UpdatableSdCard>? UpdatableSdCardConnected;
    public event Action<UpdatableSdCard>? UpdatableSdCardDisconnected;

    public UpdatableSdCardRepo(ILogger<UpdatableSdCardRepo> logger, ISubscriptionService subscriptionService,
        IDeviceService deviceService, ISdCardUpdateService sdCardUpdateService, IAppConfig appConfig)
    {
        _logger = logger;
        _subscriptionService = subscriptionService;
        _deviceService = deviceService;
        _sdCardUpdateService = sdCardUpdateService;
        _appConfig = appConfig;

        _subscriptionService.Subscribe<VolumeConnectedMessage>(OnVolumeConnected);
        _subscriptionService.Subscribe<VolumeDisconnectedMessage>(OnVolumeDisconnected);
    }

    public void Start()
    {
    }

    public UpdatableSdCard? GetUpdatableSdCard(IDevice device)
    {
        lock (_lock)
        {
            // SingleOrDefault returns a null key when no entry matches and throws
            // InvalidOperationException if two cards share the same parent device.
            return _devices.SingleOrDefault(i => i.Value.Item2 == device).Key;
        }
    }

    public UpdatableSdCard[] GetConnectedDevices()
    {
        lock (_lock)
        {
            return _devices.Keys.ToArray();
        }
    }
    public IDevice? GetDevice(UpdatableSdCard updatableSdCard)
    {
        lock (_lock)
        {
            // The key check and the indexer run under one lock, so the entry cannot be removed
            // between them.
            if (_devices.ContainsKey(updatableSdCard))
            {
                return _devices[updatableSdCard].Item1;
            };
        }
        return null;
    }

    public IDevice? GetParentDevice(UpdatableSdCard updatableSdCard)
    {
        lock (_lock)
        {
            if (_devices.ContainsKey(updatableSdCard))
            {
                return _devices[updatableSdCard].Item2;
            };
        }

        return null;
    }

    /// <summary>
    /// Returns null when the card is unknown or the volume has no manager; otherwise it reads the
    /// file again from the volume into a new byte array on each call.
    /// </summary>
    public async Task<byte[]?> GetDorlerenDeviceBinAsync(UpdatableSdCard updatableSdCard)
    {
        var device = GetDevice(updatableSdCard);
        if (device == null)
        {
            return null;
        }
        var volMgr = _deviceService.GetVolumeManager(device);
        if (volMgr == null)
        {
            return null;
        }
        using Stream stream = await volMgr.OpenReadAsync(DorlerenDeviceBinPath);
        using var memStream = new MemoryStream();
        await stream.CopyToAsync(memStream);
        return memStream.ToArray();
    }

    private void OnVolumeDisconnected(VolumeDisconnectedMessage msg)
    {
        UpdatableSdCard? updatableSdCard;
        lock (_lock)
        {
            // Matches on the volume device (Item1), not the parent; a volume that was never
            // registered finds no key, so nothing is removed or raised.
            updatableSdCard = _devices.SingleOrDefault(i => i.Value.Item1 == msg.Device).Key;
            if (updatableSdCard != null)
            {
                _devices.Remove(updatableSdCard);
            }
        }
        if (updatableSdCard != null)
        {
            UpdatableSdCardDisconnected?.Invoke(updatableSdCard);
        }
    }

    private async Task OnVolumeConnected(VolumeConnectedMessage msg)
    {
        try
        {
            var volMgr = _deviceService.GetVolumeManager(msg.Device);
            if (volMgr == null)
            {
                return;
            }

            // The cheap file check runs before fetching app config, so volumes without the file
            // never touch the config service.
            if (!await volMgr.FileExistsAsync(DorlerenDeviceBinPath))
            {
                return;
            }

            var config = await _appConfig.GetAppConfigAsync();
            var appRule = config.FirstOrDefault(x => x.Name == UpdatableFeatureFlagName);
            // The rule must be present with a value of exactly "true"; a missing rule or any other
            // value leaves the card unregistered.
            if (appRule?.Value != "true")
            {
                return;
            }

            byte[] bytes;
            using (Stream stream = await volMgr.OpenReadAsync(DorlerenDeviceBinPath))
            {
                using var memStream = new MemoryStream();
                await stream.CopyToAsync(memStream);
                bytes = memStream.ToArray();
            }

            DisplayInfoResponse resp = await _sdCardUpdateService.GetDisplayInfoAsync(bytes);

            var updatableSdCard = new UpdatableSdCard(resp.UniqueCardId, resp.DisplayName);

            lock (_lock)
            {
                _devices[updatableSdCard] = (msg.Device, volMgr.ParentDevice);
            }
            UpdatableSdCardConnected?.Invoke(updatableSdCard);
        }
        catch (Exception ex)
        {
            // Log exception.
            _logger.LogError(ex, "UpdatableSdCardRepo.OnVolumeConnected");
        }
    }
}
