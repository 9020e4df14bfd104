// The Win32 declarations that this project's Windows code calls, in the shape of the generated
// Windows.Win32 interop it was written against. They are called on Windows only.
#pragma warning disable 1591

using System;
using System.Runtime.InteropServices;
using System.Threading;
using DeviceManagement.Win.User32;
using Microsoft.Win32.SafeHandles;
using Windows.Win32.Devices.DeviceAndDriverInstallation;
using Windows.Win32.Foundation;
using Windows.Win32.Security;
using Windows.Win32.Storage.FileSystem;
using Windows.Win32.UI.Shell;
using Windows.Win32.UI.Shell.Common;
using Windows.Win32.UI.WindowsAndMessaging;

namespace Windows.Win32.Foundation
{
    /// <summary>
    /// Matches the 4-byte Win32 BOOL, so it can sit in marshalled structs and return values where a
    /// .NET bool's size would not match.
    /// </summary>
    internal readonly struct BOOL
    {
        private readonly int _value;

        internal BOOL(bool value) => _value = value ? 1 : 0;

        /// <summary>
        /// Any nonzero value reads as true, not just 1.
        /// </summary>
        public static implicit operator bool(BOOL value) => value._value != 0;

        public static implicit operator BOOL(bool value) => new(value);
    }

    /// <summary>
    /// A raw handle value with no ownership: nothing here closes it.
    /// </summary>
    internal readonly struct HANDLE
    {
        internal readonly nint Value;

        internal HANDLE(nint value) => Value = value;

        public static explicit operator nint(HANDLE value) => value.Value;
    }
}

namespace Windows.Win32.Devices.DeviceAndDriverInstallation
{
    /// <summary>
    /// Holds the raw device-info-set value; owning and freeing it is done through
    /// SetupDiDestroyDeviceInfoListSafeHandle.
    /// </summary>
    internal readonly struct HDEVINFO
    {
        internal readonly nint Value;

        internal HDEVINFO(nint value) => Value = value;

        public static explicit operator HDEVINFO(nint value) => new(value);
    }

    /// <summary>
    /// Only success is named; any other value is still a valid uint result and means the call
    /// failed.
    /// </summary>
    internal enum CONFIGRET : uint
    {
        CR_SUCCESS = 0
    }

    /// <summary>
    /// Combined as DIGCF_PRESENT | DIGCF_DEVICEINTERFACE = 0x12, this lists present devices that
    /// expose the given interface class.
    /// </summary>
    [Flags]
    internal enum SETUP_DI_GET_CLASS_DEVS_FLAGS : uint
    {
        DIGCF_PRESENT = 0x02,
        DIGCF_DEVICEINTERFACE = 0x10
    }

    /// <summary>
    /// base(true) makes this handle own the set. Because 0 and -1 count as invalid, a failed
    /// SetupDiGetClassDevs leaves IsInvalid true and ReleaseHandle is not run for it.
    /// </summary>
    internal sealed class SetupDiDestroyDeviceInfoListSafeHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        [DllImport("SETUPAPI.dll", ExactSpelling = true)]
        private static extern bool SetupDiDestroyDeviceInfoList(nint deviceInfoSet);

        public SetupDiDestroyDeviceInfoListSafeHandle(nint handle) : base(true) => SetHandle(handle);

        protected override bool ReleaseHandle() => SetupDiDestroyDeviceInfoList(handle);
    }
}

namespace Windows.Win32.Security
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct SECURITY_ATTRIBUTES
    {
        internal uint nLength;
        internal nint lpSecurityDescriptor;
        internal BOOL bInheritHandle;
    }
}

namespace Windows.Win32.Storage.FileSystem
{
    [Flags]
    internal enum FILE_SHARE_MODE : uint
    {
        FILE_SHARE_NONE = 0
    }

    internal enum FILE_CREATION_DISPOSITION : uint
    {
        OPEN_EXISTING = 3
    }

    [Flags]
    internal enum FILE_FLAGS_AND_ATTRIBUTES : uint
    {
        SECURITY_ANONYMOUS = 0
    }
}

namespace Windows.Win32.System.Ioctl
{
    /// <summary>
    /// The output buffer of IOCTL_STORAGE_GET_DEVICE_NUMBER. The field order must match the native
    /// layout, because it is filled by byte copy.
    /// </summary>
    internal struct STORAGE_DEVICE_NUMBER
    {
        internal uint DeviceType;
        internal uint DeviceNumber;
        internal uint PartitionNumber;
    }
}

namespace Windows.Win32.System.Com
{
    /// <summary>
    /// The COM IStream of a portable device resource.
    /// </summary>
    [ComImport, Guid("0000000C-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal unsafe interface IStream
    {
        /// <summary>
        /// COM calls these by vtable position after the implicit IUnknown methods, so their order
        /// must not change and none may be removed, even unused ones.
        /// </summary>
        void Read(void* pv, uint cb, uint* pcbRead);
        void Write(void* pv, uint cb, uint* pcbWritten);
        void Seek(long dlibMove, STREAM_SEEK dwOrigin, ulong* plibNewPosition);
        void SetSize(ulong libNewSize);
        void CopyTo(IStream pstm, ulong cb, ulong* pcbRead, ulong* pcbWritten);
        void Commit(uint grfCommitFlags);
        void Revert();
        void LockRegion(ulong libOffset, ulong cb, uint dwLockType);
        void UnlockRegion(ulong libOffset, ulong cb, uint dwLockType);
        void Stat(out global::System.Runtime.InteropServices.ComTypes.STATSTG pstatstg, uint grfStatFlag);
        void Clone(out IStream ppstm);
    }

    internal enum STREAM_SEEK : uint
    {
        STREAM_SEEK_SET = 0,
        STREAM_SEEK_CUR = 1,
        STREAM_SEEK_END = 2
    }
}

namespace Windows.Win32.UI.Shell
{
    [StructLayout(LayoutKind.Sequential)]
    internal unsafe struct SHChangeNotifyEntry
    {
        internal Common.ITEMIDLIST* pidl;
        internal BOOL fRecursive;
    }

    [Flags]
    internal enum SHCNRF_SOURCE
    {
        SHCNRF_InterruptLevel = 0x0001,
        SHCNRF_ShellLevel = 0x0002,
        SHCNRF_RecursiveInterrupt = 0x1000,
        SHCNRF_NewDelivery = 0x8000
    }

    [Flags]
    internal enum SHCNE_ID : uint
    {
        SHCNE_MEDIAINSERTED = 0x00000020,
        SHCNE_MEDIAREMOVED = 0x00000040,
        SHCNE_DRIVEREMOVED = 0x00000080,
        SHCNE_DRIVEADD = 0x00000100
    }
}

namespace Windows.Win32.UI.Shell.Common
{
    /// <summary>
    /// Only used through pointers. cb is the size of one item, and abID is just the first byte of
    /// data of variable length, so the struct's own size means nothing.
    /// </summary>
    internal struct ITEMIDLIST
    {
        internal ushort cb;
        internal byte abID;
    }
}

namespace Windows.Win32.UI.WindowsAndMessaging
{
    internal enum DEV_BROADCAST_HDR_DEVICE_TYPE : uint
    {
        DBT_DEVTYP_VOLUME = 2,
        DBT_DEVTYP_DEVICEINTERFACE = 5
    }

    [Flags]
    internal enum REGISTER_NOTIFICATION_FLAGS : uint
    {
        DEVICE_NOTIFY_WINDOW_HANDLE = 0,
        DEVICE_NOTIFY_ALL_INTERFACE_CLASSES = 4
    }

    /// <summary>
    /// The common head of every broadcast. dbch_devicetype decides which full struct the message
    /// pointer may be read as.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct DEV_BROADCAST_HDR
    {
        internal uint dbch_size;
        internal DEV_BROADCAST_HDR_DEVICE_TYPE dbch_devicetype;
        internal uint dbch_reserved;
    }

    /// <summary>
    /// Passed to RegisterDeviceNotification as a filter. The caller must set dbcc_size. With
    /// CharSet.Unicode the name is an inline UTF-16 buffer of 255 chars, so longer names are cut.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct DEV_BROADCAST_DEVICEINTERFACE
    {
        internal int dbcc_size;
        internal DEV_BROADCAST_HDR_DEVICE_TYPE dbcc_devicetype;
        internal uint dbcc_reserved;
        internal Guid dbcc_classguid;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        internal string dbcc_name;
    }
}

namespace Windows.Win32
{
    internal static unsafe partial class PInvoke
    {
        /// <summary>
        /// Size in chars of the path buffer that SHGetPathFromIDList writes into; a smaller buffer
        /// can be overrun.
        /// </summary>
        internal const uint MAX_PATH = 260;
        internal const uint IOCTL_STORAGE_GET_DEVICE_NUMBER = 0x002D1080;

        internal static readonly Guid GUID_DEVINTERFACE_DISK = new("53F56307-B6BF-11D0-94F2-00A0C91EFB8B");
        internal static readonly Guid GUID_DEVINTERFACE_VOLUME = new("53F5630D-B6BF-11D0-94F2-00A0C91EFB8B");
        internal static readonly Guid GUID_DEVINTERFACE_USB_DEVICE = new("A5DCBF10-6530-11D2-901F-00C04FB951ED");
        internal static readonly Guid GUID_DEVINTERFACE_WPD = new("6AC27878-A6FA-4155-BA85-F98F491D4F33");

        /// <summary>
        /// The device interface class of the maker's USB driver.
        /// </summary>
        internal static readonly Guid GUID_DEVINTERFACE_GRMNUSB = new("2C9C45C2-8E7D-4C08-A12D-816BBAE722C0");

        /// <summary>
        /// Gives the parent device node of dnDevInst through the out value; check for CR_SUCCESS
        /// before using it.
        /// </summary>
        [DllImport("CFGMGR32.dll", ExactSpelling = true)]
        internal static extern CONFIGRET CM_Get_Parent(out uint pdnDevInst, uint dnDevInst, uint ulFlags);

        /// <summary>
        /// BufferLen counts chars, not bytes.
        /// </summary>
        [DllImport("CFGMGR32.dll", EntryPoint = "CM_Get_Device_IDW", ExactSpelling = true)]
        internal static extern CONFIGRET CM_Get_Device_ID(uint dnDevInst, char* Buffer, uint BufferLen, uint ulFlags);

        [DllImport("SETUPAPI.dll", EntryPoint = "SetupDiGetClassDevsW", ExactSpelling = true, SetLastError = true)]
        private static extern nint SetupDiGetClassDevs(Guid* ClassGuid, char* Enumerator, HWND hwndParent, SETUP_DI_GET_CLASS_DEVS_FLAGS Flags);

        /// <summary>
        /// A null Enumerator gives a null pointer under fixed, so no enumerator filter is sent.
        /// &amp;ClassGuid points at this method's own parameter copy, which is not moved while the
        /// call runs. The result is wrapped even on failure, so callers must check IsInvalid.
        /// </summary>
        internal static SetupDiDestroyDeviceInfoListSafeHandle SetupDiGetClassDevs(Guid ClassGuid, string? Enumerator, HWND hwndParent, SETUP_DI_GET_CLASS_DEVS_FLAGS Flags)
        {
            fixed (char* enumerator = Enumerator)
            {
                return new SetupDiDestroyDeviceInfoListSafeHandle(SetupDiGetClassDevs(&ClassGuid, enumerator, hwndParent, Flags));
            }
        }

        [DllImport("KERNEL32.dll", EntryPoint = "CreateFileW", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern SafeFileHandle CreateFile(string lpFileName, uint dwDesiredAccess, FILE_SHARE_MODE dwShareMode, SECURITY_ATTRIBUTES* lpSecurityAttributes, FILE_CREATION_DISPOSITION dwCreationDisposition, FILE_FLAGS_AND_ATTRIBUTES dwFlagsAndAttributes, nint hTemplateFile);

        /// <summary>
        /// The nullable attributes are copied to a local so their address can be taken; null sends
        /// a null pointer. A null template handle becomes zero.
        /// </summary>
        internal static SafeFileHandle CreateFile(string lpFileName, uint dwDesiredAccess, FILE_SHARE_MODE dwShareMode, SECURITY_ATTRIBUTES? lpSecurityAttributes, FILE_CREATION_DISPOSITION dwCreationDisposition, FILE_FLAGS_AND_ATTRIBUTES dwFlagsAndAttributes, SafeHandle? hTemplateFile)
        {
            var attributes = lpSecurityAttributes.GetValueOrDefault();
            return CreateFile(lpFileName, dwDesiredAccess, dwShareMode, lpSecurityAttributes.HasValue ? &attributes : null, dwCreationDisposition, dwFlagsAndAttributes, hTemplateFile?.DangerousGetHandle() ?? IntPtr.Zero);
        }

        /// <summary>
        /// The SafeHandle parameter keeps the handle alive and referenced for the length of the
        /// call. lpBytesReturned gets the number of output bytes actually written.
        /// </summary>
        [DllImport("KERNEL32.dll", ExactSpelling = true, SetLastError = true)]
        internal static extern BOOL DeviceIoControl(SafeHandle hDevice, uint dwIoControlCode, void* lpInBuffer, uint nInBufferSize, void* lpOutBuffer, uint nOutBufferSize, uint* lpBytesReturned, NativeOverlapped* lpOverlapped);

        [DllImport("KERNEL32.dll", EntryPoint = "GetDriveTypeW", ExactSpelling = true, CharSet = CharSet.Unicode)]
        internal static extern uint GetDriveType(string lpRootPathName);

        [DllImport("KERNEL32.dll", EntryPoint = "GetVolumeNameForVolumeMountPointW", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern BOOL GetVolumeNameForVolumeMountPoint(string lpszVolumeMountPoint, char* lpszVolumeName, uint cchBufferLength);

        /// <summary>
        /// Volume GUID paths such as \\?\Volume{GUID}\ are 49 chars, and the terminator makes 50,
        /// which is why the buffer has exactly that size. new string(char*) stops at the first
        /// null. On failure the out value is empty and GetLastError holds the reason.
        /// </summary>
        internal static bool GetVolumeNameForVolumeMountPoint(string lpszVolumeMountPoint, out string volumeName)
        {
            char* buffer = stackalloc char[50];
            bool result = GetVolumeNameForVolumeMountPoint(lpszVolumeMountPoint, buffer, 50);
            volumeName = result ? new string(buffer) : string.Empty;
            return result;
        }

        /// <summary>
        /// The filter is passed by ref, so the native side reads the caller's struct in place.
        /// </summary>
        [DllImport("USER32.dll", EntryPoint = "RegisterDeviceNotificationW", ExactSpelling = true, SetLastError = true)]
        internal static extern DeviceNotificationHandle RegisterDeviceNotification(nint hRecipient, ref DEV_BROADCAST_DEVICEINTERFACE NotificationFilter, REGISTER_NOTIFICATION_FLAGS Flags);

        /// <summary>
        /// Returns a registration id, where 0 means failure, and that id must later go to
        /// SHChangeNotifyDeregister. Because pshcne is a single struct passed by reference,
        /// cEntries must be 1.
        /// </summary>
        [DllImport("SHELL32.dll", ExactSpelling = true)]
        internal static extern uint SHChangeNotifyRegister(HWND hwnd, SHCNRF_SOURCE fSources, int fEvents, uint wMsg, int cEntries, in SHChangeNotifyEntry pshcne);

        [DllImport("SHELL32.dll", ExactSpelling = true)]
        internal static extern BOOL SHChangeNotifyDeregister(uint ulID);

        /// <summary>
        /// Takes the handle and process id that arrive with a registered notification message. It
        /// fills a pointer to the pidl array and the event id, and the returned lock must be given
        /// to SHChangeNotification_Unlock once they are read.
        /// </summary>
        [DllImport("SHELL32.dll", ExactSpelling = true)]
        internal static extern HANDLE SHChangeNotification_Lock(HANDLE hChange, uint dwProcId, ITEMIDLIST*** pppidl, int* plEvent);

        [DllImport("SHELL32.dll", ExactSpelling = true)]
        internal static extern BOOL SHChangeNotification_Unlock(HANDLE hLock);

        [DllImport("SHELL32.dll", EntryPoint = "SHGetPathFromIDListW", ExactSpelling = true)]
        internal static extern BOOL SHGetPathFromIDList(ITEMIDLIST* pidl, PWSTR pszPath);
    }
}
