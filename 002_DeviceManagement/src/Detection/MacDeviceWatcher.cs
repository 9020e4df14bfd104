/*
 * Reports USB devices and removable volumes being connected and disconnected on macOS, along two
 * paths. On a dedicated thread, libusb hotplug callbacks detect MTP devices and ANT sticks by
 * vendor and product ID. DiskArbitration callbacks and a /Volumes FileSystemWatcher pass mounted
 * disks through Changed to OnVolumeConnected. StartAsync must run first: it reports drives already
 * mounted, then starts the event thread, and Stop ends the libusb loop. USB devices are tracked by
 * raw handle; volumes are tracked by mount path under a lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using DeviceManagement.LibMtp;
using DeviceManagement.LibUsb;
using DeviceManagement.Mac;
using DeviceManagement.Ums;
using Convert = System.Convert;
using MacConstants = DeviceManagement.Mac.Constants;

namespace DeviceManagement.Detection
{
    sealed class MacDeviceWatcher : IDeviceWatcher
    {
        /// <summary>
        /// One libusb context shared by every watcher instance, created once in the static
        /// constructor and used for hotplug registration and event handling.
        /// </summary>
        private static readonly ContextHandle s_libUsbContextHandle;

        /// <summary>
        /// Runs once per process before first use, so libusb and libmtp are set up before any
        /// instance registers callbacks or queries MTP devices.
        /// </summary>
        static MacDeviceWatcher()
        {
            Usb.Init(out s_libUsbContextHandle);
            LibMtp.Mtp.LIBMTP_Init();
        }

        public event Action<Device> DeviceConnected;
        public event Action<Device> DeviceDisconnected;

        [DllImport("DiskArbitration.framework/DiskArbitration", EntryPoint = "DASessionSetDispatchQueue")]
        private static extern void DASessionSetDispatchQueue(CFObject session, IntPtr queue);

        [DllImport("libc", EntryPoint = "dispatch_get_global_queue")]
        private static extern IntPtr dispatch_get_global_queue(long identifier, ulong flags);

        /// <summary>
        /// USB devices that produced DeviceConnected, keyed by the handle built from libusb's
        /// device pointer; DeviceLeft looks them up by a handle built from the same pointer. Only
        /// the libusb callback touches it.
        /// </summary>
        private readonly Dictionary<RawDeviceHandle, Device> _connectedDevices = new();
        /// <summary>
        /// Reported volumes keyed by mount path without regard to letter case, so a path from the
        /// FileSystemWatcher and one from DiskArbitration find the same entry. It is guarded by a
        /// lock because the watcher, DiskArbitration's dispatch queue and StartAsync all reach it.
        /// </summary>
        private readonly Dictionary<string, Device> _connectedVolumes = new(StringComparer.OrdinalIgnoreCase);
        private readonly HotplugCallbackFn _callbackFunc;
        private readonly DiskArbitration.DiskDescriptionChangedCallback _changedCallback;
        private readonly DiskArbitration.DiskDisappearedCallback _disappearedCallback;
        private readonly FileSystemWatcher _fileSystemWatcher;
        private readonly DASession _session;

        /// <summary>
        /// Written by HotplugRegisterCallback; it stays 0 while the enumeration pass inside that
        /// call reports devices already plugged in.
        /// </summary>
        private int _hotplugCallbackHandle;

        private bool _handleEvents;
        private Thread _eventThread;

        public MacDeviceWatcher()
        {
            // Kept in fields so the GC does not collect the delegates while libusb and
            // DiskArbitration still hold them as callbacks.
            _callbackFunc = HotplugCallbackFunction;
            _changedCallback = Changed;
            _disappearedCallback = Disappeared;
            _fileSystemWatcher = new FileSystemWatcher("/Volumes");
            _fileSystemWatcher.Created += OnFileSystemWatcherEvent;
            _fileSystemWatcher.Deleted += OnFileSystemWatcherEvent;
            // The session is shared by StartAsync, the FileSystemWatcher handler and HandleEvents
            // to create disks and register callbacks.
            _session = DiskArbitration.DASessionCreate(default);
        }

        public async Task StartAsync()
        {
            // Yields so the drive scan and thread start run after StartAsync has handed its task
            // back to the caller.
            await Task.Yield();

            // Only removable and fixed drives are passed on; Changed then drops any whose media
            // isn't marked removable.
            var drivesQuery = from drive in DriveInfo.GetDrives()
                              where drive.DriveType == DriveType.Removable || drive.DriveType == DriveType.Fixed
                              select drive;

            foreach(var drive in drivesQuery)
            {
                using var path = new OwnedCFString(drive.RootDirectory.FullName);
                using var url = CFUrl.CFURLCreateWithFileSystemPath(IntPtr.Zero, path, default, true);
                using var disk = DiskArbitration.DADiskCreateFromVolumePath(IntPtr.Zero, _session, url);

                // Feeds each mounted drive through the same path DiskArbitration uses, so volumes
                // present before start are reported too.
                Changed(disk.DangerousGetHandle(), IntPtr.Zero, IntPtr.Zero);
            }

            // The flag is set before the thread starts so its loop does not exit at once.
            _handleEvents = true;
            _eventThread = new Thread(HandleEvents);
            _eventThread.Start();
        }

        public void Stop()
        {
            // The loop sees the cleared flag only after its current HandleEventsCompleted call
            // returns, so Join waits for that call to finish.
            _handleEvents = false;
            _eventThread?.Join();
        }

        private void HandleEvents()
        {
            // Watch keys for the changed callback: only changes to the volume path key trigger
            // Changed.
            var items = CoreFoundation.CFArrayCreateMutable(IntPtr.Zero, 0, IntPtr.Zero);
            CoreFoundation.CFArrayAppendValue(items, MacConstants.VolumePathKey);

            DiskArbitration.DARegisterDiskDescriptionChangedCallback(_session, IntPtr.Zero, items, _changedCallback, IntPtr.Zero);
            DiskArbitration.DARegisterDiskDisappearedCallback(_session, IntPtr.Zero, _disappearedCallback, IntPtr.Zero);

            // Attaching the session to a global dispatch queue makes DiskArbitration callbacks run
            // on GCD threads, separate from the libusb loop below.
            var queue = dispatch_get_global_queue(0, 0);
            DASessionSetDispatchQueue(_session, queue);

            // Listens for arrival and removal of any vendor, product and class (-1 each); the
            // Enumerate flag makes libusb also report devices already attached, during this call.
            Usb.HotplugRegisterCallback(s_libUsbContextHandle, HotplugEvent.DeviceArrived | HotplugEvent.DeviceLeft
                    , HotplugFlag.Enumerate, -1, -1, -1, _callbackFunc, default, out _hotplugCallbackHandle)
                .ThrowOnError();

            // Each pass blocks in libusb until events are handled, and hotplug callbacks are
            // dispatched on this thread.
            while (_handleEvents)
            {
                var flags = !_handleEvents ? 1 : 0;
                Usb.HandleEventsCompleted(s_libUsbContextHandle, ref flags)
                    .ThrowOnError();
            }
        }

        private int HotplugCallbackFunction(IntPtr _, IntPtr devicePtr, HotplugEvent @event, IntPtr __)
        {
            // Timestamp given to the new device; devices found by the enumeration pass get
            // DateTime.MinValue instead, because the handle field is still 0 until registration
            // returns.
            var now = DateTime.UtcNow;

            if (_hotplugCallbackHandle == 0)
            {
                now = DateTime.MinValue;
            }

            Device device = null;
            var deviceHandle = new RawDeviceHandle(devicePtr);
            try
            {
                switch (@event)
                {
                    case HotplugEvent.DeviceArrived:
                        Usb.GetDeviceDescriptor(deviceHandle, out var descr);

                        switch (descr.IdVendor)
                        {
                            // For this vendor, every product except the excluded one is checked
                            // for MTP support by bus number and address; a result of 1 means
                            // libmtp recognises it.
                            case Constants.DorlerenVendorId when descr.IdProduct != Constants.DorlerenDeviceProductId:
                                {
                                    var id = Usb.GetBusNumber(deviceHandle);
                                    var address = Usb.GetDeviceAddress(deviceHandle);
                                    if (LibMtp.Mtp.LIBMTP_Check_Specific_Device(id, address) == 1)
                                    {
                                        using var handle = Usb.Open(deviceHandle);
                                        // The device is opened only to read its serial string; a
                                        // device with no readable serial is not reported.
                                        var serialNumber = Usb.GetStringDescriptor(handle, descr.SerialNumber);

                                        if (serialNumber != null)
                                        {
                                            device = new MacDevice<RawDeviceHandle>(descr.IdVendor, descr.IdProduct, serialNumber
                                                , DeviceType.MTP, now, deviceHandle);
                                        }
                                    }

                                    break;
                                }
                            case Constants.AntStickVid:
                                // ANT sticks are accepted only for product IDs listed in
                                // AntStickPids.
                                if (Constants.AntStickPids.Contains(descr.IdProduct))
                                {
                                    using var handle = Usb.Open(deviceHandle);
                                    var serialNumber = Usb.GetStringDescriptor(handle, descr.SerialNumber);

                                    if (serialNumber != null)
                                    {
                                        device = new MacDevice<RawDeviceHandle>(descr.IdVendor, descr.IdProduct, serialNumber
                                            , DeviceType.AntStick, now, deviceHandle);
                                    }
                                }

                                break;
                        }

                        break;
                    case HotplugEvent.DeviceLeft:
                        // Only devices previously reported are removed and announced; unknown
                        // handles are ignored.
                        if (_connectedDevices.TryGetValue(deviceHandle, out var leftDevice))
                        {
                            _connectedDevices.Remove(deviceHandle);
                            DeviceDisconnected?.Invoke(leftDevice);
                        }

                        break;
                }
            }
            catch
            {
                // ignored
            }
            finally
            {
                // Runs even if a step above threw, so a device assigned before a later failure is
                // still recorded. Otherwise the handle is released, which includes every
                // DeviceLeft event because device stays null there.
                if (device != null)
                {
                    _connectedDevices[deviceHandle] = device;
                    DeviceConnected?.Invoke(device);
                }
                else
                {
                    deviceHandle.Dispose();
                }
            }

            // Returning 0 keeps the callback registered with libusb; a non-zero value would
            // deregister it.
            return 0;
        }

        /// <summary>
        /// Handles directories created in or deleted from /Volumes.
        /// </summary>
        private async void OnFileSystemWatcherEvent(object sender, FileSystemEventArgs e)
        {
            switch (e.ChangeType)
            {
                case WatcherChangeTypes.Created:
                {
                    // The DiskArbitration query runs one second after the directory appears.
                    await Task.Delay(1000);
                    using var path = new OwnedCFString(e.FullPath);
                    using var url = CFUrl.CFURLCreateWithFileSystemPath(IntPtr.Zero, path, default, true);
                    using var disk = DiskArbitration.DADiskCreateFromVolumePath(IntPtr.Zero, _session, url);

                    Changed(disk.DangerousGetHandle(), IntPtr.Zero, IntPtr.Zero);
                }
                    break;
                case WatcherChangeTypes.Deleted:
                    // Looked up by the full path under /Volumes; nothing happens unless that
                    // string equals a stored mount path.
                    OnVolumeDisconnected(e.FullPath);
                    break;
            }
        }

        /// <summary>
        /// Turns a DiskArbitration disk into a volume report, returning early at each missing
        /// piece: no description, media not removable, no volume path, no backing USB device, or a
        /// device path without a SCSI logical unit.
        /// </summary>
        private void Changed(IntPtr dsk, IntPtr _, IntPtr __)
        {
            using var disk = new DADisk(dsk);
            using var dict = DiskArbitration.DADiskCopyDescription(disk);

            if (dict.IsInvalid)
                return;

            if (!dict.GetBoolValue(MacConstants.RemovableMediaKey).GetValueOrDefault())
                return;

            using var url = dict.GetCFUrlValue(MacConstants.VolumePathKey);
            if (url.IsInvalid)
                return;

            using var device = IOObject.GetUsbDevice(disk);
            if (device == null)
                return;

            var vendorId = device.GetCFPropertyUShort(MacConstants.IdVendorKey);
            var productId = device.GetCFPropertyUShort(MacConstants.IdProductKey);
            var serialNumber = device.GetCFPropertyString(MacConstants.SerialNumberKey);

            using var volume = CoreFoundation.CFURLCopyFileSystemPath(url, 0);

            var deviceModel = dict.GetStringValue(MacConstants.DeviceModelKey);
            var devicePath = dict.GetStringValue(MacConstants.DevicePathKey);
            // The single digit after IOSCSILogicalUnitNub@ is the logical unit index. For example,
            // a path containing IOSCSILogicalUnitNub@1 gives index 1, which OnVolumeConnected maps
            // to an SD card for the matching vendor.
            var regex = new Regex(@"IOSCSILogicalUnitNub@(\d)");
            var match = regex.Match(devicePath);

            if (match == null || !match.Success)
                return;

            var index = Convert.ToByte(match.Groups[1].Value);

            // Missing vendor or product IDs become 0 and a missing serial becomes an empty string;
            // a blank volume path is not reported.
            if (!string.IsNullOrWhiteSpace(volume.Value))
            {
                OnVolumeConnected(vendorId.GetValueOrDefault(), productId.GetValueOrDefault(), serialNumber ?? string.Empty
                    , volume.Value, index, deviceModel);
            }
        }

        /// <summary>
        /// Reverses Changed using the disk's volume path; any exception is swallowed so nothing
        /// propagates out of the callback.
        /// </summary>
        private void Disappeared(IntPtr dsk, IntPtr _)
        {
            try
            {
                using var disk = new DADisk(dsk);
                using var dict = DiskArbitration.DADiskCopyDescription(disk);

                if (dict.IsInvalid)
                    return;

                using var url = dict.GetCFUrlValue(MacConstants.VolumePathKey);

                if (url.IsInvalid)
                    return;

                using var volume = CoreFoundation.CFURLCopyFileSystemPath(url, 0);

                if (volume.IsInvalid)
                    return;

                if (!string.IsNullOrWhiteSpace(volume.Value))
                    OnVolumeDisconnected(volume.Value);
            }
            catch
            {
            }
        }

        private void OnVolumeConnected(ushort vendorId, ushort productId, string serialNumber, string volume, byte index
            , string volumeName)
        {
            // Patterns are tried in order. Logical unit 0 of the vendor is UMS, and any other unit
            // of that vendor is an SD card. Unit 0 of any other vendor is a flash drive only if
            // the XML file exists at its root; everything else yields null and is ignored.
            var deviceType = (index, vendorId) switch
            {
                (0, Constants.DorlerenVendorId) => DeviceType.UMS,
                (_, Constants.DorlerenVendorId) => DeviceType.SdCard,
                (0, _) when File.Exists(Path.Combine(volume, Constants.DorlerenDeviceXmlPath)) => DeviceType.FlashDrive,
                _ => default(DeviceType?)
            };

            if (deviceType != null)
            {
                var device = new UmsDevice(volume, volumeName, vendorId, productId, serialNumber, deviceType.Value
                    , DateTime.UtcNow);

                lock (_connectedVolumes)
                {
                    // The indexer replaces any earlier entry for the same path, and
                    // DeviceConnected is raised on every call, including repeats for a volume
                    // reported by both the watcher and DiskArbitration.
                    _connectedVolumes[volume] = device;
                }
                // Handlers run on the thread pool rather than on the DiskArbitration or watcher
                // thread that called in.
                Task.Run(() => DeviceConnected?.Invoke(device));
            }
        }

        private void OnVolumeDisconnected(string volume)
        {
            lock (_connectedVolumes)
            {
                // Lookup and removal happen under one lock, so when the watcher and
                // DiskArbitration both report the same removal, DeviceDisconnected is raised once.
                if (_connectedVolumes.TryGetValue(volume, out var device))
                {
                    _connectedVolumes.Remove(volume);
                    // Queued to the thread pool, so handlers do not run inside this lock.
                    Task.Run(() => DeviceDisconnected?.Invoke(device));
                }
            }
        }
    }
}
