/*
 * SetupAPI device-interface imports used to enumerate device interfaces and read their paths, plus
 * two overloads that take the device info set as a SafeHandle. The overloads add a reference to
 * the handle for the duration of the call, pin managed arguments with fixed, call the raw import
 * and release the reference in finally, so the set cannot be closed mid-call. The three structs
 * mirror the native layouts and are passed by pointer.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;
using Windows.Win32.Devices.DeviceAndDriverInstallation;
using Windows.Win32.Foundation;

namespace DeviceManagement.Win.SetupApi
{
    internal static class PInvoke
    {
        /// <summary>
        /// SetLastError lets callers read the Win32 error after a false result. MemberIndex counts
        /// from 0, and enumeration ends when the call fails with ERROR_NO_MORE_ITEMS.
        /// </summary>
        [DllImport("SETUPAPI.dll", EntryPoint = "SetupDiEnumDeviceInterfaces", ExactSpelling = true, SetLastError = true)]
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        internal unsafe static extern BOOL SetupDiEnumDeviceInterfaces(
            HDEVINFO DeviceInfoSet,
            [Optional] SP_DEVINFO_DATA* DeviceInfoData,
            Guid* InterfaceClassGuid,
            uint MemberIndex,
            SP_DEVICE_INTERFACE_DATA* DeviceInterfaceData);

        /// <summary>
        /// Usually called twice: first with a null detail pointer and size 0 to learn RequiredSize,
        /// then with a buffer of that many bytes.
        /// </summary>
        [DllImport("SETUPAPI.dll", EntryPoint = "SetupDiGetDeviceInterfaceDetailW", ExactSpelling = true, SetLastError = true)]
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        internal unsafe static extern BOOL SetupDiGetDeviceInterfaceDetail(
            HDEVINFO DeviceInfoSet,
            SP_DEVICE_INTERFACE_DATA* DeviceInterfaceData,
            [Optional] SP_DEVICE_INTERFACE_DETAIL_DATA_W* DeviceInterfaceDetailData,
            uint DeviceInterfaceDetailDataSize,
            [Optional] uint* RequiredSize,
            [Optional] SP_DEVINFO_DATA* DeviceInfoData);

        /// <summary>
        /// Wide-character import, so DevicePath is a null-terminated UTF-16 string.
        /// </summary>
        [DllImport("SETUPAPI.dll", EntryPoint = "SetupDiOpenDeviceInterfaceW", ExactSpelling = true, SetLastError = true)]
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        internal unsafe static extern BOOL SetupDiOpenDeviceInterface(
            HDEVINFO DeviceInfoSet,
            PCWSTR DevicePath,
            uint OpenFlags,
            [Optional] SP_DEVICE_INTERFACE_DATA* DeviceInterfaceData);

        /// <summary>
        /// Pinning the in argument gives the native call a fixed address for the caller's struct.
        /// </summary>
        internal unsafe static BOOL SetupDiGetDeviceInterfaceDetail(
             SafeHandle DeviceInfoSet,
             in SP_DEVICE_INTERFACE_DATA DeviceInterfaceData,
             SP_DEVICE_INTERFACE_DETAIL_DATA_W* DeviceInterfaceDetailData,
             uint DeviceInterfaceDetailDataSize,
             uint* RequiredSize,
             SP_DEVINFO_DATA* DeviceInfoData)
        {
            // Records whether DangerousAddRef succeeded, so finally releases only a reference that
            // was actually taken, including when AddRef itself throws.
            bool DeviceInfoSet_addref = false;
            try
            {
                fixed (SP_DEVICE_INTERFACE_DATA* pDeviceInterfaceData = &DeviceInterfaceData)
                {
                    HDEVINFO __DeviceInfoSet;
                    // A null set throws ArgumentNullException before any native call, and the
                    // finally then does nothing.
                    if (DeviceInfoSet is not null)
                    {
                        DeviceInfoSet.DangerousAddRef(ref DeviceInfoSet_addref);
                        __DeviceInfoSet = (HDEVINFO)DeviceInfoSet.DangerousGetHandle();
                    }
                    else { throw new ArgumentNullException(nameof(DeviceInfoSet)); }

                    return SetupDiGetDeviceInterfaceDetail(__DeviceInfoSet, pDeviceInterfaceData, DeviceInterfaceDetailData, DeviceInterfaceDetailDataSize, RequiredSize, DeviceInfoData);
                }
            }
            finally
            {
                if (DeviceInfoSet_addref)
                {
                    DeviceInfoSet.DangerousRelease();
                }
            }
        }

        internal unsafe static BOOL SetupDiOpenDeviceInterface(
            SafeHandle DeviceInfoSet,
            string DevicePath,
            uint OpenFlags,
            SP_DEVICE_INTERFACE_DATA* DeviceInterfaceData)
        {
            bool DeviceInfoSet_addref = false;
            try
            {
                // fixed on a string yields a pointer to its characters, which .NET keeps
                // null-terminated, as the native path parameter needs.
                fixed (char* pDevicePath = DevicePath)
                {
                    HDEVINFO __DeviceInfoSet;
                    if (DeviceInfoSet is not null)
                    {
                        DeviceInfoSet.DangerousAddRef(ref DeviceInfoSet_addref);
                        __DeviceInfoSet = (HDEVINFO)DeviceInfoSet.DangerousGetHandle();
                    }
                    else { throw new ArgumentNullException(nameof(DeviceInfoSet)); }

                    return SetupDiOpenDeviceInterface(__DeviceInfoSet, pDevicePath, OpenFlags, DeviceInterfaceData);
                }
            }
            finally
            {
                if (DeviceInfoSet_addref)
                {
                    DeviceInfoSet.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// As the native API requires, cbSize must be set to the struct's size before the struct is
        /// passed in.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct SP_DEVICE_INTERFACE_DATA
        {
            internal uint cbSize;
            internal Guid InterfaceClassGuid;
            internal uint Flags;
            internal nuint Reserved;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct SP_DEVICE_INTERFACE_DETAIL_DATA_W
        {
            internal uint cbSize;
            /// <summary>
            /// Placeholder for a variable-length UTF-16 path that the native call writes past this
            /// field, so the buffer must span RequiredSize bytes.
            /// </summary>
            internal unsafe fixed byte DevicePath[1];
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct SP_DEVINFO_DATA
        {
            internal uint cbSize;
            internal Guid ClassGuid;
            internal uint DevInst;
            internal nuint Reserved;
        }
    }
}
