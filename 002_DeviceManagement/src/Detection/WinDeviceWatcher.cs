/*
 * Tracks which devices of interest are attached on Windows and raises DeviceConnected or
 * DeviceDisconnected as they come and go. StartAsync hooks the window's message stream, registers
 * for device-interface notifications and shell media notifications, then enumerates devices that
 * are already present. HandleMessage sends each arrival or removal to the handlers, which classify
 * the device path by interface class and regex and keep three maps. Disk entries must be recorded
 * before their volumes arrive, because a volume is classified only by matching its storage device
 * number to a known disk and reading that disk's parent USB instance id.
 */
using DeviceManagement.Ums;
using DeviceManagement.Win;
using DeviceManagement.Win.User32;
using DeviceManagement.Win.WMI;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Utilities;
using Windows.Win32;
using Windows.Win32.Devices.DeviceAndDriverInstallation;
using Windows.Win32.Security;
using Windows.Win32.Storage.FileSystem;
using Windows.Win32.System.Ioctl;
using Windows.Win32.UI.Shell;
using Windows.Win32.UI.Shell.Common;
using Windows.Win32.UI.WindowsAndMessaging;
using Windows.Win32.Foundation;
using ILogger = Microsoft.Extensions.Logging.ILogger;
using SetupApi = DeviceManagement.Win.SetupApi.PInvoke;

namespace DeviceManagement.Detection
{
    /// <summary>
    /// Provides device detection for Windows.  Listens for WM_DEVICECHANGE messages
    /// and inspects arriving devices to determine which ones are Dorleren devices.
    /// </summary>
    /// <remarks>
    /// For each supported device type we need to determine the class GUIDS to listen
    /// for, then in HandleMessage further detail is obtained to filter out non-Dorleren
    /// devices and identify their kind.
    ///
    /// 1. Application is started.
    /// 2. Window is created.
    /// 3. Device Notification is registered for specific device classes.
    /// 4. Devices that are already attached are enumerated.
    /// </remarks>
    /// <example>
    /// var window = new ApplicationWindow();
    /// using var watcher = new WinDeviceWatcher(window);
    /// watcher.DeviceConnected += Watcher_DeviceConnected;
    /// watcher.DeviceDisconnected += Watcher_DeviceDisconnected;
    /// await watcher.StartAsync();
    /// </example>
    internal sealed partial class WinDeviceWatcher : IDeviceWatcher
    {
        /// <summary>
        /// Compared against wParam after it is widened with ToInt64 in HandleMessage, which is why
        /// these are long rather than int.
        /// </summary>
        private const long DBT_DEVICEARRIVAL = 0x8000;
        private const long DBT_DEVICEREMOVECOMPLETE = 0x8004;

        private static readonly ILogger _logger = Log.CreateLogger<WinDeviceWatcher>();
        /// <summary>
        /// Pulls the PROD_ text and the final digit from a disk instance id, for example
        /// "USBSTOR\DISK&amp;VEN_X&amp;PROD_MY_DRIVE&amp;REV_1\0123&amp;1" gives group 1 "MY_DRIVE"
        /// and group 2 "1".
        /// </summary>
        private static readonly Regex DiskRegex = new Regex(@"\\DISK.*PROD_([^&]*)[^\\]*\\[^&]*&(\d)$", RegexOptions.Compiled | RegexOptions.IgnoreCase);
        /// <summary>
        /// Matches both interface paths such as "\\?\USB#VID_1234&amp;PID_ABCD#SER#{...}" and
        /// instance ids such as "USB\VID_1234&amp;PID_ABCD\SER", giving "1234", "ABCD" and "SER";
        /// four hex digits always fit a ushort.
        /// </summary>
        private static readonly Regex UsbRegex = new Regex(@"USB.VID_([0-9A-F]{4})&PID_([0-9A-F]{4})(?:&.*?)?.([^#]*)", RegexOptions.Compiled | RegexOptions.IgnoreCase);
        /// <summary>
        /// Raised inline by the arrival and removal handlers, so subscribers run inside message
        /// handling, where the surrounding catch logs anything they throw.
        /// </summary>
        public event Action<Device>? DeviceConnected;
        public event Action<Device>? DeviceDisconnected;

        // Map of device path (or volume Guid) to Device
        private readonly Dictionary<string, Device> _connectedDevices = new Dictionary<string, Device>(StringComparer.OrdinalIgnoreCase);

        // Map of Disk Guids to DiskInfo
        private readonly Dictionary<string, DiskInfo> _connectedDisks = new Dictionary<string, DiskInfo>(StringComparer.OrdinalIgnoreCase);

        // Map of Volume Guids to VolumeInfo
        private readonly Dictionary<string, VolumeInfo> _connectedVolumes = new Dictionary<string, VolumeInfo>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Zero means no shell registration is active; Stop resets it to zero so a second Stop does
        /// not deregister again.
        /// </summary>
        private uint _shellNotifRegId;
        /// <summary>
        /// Null until StartAsync registers; disposing it ends the device-interface notifications.
        /// </summary>
        private DeviceNotificationHandle? _deviceNotificationHandle;
        private readonly IWindowEventProvider _windowEventProvider;

        /// <summary>
        /// Only stores the provider; the window handle is not requested until StartAsync.
        /// </summary>
        public WinDeviceWatcher(IWindowEventProvider windowEventProvider)
        {
            _windowEventProvider = windowEventProvider;
        }

        /// <summary>
        /// Disposal is just Stop.
        /// </summary>
        public void Dispose()
        {
            Stop();
        }

        /// <summary>
        /// Registration failures are logged rather than thrown, so enumeration of attached devices
        /// still runs; only a zero window handle aborts the start.
        /// </summary>
        public async Task StartAsync()
        {
            using var _ = _logger.BeginScope();

            _logger.LogInformation("Starting WinDeviceWatcher");

            var hwnd = await _windowEventProvider.GetHandleAsync();
            if (hwnd == IntPtr.Zero)
                throw new Exception("Invalid IWindowEventProvider Handle");

            // Get current list of connected devices
            try
            {
                SHChangeNotifyEntry notifyentry = new SHChangeNotifyEntry { fRecursive = true };
                // With SHCNRF_NewDelivery the message carries a lock handle in wParam and a
                // process id in lParam, which HandleMessage unpacks with
                // SHChangeNotification_Lock.
                var flags = SHCNRF_SOURCE.SHCNRF_ShellLevel | SHCNRF_SOURCE.SHCNRF_NewDelivery;
                var events = SHCNE_ID.SHCNE_MEDIAINSERTED | SHCNE_ID.SHCNE_MEDIAREMOVED | SHCNE_ID.SHCNE_DRIVEREMOVED |
                             SHCNE_ID.SHCNE_DRIVEADD;
                // Notifications arrive as WM_MEDIA_CHANGE on the provider's window; of the four
                // registered events only media insertion and removal are acted on.
                _shellNotifRegId = PInvoke.SHChangeNotifyRegister((HWND)hwnd, flags, (int)events, (uint)WindowsMessage.WM_MEDIA_CHANGE, 1,
                    notifyentry);

                // DEVICE_NOTIFY_ALL_INTERFACE_CLASSES makes the class GUID here irrelevant, so
                // every interface class is reported and filtering happens in HandleDeviceArrival.
                var filter = new DEV_BROADCAST_DEVICEINTERFACE
                {
                    dbcc_size = Marshal.SizeOf<DEV_BROADCAST_DEVICEINTERFACE>(),
                    dbcc_devicetype = DEV_BROADCAST_HDR_DEVICE_TYPE.DBT_DEVTYP_DEVICEINTERFACE,
                    dbcc_classguid = Guid.Empty
                };

                // The hook is attached before registering so notifications sent as soon as
                // registration succeeds already reach HandleMessage.
                _windowEventProvider.Hook += HandleMessage;
                _deviceNotificationHandle = PInvoke.RegisterDeviceNotification(hwnd,
                                                                               ref filter,
                                                                               REGISTER_NOTIFICATION_FLAGS.DEVICE_NOTIFY_ALL_INTERFACE_CLASSES);

                // An invalid handle is turned into a Win32Exception that the catch below only
                // logs.
                if (_deviceNotificationHandle.IsInvalid)
                    throw new Win32Exception(Marshal.GetLastWin32Error());
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"RegisterDeviceNotification Failed");
            }

            // Disks come before volumes so the volume handling can find each volume's parent disk
            // in _connectedDisks.
            Guid[] deviceList = {
                      PInvoke.GUID_DEVINTERFACE_DISK,
                      PInvoke.GUID_DEVINTERFACE_VOLUME,
                      PInvoke.GUID_DEVINTERFACE_USB_DEVICE,
                      PInvoke.GUID_DEVINTERFACE_WPD,
                      PInvoke.GUID_DEVINTERFACE_GRMNUSB
                  };

            // Each class gets its own try so one failing enumeration does not skip the rest.
            foreach (var deviceGuid in deviceList)
            {
                try
                {
                    EnumerateDevices(deviceGuid);
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, $"Failed to EnumerateDevices for ({deviceGuid})");
                }
            }
        }

        /// <summary>
        /// Each step tolerates running without a prior successful StartAsync, and shell
        /// deregistration errors are swallowed.
        /// </summary>
        public void Stop()
        {
            _windowEventProvider.Hook -= HandleMessage;
            _deviceNotificationHandle?.Dispose();

            try
            {
                if (_shellNotifRegId != 0)
                {
                    PInvoke.SHChangeNotifyDeregister(_shellNotifRegId);
                    _shellNotifRegId = 0;
                }
            }
            catch { }
        }

        /// <summary>
        /// Receives every hooked window message; unrelated messages fall through the switch, and
        /// all exceptions are logged rather than propagated to the window procedure.
        /// </summary>
        private unsafe void HandleMessage(uint msg, IntPtr wParam, IntPtr lParam)
        {
            try
            {
                var windowsMessage = (WindowsMessage)msg;
                switch (windowsMessage)
                {
                    case WindowsMessage.WM_DEVICECHANGE:
                        // For WM_DEVICECHANGE, wParam holds the event code; other codes are
                        // ignored.
                        var changeType = wParam.ToInt64();
                        switch (changeType)
                        {
                            case DBT_DEVICEARRIVAL:
                                // The small header is read first so the larger interface structure
                                // is read only when the broadcast really is a device interface.
                                var hdr = Marshal.PtrToStructure<DEV_BROADCAST_HDR>(lParam);
                                if (hdr.dbch_devicetype == DEV_BROADCAST_HDR_DEVICE_TYPE.DBT_DEVTYP_DEVICEINTERFACE)
                                {
                                    var dBroadcastDeviceinterface = Marshal.PtrToStructure<DEV_BROADCAST_DEVICEINTERFACE>(lParam);
                                    HandleDeviceArrival(dBroadcastDeviceinterface.dbcc_name, dBroadcastDeviceinterface.dbcc_classguid, DateTime.UtcNow);
                                }
                                break;

                            case DBT_DEVICEREMOVECOMPLETE:
                                var hdrDeviceRemove = Marshal.PtrToStructure<DEV_BROADCAST_HDR>(lParam);
                                if (hdrDeviceRemove.dbch_devicetype == DEV_BROADCAST_HDR_DEVICE_TYPE.DBT_DEVTYP_DEVICEINTERFACE)
                                {
                                    var broadcastDeviceinterface = Marshal.PtrToStructure<DEV_BROADCAST_DEVICEINTERFACE>(lParam);
                                    HandleDeviceRemoval(broadcastDeviceinterface.dbcc_name, broadcastDeviceinterface.dbcc_classguid);
                                }
                                break;
                        }

                        break;

                    case WindowsMessage.WM_MEDIA_CHANGE:
                        // https://microsoft.public.win32.programmer.ui.narkive.com/GSteP57D/how-to-catch-wm-devicechange-message-in-usb-flash-port-removing
                        // before, we can see  that the  drives are droped, here we can catch  them
                        ITEMIDLIST** spidl;
                        int eventInt;
                        // The lock exposes the PIDL array and event id; the using block releases
                        // the lock via the safe handle even if a case throws.
                        using (new SHChangeNotification_UnlockSafeHandle((IntPtr)PInvoke.SHChangeNotification_Lock(new HANDLE(wParam), (uint)(int)lParam, &spidl, &eventInt), true))
                        {
                            var evt = (SHCNE_ID)eventInt;
                            switch (evt)
                            {
                                case SHCNE_ID.SHCNE_MEDIAINSERTED:
                                    // Get Drive Letter
                                    char* pathBuf = stackalloc char[(int)PInvoke.MAX_PATH];
                                    // The first PIDL is the drive whose media changed; its file
                                    // system path is then mapped to a volume GUID path.
                                    var path = spidl[0];
                                    // The && order means the uninitialised stack buffer is turned
                                    // into a string only after SHGetPathFromIDList has filled it.
                                    if (PInvoke.SHGetPathFromIDList(path, (PWSTR)pathBuf) && PInvoke.GetVolumeNameForVolumeMountPoint(new string(pathBuf), out var volumeGuid))
                                    {
                                        HandleVolumeArrival(volumeGuid, DateTime.UtcNow);
                                    }
                                    break;

                                case SHCNE_ID.SHCNE_MEDIAREMOVED:
                                    // Get Drive Letter
                                    char* pathBuf2 = stackalloc char[(int)PInvoke.MAX_PATH];
                                    var listItem = spidl[0];
                                    if (PInvoke.SHGetPathFromIDList(listItem, (PWSTR)pathBuf2) && PInvoke.GetVolumeNameForVolumeMountPoint(new string(pathBuf2), out var volumeGuid2))
                                    {
                                        // A null class GUID skips the disk and volume map updates
                                        // in HandleDeviceRemoval, so the volume GUID itself is
                                        // used as the device key.
                                        HandleDeviceRemoval(volumeGuid2, null);
                                    }
                                    break;
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"HandleMessage ({msg})");
            }
        }

        /// <summary>
        /// Handle a new device arriving.
        /// </summary>
        /// <param name="devicePath">Device path</param>
        /// <param name="classGuid">Device type, which is a class identifier under Windows.</param>
        /// <param name="mountTime">UTC Time drive was mounted</param>
        private unsafe void HandleDeviceArrival(string devicePath, Guid classGuid, DateTime mountTime, uint? devInst = null)
        {
            using var _ = _logger.BeginScope();

            _logger.LogInformation($"HandleDeviceArrival {devicePath}");
            try
            {
                // Disks are only recorded, never reported; they exist so later volumes can be
                // matched to them.
                if (classGuid == PInvoke.GUID_DEVINTERFACE_DISK)
                {
                    // A caller that already knows the device instance passes devInst and skips
                    // this SetupAPI lookup.
                    if (devInst is null)
                    {
                        // We probably need a copy of the device info, so get it if we don't have it yet
                        using var deviceInfo = PInvoke.SetupDiGetClassDevs(classGuid, (string?)null, HWND.Null,
                                                                           SETUP_DI_GET_CLASS_DEVS_FLAGS.DIGCF_PRESENT |
                                                                           SETUP_DI_GET_CLASS_DEVS_FLAGS.DIGCF_DEVICEINTERFACE);
                        var deviceInterfaceData = default(SetupApi.SP_DEVICE_INTERFACE_DATA);
                        deviceInterfaceData.cbSize = (uint)Marshal.SizeOf<SetupApi.SP_DEVICE_INTERFACE_DATA>();
                        // Adds the given interface path to the set; failure throws and ends in the
                        // catch at the bottom of this method.
                        if (!SetupApi.SetupDiOpenDeviceInterface(deviceInfo, devicePath, 0, &deviceInterfaceData))
                        {
                            var e = Marshal.GetLastWin32Error();
                            throw new Win32Exception(e, $"SetupDiOpenDeviceInterface 0x{e:X}");
                        }

                        var devInfoData = default(SetupApi.SP_DEVINFO_DATA);
                        devInfoData.cbSize = (uint)Marshal.SizeOf<SetupApi.SP_DEVINFO_DATA>();
                        // Called with no detail buffer only to fill devInfoData; its return value
                        // is not checked.
                        SetupApi.SetupDiGetDeviceInterfaceDetail(deviceInfo, deviceInterfaceData, null, 0, null, &devInfoData);
                        devInst = devInfoData.DevInst;
                    }

                    var diskId = GetDeviceInstanceId(devInst.Value);
                    if (diskId is null)
                    {
                        _logger.LogDebug($"GetDeviceInstanceId failed for Disk: {devInst.Value}");
                        return;
                    }

                    _logger.LogDebug($"Disk: {diskId}");

                    // The parent instance id is what HandleVolumeArrival later tests with UsbRegex
                    // to read the vendor id.
                    var cr = PInvoke.CM_Get_Parent(out var parent, devInst.Value, 0);
                    if (cr != CONFIGRET.CR_SUCCESS)
                    {
                        _logger.LogDebug($"CM_Get_Parent: {cr}");
                        return;
                    }

                    var parentId = GetDeviceInstanceId(parent);
                    if (parentId is null)
                    {
                        _logger.LogDebug($"GetDeviceInstanceId failed for Disk Parent: {parent}");
                        return;
                    }
                    _logger.LogDebug($"Parent: {parentId}");
                    // A disk whose storage device number cannot be read is not recorded, so its
                    // volumes will not find a parent.
                    var storageDeviceNumber = GetDeviceNumber(devicePath);
                    if (storageDeviceNumber.HasValue)
                        _connectedDisks[devicePath] = new DiskInfo(devicePath, diskId, parentId, storageDeviceNumber.Value);
                }
                else if (classGuid == PInvoke.GUID_DEVINTERFACE_VOLUME)
                {
                    // Both calls are given the path with a trailing backslash; only drive type 2
                    // is accepted.
                    if (PInvoke.GetDriveType(devicePath + '\\') == 2 && PInvoke.GetVolumeNameForVolumeMountPoint(devicePath + '\\', out var volumeGuid))
                    {
                        _logger.LogDebug($"Volume Guid: {volumeGuid}");
                        // Keyed by interface path so a later removal, which reports that path, can
                        // be translated to the volume GUID key used in _connectedDevices.
                        _connectedVolumes[devicePath] = new VolumeInfo(devicePath, volumeGuid);
                        HandleVolumeArrival(volumeGuid, mountTime);
                    }
                }
                else if (classGuid == PInvoke.GUID_DEVINTERFACE_GRMNUSB)
                {
                    // This doesn't include VID/PID
                    var device = new WinDevice(devicePath, DeviceType.RenbeDex, mountTime, devicePath);
                    // Devices of this class are reported without any VID/PID check; a repeat
                    // arrival for a known path raises no event.
                    if (!_connectedDevices.ContainsKey(devicePath))
                    {
                        _connectedDevices[devicePath] = device;
                        DeviceConnected?.Invoke(device);
                    }
                }
                else
                {
                    var match = UsbRegex.Match(devicePath);
                    if (match != null && match.Success)
                    {
                        var vid = Convert.ToUInt16(match.Groups[1].Value, 16);
                        var pid = Convert.ToUInt16(match.Groups[2].Value, 16);
                        // Only two combinations are recognised, for example the AntStick vendor id
                        // on the USB device class with a PID in AntStickPids; anything else yields
                        // null and is ignored.
                        DeviceType? type = (vid, classGuid) switch
                        {
                            _ when vid == Constants.DorlerenVendorId && classGuid == PInvoke.GUID_DEVINTERFACE_WPD => DeviceType.MTP,
                            _ when vid == Constants.AntStickVid && classGuid == PInvoke.GUID_DEVINTERFACE_USB_DEVICE && Constants.AntStickPids.Contains(pid) => DeviceType.AntStick,
                            _ => null
                        };

                        if (type.HasValue)
                        {
                            _logger.LogDebug($"Device is {type}");
                            if (!_connectedDevices.ContainsKey(devicePath))
                            {
                                var device = new WinDevice(devicePath, type.Value, mountTime, devicePath);
                                _connectedDevices[devicePath] = device;
                                DeviceConnected?.Invoke(device);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from any branch, including the SetupAPI throw, are logged and the arrival
                // is dropped.
                _logger.LogError(ex, $"Failure in HandleDeviceArrival for {devicePath}");
            }
        }

        /// <summary>
        /// Reaches here from both the volume interface arrival and the shell media insertion, so
        /// one volume can be reported more than once.
        /// </summary>
        private void HandleVolumeArrival(string volumeGuid, DateTime mountTime)
        {
            // The volume GUID path is used as a directory, so a volume without accessible media
            // stops here.
            if (!Directory.Exists(volumeGuid))
            {
                _logger.LogDebug($"Root device directory does not exist.");
                return;
            }

            // Disks have been enumerated, find the one that individual volume is on
            var diskInfo = GetDiskForVolume(volumeGuid);
            if (diskInfo == null)
            {
                _logger.LogDebug($"Unable to locate parent disk.");
                return;
            }

            _logger.LogDebug($"Disk: {diskInfo.DiskId}");
            _logger.LogDebug($"Parent: {diskInfo.ParentId}");

            // A volume whose parent is not a USB id with the matching vendor stays a FlashDrive
            // with an empty serial.
            var serial = string.Empty;
            var type = DeviceType.FlashDrive;
            var match = UsbRegex.Match(diskInfo.ParentId);
            if (match != null && match.Success)
            {
                var vid = Convert.ToUInt16(match.Groups[1].Value, 16);
                if (vid == Constants.DorlerenVendorId)
                {
                    type = DeviceType.UMS;
                    var diskMatch = DiskRegex.Match(diskInfo.DiskId);
                    if (diskMatch != null && diskMatch.Success)
                    {
                        // Underscores in the product text become spaces, so "MY_DRIVE" gives the
                        // serial "MY DRIVE".
                        serial = diskMatch.Groups[1].Value.Replace('_', ' ');
                        // The final digit of the disk id decides the type: "…&0" stays UMS, "…&1"
                        // or higher becomes SdCard.
                        if (Convert.ToByte(diskMatch.Groups[2].Value) > 0)
                            type = DeviceType.SdCard;
                    }
                }
            }
            _logger.LogDebug($"Device is {type}");
            var device = new UmsDevice(volumeGuid, serial, diskInfo.ParentId, type, mountTime);
            // Unlike the other branches this overwrites any existing entry and raises the event
            // each time.
            _connectedDevices[volumeGuid] = device;
            DeviceConnected?.Invoke(device);
        }

        /// <summary>
        /// Disk interface removal drops only the disk record, volume interface removal is
        /// translated to its volume GUID, and any other path is looked up as given.
        /// </summary>
        private void HandleDeviceRemoval(string devicePath, Guid? classGuid)
        {
            using var _ = _logger.BeginScope();

            _logger.LogInformation("HandleDeviceRemoval " + devicePath);

            // When classGuid is null both comparisons are false and neither map is touched.
            if (classGuid == PInvoke.GUID_DEVINTERFACE_DISK)
            {
                _connectedDisks.Remove(devicePath);
            }
            else if (classGuid == PInvoke.GUID_DEVINTERFACE_VOLUME)
            {
                if (_connectedVolumes.TryGetValue(devicePath, out var info))
                {
                    _connectedVolumes.Remove(devicePath);
                    devicePath = info.VolumeGuid;
                }
            }

            // Removal of a path never reported as connected raises no event.
            if (_connectedDevices.TryGetValue(devicePath, out var device))
            {
                _connectedDevices.Remove(devicePath);
                DeviceDisconnected?.Invoke(device);
            }
        }

        /// <summary>
        /// Returns null on any failure, including a failed DeviceIoControl or an exception while
        /// opening.
        /// </summary>
        private unsafe STORAGE_DEVICE_NUMBER? GetDeviceNumber(string devicePath)
        {
            try
            {
                // The trailing backslash is trimmed so a volume GUID path opens the volume device
                // rather than its root directory; zero access rights are enough to query.
                using var hDevice = PInvoke.CreateFile(
                   devicePath.TrimEnd('\\'),
                   0,
                   FILE_SHARE_MODE.FILE_SHARE_NONE,
                   (SECURITY_ATTRIBUTES?)null,
                   FILE_CREATION_DISPOSITION.OPEN_EXISTING,
                   FILE_FLAGS_AND_ATTRIBUTES.SECURITY_ANONYMOUS,
                   null);

                STORAGE_DEVICE_NUMBER sdn = default;
                uint dwBytesReturned;
                if (PInvoke.DeviceIoControl(hDevice, PInvoke.IOCTL_STORAGE_GET_DEVICE_NUMBER, null, 0, &sdn, (uint)Marshal.SizeOf<STORAGE_DEVICE_NUMBER>(), &dwBytesReturned, null))
                {
                    return sdn;
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed to get device number for " + devicePath);
            }
            return null;
        }

        /// <summary>
        /// Returns null both when the volume has no storage device number and when no recorded disk
        /// matches it.
        /// </summary>
        private DiskInfo? GetDiskForVolume(string volumeGuid)
        {
            if (GetDeviceNumber(volumeGuid) is { } sdn)
            {
                // Partition number is ignored because a volume shares its disk's device type and
                // number but not its partition, e.g. volume on partition 1 of disk 3 matches disk
                // 3.
                var diskInfo = _connectedDisks.Values.FirstOrDefault(i => i.StorageDeviceNumber.DeviceType == sdn.DeviceType && i.StorageDeviceNumber.DeviceNumber == sdn.DeviceNumber);
                if (diskInfo == null)
                {
                    _logger.LogDebug("Unable to locate parent disk for " + volumeGuid);
                    return null;
                }
                return diskInfo;
            }
            else
            {
                _logger.LogDebug("No STORAGE_DEVICE_NUMBER for " + volumeGuid);
            }

            return null;
        }

        /// <summary>
        /// Held in _connectedDisks and _connectedVolumes only as lookup data; neither record is
        /// passed to event subscribers.
        /// </summary>
        private record DiskInfo(string DevicePath, string DiskId, string ParentId, STORAGE_DEVICE_NUMBER StorageDeviceNumber);
        private record VolumeInfo(string DevicePath, string VolumeGuid);
    }
}
