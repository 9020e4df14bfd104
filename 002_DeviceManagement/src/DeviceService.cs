/*
 * Tracks the hardware and virtual devices reported by a platform watcher (Windows or Mac), a
 * virtual-device watcher and the ANT manager. For each connection it picks a device manager and/or
 * volume manager from the device's concrete type and DeviceType, stores it, and announces it
 * through the subscription service. Disconnections undo that state and publish matching messages.
 * The handlers and most public reads share _devices, _deviceManagers, _volumeManagers,
 * _connectedDevices and the ANT stick flag under _lock. Callers construct the service, call
 * StartAsync to begin watching, and call Dispose to stop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using AnalyticsApi;
using ANT_Managed_Library;
using DeviceManagement.Ant;
using DeviceManagement.Detection;
using DeviceManagement.RenbeDex;
using DeviceManagement.LibMtp;
using DeviceManagement.LibUsb;
using DeviceManagement.Messages;
using DeviceManagement.Ums;
using DeviceManagement.Virtual;
using DeviceManagement.WinMtp;
using DeviceXmlUtil;
using Microsoft.Extensions.Logging;
using Nito.AsyncEx;
using Polly;
using Services;
using Utilities;

namespace DeviceManagement
{
	/// <summary>
	/// Sealed, with the IAntDeviceService members implemented explicitly, so the ANT operations are
	/// reachable only through a reference of that interface type.
	/// </summary>
	public sealed class DeviceService : IDeviceService, IDisposable, IAntDeviceService
	{
		private readonly ISubscriptionService _subscriptionService;
		private readonly ILogger<DeviceService> _logger;
		private readonly IAnalyticsProvider _analytics;
		private readonly IDeviceWatcher _deviceWatcher;
		private readonly AntManager _antManager;
		/// <summary>
		/// Guards the collections and _antStickConnected. The Nito AsyncLock is not reentrant, so
		/// code that already holds it must not call a method that takes it again;
		/// NotifyDeviceConnected takes no lock for that reason.
		/// </summary>
		private readonly AsyncLock _lock = new AsyncLock();
		/// <summary>
		/// Lets only one FindAntDeviceAsync search run at a time. It is kept apart from _lock so a
		/// long search does not hold up connect and disconnect handling.
		/// </summary>
		private readonly AsyncLock _antSearchLock = new AsyncLock();
		/// <summary>
		/// One manager per announced device, keyed by the device's own equality. Entries are
		/// replaced or removed in NotifyDeviceConnected and on disconnect.
		/// </summary>
		private readonly Dictionary<IDevice, IDeviceManager> _deviceManagers = new Dictionary<IDevice, IDeviceManager>();
		/// <summary>
		/// Volume managers for SD cards and for flash drives without the device XML, keyed by the
		/// volume's device.
		/// </summary>
		private readonly Dictionary<IDevice, IVolumeManager> _volumeManagers = new Dictionary<IDevice, IVolumeManager>();
		/// <summary>
		/// Every device reported as connected, including ANT sticks, SD cards and devices that
		/// never got a manager. It is used to count remaining sticks, to find SD cards that arrived
		/// before their parent, and to let the RenbeDex retries notice a disconnect.
		/// </summary>
		private readonly HashSet<IDevice> _devices = new HashSet<IDevice>();
		/// <summary>
		/// The published connect messages; GetDevice and GetDevicesAsync read devices and unit ids
		/// from here.
		/// </summary>
		private readonly HashSet<DeviceConnectedMessage> _connectedDevices = new HashSet<DeviceConnectedMessage>();
		private bool _antStickConnected;
		private readonly IDeviceWatcher _virtualDeviceWatcher = new VirtualDeviceWatcher();

		/// <summary>
		/// Windows wiring: it sets the global Log.Factory and subscribes to both watchers and to
		/// the ANT new-data event. No watcher runs until StartAsync.
		/// </summary>
		public DeviceService(ISubscriptionService subscriptionService, ILoggerFactory loggerFactory, IAnalyticsProvider analytics, IWindowEventProvider eventProvider)
		{
			Log.Factory = loggerFactory;
			_logger = loggerFactory.CreateLogger<DeviceService>();
			_subscriptionService = subscriptionService;
			_analytics = analytics;
			_deviceWatcher = new WinDeviceWatcher(eventProvider);
			_antManager = new AntManager();

			_deviceWatcher.DeviceConnected += DeviceWatcherOnDeviceConnected;
			_deviceWatcher.DeviceDisconnected += DeviceWatcherOnDeviceDisconnected;

			_virtualDeviceWatcher.DeviceConnected += DeviceWatcherOnDeviceConnected;
			_virtualDeviceWatcher.DeviceDisconnected += DeviceWatcherOnDeviceDisconnected;

			_antManager.KnownAntDeviceHasNewData += AntManager_KnownAntDeviceHasNewData;
		}

		/// <summary>
		/// Uses the Mac watcher, and only that watcher's events are wired here.
		/// </summary>
		public DeviceService(ISubscriptionService subscriptionService, ILoggerFactory loggerFactory, IAnalyticsProvider analytics)
		{
			Log.Factory = loggerFactory;
			_logger = loggerFactory.CreateLogger<DeviceService>();
			_subscriptionService = subscriptionService;
			_analytics = analytics;
			_deviceWatcher = new MacDeviceWatcher();
			_antManager = new AntManager();

			_deviceWatcher.DeviceConnected += DeviceWatcherOnDeviceConnected;
			_deviceWatcher.DeviceDisconnected += DeviceWatcherOnDeviceDisconnected;
		}

		/// <summary>
		/// Stops the platform watcher, then removes and disposes every device manager. It loops
		/// over a ToList copy because removing keys while enumerating the dictionary itself would
		/// throw.
		/// </summary>
		public void Dispose()
		{
			_deviceWatcher.Stop();

			// Are there any IDisposable devices still attached?
			foreach (var device in _deviceManagers.Keys.ToList())
			{
				var deviceManager = _deviceManagers[device];
				_deviceManagers.Remove(device);
				(deviceManager as IDisposable)?.Dispose();
			}

			_deviceWatcher.DeviceConnected -= DeviceWatcherOnDeviceConnected;
			_deviceWatcher.DeviceDisconnected -= DeviceWatcherOnDeviceDisconnected;

			_virtualDeviceWatcher.DeviceConnected -= DeviceWatcherOnDeviceConnected;
			_virtualDeviceWatcher.DeviceDisconnected -= DeviceWatcherOnDeviceDisconnected;

			_antManager.KnownAntDeviceHasNewData -= AntManager_KnownAntDeviceHasNewData;
		}

		/// <summary>
		/// Reads without the lock. SingleOrDefault returns null when no entry matches and throws if
		/// two entries share the unit id.
		/// </summary>
		public IDevice GetDevice(uint unitId)
		{
			return _connectedDevices.SingleOrDefault(i => i.UnitId == unitId)?.Device;
		}

		/// <summary>
		/// Returns a snapshot array taken under the lock, so later changes do not affect the
		/// caller's copy.
		/// </summary>
		public async Task<IDevice[]> GetDevicesAsync()
		{
			using (await _lock.LockAsync())
			{
				return _connectedDevices.Select(i => i.Device).ToArray();
			}
		}

		public IDeviceManager GetManager(IDevice device)
		{
			return _deviceManagers.TryGetValue(device, out var deviceManager) ? deviceManager : null;
		}

		public IVolumeManager GetVolumeManager(IDevice device)
		{
			return _volumeManagers.TryGetValue(device, out var volumeManager) ? volumeManager : null;
		}

		/// <summary>
		/// Task.Yield hands the caller its Task before either watcher starts. The platform watcher
		/// then starts before the virtual one.
		/// </summary>
		public async Task StartAsync()
		{
			await Task.Yield();

			await _deviceWatcher.StartAsync();

			await _virtualDeviceWatcher.StartAsync();
		}

		public async Task<XmlDevice> GetXmlDeviceAsync(IDevice device)
		{
			var manager = GetManager(device);

			return manager == null ? null : await manager.GetXmlDeviceAsync();
		}

		void IAntDeviceService.KeepAlive(bool enable, TimeSpan timeout)
		{
			_antManager.KeepAlive(enable, timeout);
		}

		void IAntDeviceService.SetAntWhitelist(IEnumerable<AntDeviceId> whitelist)
		{
			_antManager.SetWhitelist(whitelist);
		}

		/// <summary>
		/// Disconnected means the watcher has seen no stick. Connected means the ANT library also
		/// counts at least one USB device. ConnectedUnavailable means the watcher reported a stick
		/// but the library counts none.
		/// </summary>
		AntStickStatus IAntDeviceService.GetAntStickStatus()
		{
			if (!_antStickConnected)
				return AntStickStatus.Disconnected;

			return ANT_Common.getNumDetectedUSBDevices() > 0
				? AntStickStatus.Connected
				: AntStickStatus.ConnectedUnavailable;
		}

		/// <summary>
		/// Returns null when no stick is connected, when the search finds nothing, or when
		/// connection handling did not register a manager. The token covers both the wait for the
		/// search lock and the search itself.
		/// </summary>
		async Task<IAntDevice> IAntDeviceService.FindAntDeviceAsync(AntDeviceId[] whitelist, AntDeviceId[] blacklist, CancellationToken token)
		{
			using (await _antSearchLock.LockAsync(token))
			{
				if (!_antStickConnected)
					return null;

				// The search is synchronous, so it runs on the thread pool.
				var device = await Task.Run(() => _antManager.SearchForDevices(whitelist, blacklist, token));

				if (device == null)
					return null;

				// HandleDeviceConnectionAsync takes _lock itself, so it is called before this
				// method takes _lock below.
				await HandleDeviceConnectionAsync((Device)device);

				// Connection handling logs and swallows its errors, so a registered manager is the
				// only sign that the device was accepted.
				using (await _lock.LockAsync())
				{
					if (_deviceManagers.ContainsKey((IDevice)device))
						return device;
				}

				return null;
			}
		}

		/// <summary>
		/// The handler is async void so the watcher's event raise does not wait; all of the work is
		/// in HandleDeviceConnectionAsync.
		/// </summary>
		private async void DeviceWatcherOnDeviceConnected(Device device)
		{
			await HandleDeviceConnectionAsync(device);
		}

		/// <summary>
		/// Records the device, then dispatches. ANT and virtual devices are matched first by
		/// concrete type, and everything else by DeviceType. Each branch registers a device
		/// manager, a volume manager or ANT stick state, or only logs. Exceptions inside the
		/// dispatch are logged and swallowed, and the device stays in _devices.
		/// </summary>
		private async Task HandleDeviceConnectionAsync(Device device)
		{
			using (await _lock.LockAsync())
			{
				using (_logger.BeginScope())
				{
					_logger.LogInformation(
						$"Device Connected ({device.DeviceType}) {device.Id}");

					// The device is added before dispatch so that the SD-card and RenbeDex lookups
					// can see it; a repeat add of an equal device is ignored by the HashSet.
					_devices.Add(device);

					try
					{
						switch (device)
						{
							case AntFSDevice antFsDevice:
								NotifyDeviceConnected(antFsDevice.UnitId, antFsDevice,
									new AntDeviceManager(antFsDevice, _antManager));
								break;
							case AntRenbeDexDevice antRenbeDexDevice:
								NotifyDeviceConnected(antRenbeDexDevice.UnitId, antRenbeDexDevice,
									new AntRenbeDexDeviceManager(antRenbeDexDevice, _antManager));
								break;
							// A virtual device of type AntStick skips this case and reaches the
							// AntStick case in the default branch.
							case VirtualDevice virtualDevice when virtualDevice.DeviceType != DeviceType.AntStick:
								await NotifyDeviceConnectedAsync(virtualDevice, new VirtualDeviceManager(virtualDevice));
								break;
							default:
								switch (device.DeviceType)
								{
									case DeviceType.AntStick:
										// Only the first stick turns on background search and
										// publishes the status; a second stick changes nothing.
										if (!_antStickConnected)
										{
											_antStickConnected = true;
											_antManager.EnableBackgroundSearch();
											_subscriptionService.Publish(new AntStickStatusChangedMessage(AntStickStatus.Connected));
										}
										break;
									case DeviceType.SdCard:
										{
											// An SD card carries the same Id as its UMS parent. If
											// the parent has no manager yet, nothing is registered
											// here; on Windows the UMS case later finds the card
											// in _devices.
											var parentDevice = _deviceManagers.Keys.OfType<UmsDevice>().SingleOrDefault(i => i.Id == device.Id);

											if (parentDevice != null)
											{
												var parentDeviceManager = (UmsDeviceManager)_deviceManagers[parentDevice];
												await parentDeviceManager.SdCardConnected((UmsDevice)device);
												// Dictionary.Add throws for a device that already
												// has a volume manager, and the outer catch logs it.
												_volumeManagers.Add(device, new SdVolumeManager(parentDevice, parentDeviceManager));
												_subscriptionService.Publish(new VolumeConnectedMessage(device));
											}
											break;
										}
									case DeviceType.FlashDrive:
										{
											var umsDevice = (UmsDevice)device;
											
											// Does the device behave in UMS mode?
											if (File.Exists(Path.Combine(umsDevice.Volume, Constants.DorlerenDeviceXmlPath)))
											{
												await NotifyDeviceConnectedAsync(umsDevice, new UmsDeviceManagerWin(umsDevice));
											}
											else
											{
												// it's an "audio file transfer" volume, so we'll need XML from elsewhere
												if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
												{
													_volumeManagers.Add(device, new VolumeManagerWin(umsDevice));
												}
												else
												{
													_volumeManagers.Add(device, new VolumeManager(umsDevice));
												}

												_subscriptionService.Publish(new VolumeConnectedMessage(device));
											}
											break;
										}
									case DeviceType.UMS:
										{
											var umsDevice = (UmsDevice)device;

											// On macOS the plain UmsDeviceManager is used and no
											// early SD cards are looked up.
											if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
											{
												await NotifyDeviceConnectedAsync(umsDevice, new UmsDeviceManager(umsDevice));
												break;
											}

											var umsDeviceManager = new UmsDeviceManagerWin(umsDevice);
											var sdConnected = false;

											// SD cards of this device that were detected before the device itself
											foreach (var sdCard in _devices.OfType<UmsDevice>().Where(i => !ReferenceEquals(i, device) && i.Id == device.Id))
											{
												sdConnected = true;
												await umsDeviceManager.SdCardConnected(sdCard);
											}

											if (sdConnected)
											{
												_analytics.TrackEvent("UmsSdCardAlreadyExists");
											}

											await NotifyDeviceConnectedAsync(umsDevice, umsDeviceManager);
											break;
										}
									case DeviceType.MTP:
										switch (device)
										{
											case WinDevice winDevice:
												{
													// Windows MTP
													var mtpDeviceManager = WinMtp.MtpDeviceManager.TryCreateInstance(winDevice);
													
													if (mtpDeviceManager == null)
													{
														// Windows MTP driver isn't installed or it doesn't work
														_logger.LogWarning($"Unknown Device ({device.DeviceType}) {device.Id}");
														break;
													}
													else
													{
														// The unit id comes from the device XML. A null XML
														// means the device is reported as malfunctioning and
														// is not registered.
														var xmlDevice = await mtpDeviceManager.GetXmlDeviceAsync();

														if (xmlDevice != null)
														{
															NotifyDeviceConnected(xmlDevice.Id, device, mtpDeviceManager);

															// A card already present at connect time is
															// registered now. Later insertions and removals
															// arrive through the two events subscribed below,
															// which the disconnect handler unsubscribes through
															// INotifySdCards.
															if (await mtpDeviceManager.StorageLocationExistsAsync(StorageLocation.Sd))
															{
																_volumeManagers.Add(device, new SdVolumeManager(device, mtpDeviceManager));
																_subscriptionService.Publish(new VolumeConnectedMessage(device));
															}

															mtpDeviceManager.SdCardConnnected += MtpDeviceManager_SdCardConnnected;
															mtpDeviceManager.SdCardDisconnnected += MtpDeviceManager_SdCardDisconnnected;
														}
														else
														{
															_logger.LogWarning(
																$"Device Malfunction ({device.DeviceType}) {device.Id}");

															_subscriptionService.Publish(
																new DeviceMalfunctionedMessage(device));
														}
													}

                                                    break;
												}
											case MacDevice<RawDeviceHandle> macDevice:
												{
													// libMTP
													var libMtpDeviceManager = new LibMtp.MtpDeviceManager(macDevice);
													// The libMTP path registers the device only; it does
													// no SD card handling.
													var xmlDevice = await libMtpDeviceManager.GetXmlDeviceAsync();

													if (xmlDevice != null)
													{
														NotifyDeviceConnected(xmlDevice.Id, device, libMtpDeviceManager);
													}
													else
													{
														_logger.LogWarning($"Device Malfunction ({device.DeviceType}) {device.Id}");
														_subscriptionService.Publish(new DeviceMalfunctionedMessage(device));
													}

													break;
												}
											default:
												_logger.LogWarning($"Unknown Device ({device.DeviceType}) {device.Id}");
												break;
										}
										break;
									case DeviceType.RenbeDex:
										{
                                            // USB RenbeDex handling runs only in a 32-bit process;
                                            // a 64-bit process logs and skips the device.
                                            if (Environment.Is64BitProcess)
											{
												_logger.LogWarning("RenbeDex devices not supported.");
												break;
											}

											var winDevice = (WinDevice)device;

											// The task is not awaited, so the connect handler
											// releases _lock at once and each retry attempt takes
											// _lock on its own.
											_ = Task.Run(async () => // fire and forget
											{
												var mgr = new UsbRenbeDexDeviceManager(winDevice);

												try
												{
													var registered = false;
													await Task.Delay(TimeSpan.FromSeconds(5));

													// A false result or an SEHException leads to a
													// retry: up to five retries, so at most six
													// attempts. When retries run out on false,
													// ExecuteAsync returns normally and the manager is
													// disposed below. When they run out on the
													// exception, it is rethrown into the catch.
													await Policy
														.Handle<SEHException>().OrResult(false) // this will happen when LibUsbDotNet has a critical error
														.WaitAndRetryAsync(5, i => TimeSpan.FromSeconds(i)) // e.g. 1, 2, 3, 4, 5. Total 15 seconds
														.ExecuteAsync(async () =>
														{
															using (await _lock.LockAsync())
															{
																// Returning true after a disconnect ends the
																// retries; registered stays false, so the manager is
																// disposed.
																if (!_devices.Contains(winDevice))
																{
																	// Device was disconnected
																	return true;
																}

																_logger.LogTrace($"SetTime {winDevice.Id}");
																mgr.SetLocalTime();


																// A device without remount support is registered at
																// once, and the manager is then owned by
																// _deviceManagers.
																if ((mgr.SupportedProtocols & Protocols.SupportsRemount) != Protocols.SupportsRemount)
																{
																	_logger.LogTrace($"Device does not support remounting. ({winDevice.Id})");
																	await NotifyDeviceConnectedAsync(winDevice, mgr);
																	registered = true;
																	return true;
																}
															}

															// The remount runs outside the lock. Returning false
															// makes the policy wait and run the attempt again.
															_logger.LogTrace($"Remounting {winDevice.Id}");
															mgr.Remount();

															return false;
														});

													// The manager is disposed here unless
													// NotifyDeviceConnectedAsync took ownership of it.
													if (!registered)
														mgr.Dispose();
												}
												catch (Exception ex)
												{
													mgr.Dispose();
													_logger.LogError(ex, $"Error handling RenbeDex device connection event for {winDevice.Id}");
												}
											});

											break;
										}
									default:
										_logger.LogWarning($"Unknown Device ({device.DeviceType}) {device.Id}");
										break;
								}
								break;
						}
					}
					catch (Exception ex)
					{
						_logger.LogError(ex, "Failed to handle device connection event instance for " + device.Id);
					}
				}
			}
		}

		/// <summary>
		/// Removes the device from _devices first. It then handles loss of the last ANT stick, then
		/// any volume manager, then any device manager, so an SD card's parent hears of the removal
		/// before state is published.
		/// </summary>
		private async void DeviceWatcherOnDeviceDisconnected(Device device)
		{
			using (await _lock.LockAsync())
			{
				_devices.Remove(device);
				_logger.LogInformation($"Device Disconnected ({device.DeviceType}) {device.Id}");
				Analytics.TrackEvent("DeviceDisconnected", device.Id.ToString());

				// Did we lose the last ANT Stick?
				if (device.DeviceType == DeviceType.AntStick &&
				    _devices.All(i => i.DeviceType != DeviceType.AntStick))
				{
					_antStickConnected = false;
					_antManager.DisableBackgroundSearch();
					_subscriptionService.Publish(new AntStickStatusChangedMessage(AntStickStatus.Disconnected));
					return;
				}

				try
				{
					// is this the SD card of a MTP device?
					if (_volumeManagers.TryGetValue(device, out var volumeManager))
					{
						_volumeManagers.Remove(device);
						(volumeManager as IDisposable)?.Dispose();
						_subscriptionService.Publish(new VolumeDisconnectedMessage(device));

						// Tells a UMS parent that its card has gone. For an MTP parent the cast
						// yields null and nothing is called.
						if (volumeManager.ParentDevice is UmsDevice && _deviceManagers.TryGetValue(volumeManager.ParentDevice, out var deviceManager))
						{
							(deviceManager as UmsDeviceManager)?.SdCardDisconnected(device);
						}
					}

					if (_deviceManagers.TryGetValue(device, out var manager))
					{
                        // Removes every message entry whose device is this instance or compares
                        // equal through ==.
                        _connectedDevices.RemoveWhere(i => (i.Device == device));
						_deviceManagers.Remove(device);
						(manager as IDisposable)?.Dispose();
						_subscriptionService.Publish(new DeviceDisconnectedMessage(device));

						if (manager is INotifySdCards notifySdCards)
						{
							notifySdCards.SdCardConnnected -= MtpDeviceManager_SdCardConnnected;
							notifySdCards.SdCardDisconnnected -= MtpDeviceManager_SdCardDisconnnected;
						}
					}
				}
				catch (Exception ex)
				{
					_logger.LogError(ex, "Failed to handle device disconnection event for " + device.Id);
				}
			}
		}

		/// <summary>
		/// Raised by an SD-notifying manager when a card appears; it registers a volume manager
		/// keyed by the card's device.
		/// </summary>
		private async void MtpDeviceManager_SdCardConnnected(Device device, IDeviceManager deviceManager)
		{
			using (await _lock.LockAsync())
			{
				_volumeManagers.Add(device, new SdVolumeManager(device, deviceManager));
				_subscriptionService.Publish(new VolumeConnectedMessage(device));
			}
		}

		/// <summary>
		/// An unknown device is ignored.
		/// </summary>
		private async void MtpDeviceManager_SdCardDisconnnected(Device device)
		{
			using (await _lock.LockAsync())
			{
				if (_volumeManagers.TryGetValue(device, out var volumeManager))
				{
					_volumeManagers.Remove(device);
					(volumeManager as IDisposable)?.Dispose();
					_subscriptionService.Publish(new VolumeDisconnectedMessage(device));
				}
			}
		}

		/// <summary>
		/// Handles ANT data notices. An AntFS or RenbeDex device that already has a manager of the
		/// matching type only publishes the new-data message when data is available; AntFS also
		/// resets its manager first. A device without such a manager is registered as if newly
		/// connected. Any other type throws ArgumentOutOfRangeException, which is logged.
		/// </summary>
		private async void AntManager_KnownAntDeviceHasNewData(IAntDevice antDevice)
		{
			using (await _lock.LockAsync())
			{
				var device = (Device)antDevice;

				_devices.Add((IDevice)antDevice);

				_logger.LogInformation(
					$"Device Connected ({device.DeviceType}) {device.Id}");

				// The result is left unchecked; manager stays null when there is no entry, which
				// selects the registering cases.
				_deviceManagers.TryGetValue(device, out var manager);

				try
				{
					switch (device)
					{
						case AntFSDevice antFsDevice when manager is AntDeviceManager deviceManager:
							{
								if (antDevice.IsDataAvailable)
								{
									deviceManager.Reset();
									_subscriptionService.Publish(new AntDeviceHasNewDataMessage(antDevice));
								}
								break;
							}
						case AntFSDevice antFsDevice:
							NotifyDeviceConnected(antFsDevice.UnitId, antFsDevice, new AntDeviceManager(antFsDevice, _antManager));
							break;
						case AntRenbeDexDevice antRenbeDexDevice when manager is AntRenbeDexDeviceManager:
							{
								if (antDevice.IsDataAvailable)
								{
									_subscriptionService.Publish(new AntDeviceHasNewDataMessage(antDevice));
								}
								break;
							}
						case AntRenbeDexDevice antRenbeDexDevice:
							NotifyDeviceConnected(antRenbeDexDevice.UnitId, antRenbeDexDevice, new AntRenbeDexDeviceManager(antRenbeDexDevice, _antManager));
							break;
						default:
							throw new ArgumentOutOfRangeException();
					}
				}
				catch (Exception ex)
				{
					_logger.LogError(ex, "Failed to handle device connection event instance for " + device.Id);
				}
			}
		}

		/// <summary>
		/// The unit id comes from the manager's XML. A null XML throws here and is handled by the
		/// caller's catch.
		/// </summary>
		private async Task NotifyDeviceConnectedAsync(IDevice device, IDeviceManager deviceManager)
		{
			NotifyDeviceConnected((await deviceManager.GetXmlDeviceAsync()).Id, device, deviceManager);
		}

		/// <summary>
		/// A repeat connect of an equal device keeps the earlier message entry and disposes the
		/// earlier manager. _deviceManagers is overwritten by key.
		/// </summary>
		private void NotifyDeviceConnected(uint unitId, IDevice device, IDeviceManager deviceManager)
		{
            var deviceConnectedMessage = new DeviceConnectedMessage(device, unitId);

            // The earlier manager is disposed only when it is a different instance, so passing the
            // stored manager again leaves it usable. Callers must hold _lock.
            if (_deviceManagers.TryGetValue(device, out var oldManager) && !ReferenceEquals(oldManager, deviceManager))
                (oldManager as IDisposable)?.Dispose();

            _connectedDevices.Add(deviceConnectedMessage);
            _deviceManagers[device] = deviceManager;
            // The message is published only after both collections are updated, so a subscriber
            // that calls GetManager finds the new manager.
            _subscriptionService.Publish(deviceConnectedMessage);
		}
    }
}
