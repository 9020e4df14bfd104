using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using Windows.Win32;
using Windows.Win32.Devices.DeviceAndDriverInstallation;
using Windows.Win32.Foundation;
using SetupApi = DeviceManagement.Win.SetupApi.PInvoke;

namespace DeviceManagement.Detection
{
    internal sealed partial class WinDeviceWatcher
    {
        /// <summary>
        /// Handles every present device of the interface class as arrived at startup.
        /// </summary>
        private unsafe void EnumerateDevices(Guid classGuid)
        {
            using var deviceInfo = PInvoke.SetupDiGetClassDevs(classGuid, (string?)null, HWND.Null,
                SETUP_DI_GET_CLASS_DEVS_FLAGS.DIGCF_PRESENT | SETUP_DI_GET_CLASS_DEVS_FLAGS.DIGCF_DEVICEINTERFACE);
            var interfaceData = new SetupApi.SP_DEVICE_INTERFACE_DATA { cbSize = (uint)Marshal.SizeOf<SetupApi.SP_DEVICE_INTERFACE_DATA>() };
            for (uint index = 0; SetupApi.SetupDiEnumDeviceInterfaces((HDEVINFO)deviceInfo.DangerousGetHandle(), null, &classGuid, index, &interfaceData); index++)
            {
                uint size = 0;
                SetupApi.SetupDiGetDeviceInterfaceDetail(deviceInfo, interfaceData, null, 0, &size, null);
                var detail = (SetupApi.SP_DEVICE_INTERFACE_DETAIL_DATA_W*)Marshal.AllocHGlobal((int)size);
                try
                {
                    detail->cbSize = (uint)(IntPtr.Size == 8 ? 8 : 6);
                    var devInfoData = new SetupApi.SP_DEVINFO_DATA { cbSize = (uint)Marshal.SizeOf<SetupApi.SP_DEVINFO_DATA>() };
                    if (SetupApi.SetupDiGetDeviceInterfaceDetail(deviceInfo, interfaceData, detail, size, null, &devInfoData))
                    {
                        HandleDeviceArrival(new string((char*)detail->DevicePath), classGuid, DateTime.MinValue, devInfoData.DevInst);
                    }
                }
                finally
                {
                    Marshal.FreeHGlobal((IntPtr)detail);
                }
            }
        }

        /// <summary>
        /// Null when the configuration manager knows no id for the device instance.
        /// </summary>
        private static unsafe string? GetDeviceInstanceId(uint devInst)
        {
            char* buffer = stackalloc char[(int)PInvoke.MAX_PATH];
            return PInvoke.CM_Get_Device_ID(devInst, buffer, PInvoke.MAX_PATH, 0) == CONFIGRET.CR_SUCCESS ? new string(buffer) : null;
        }
    }

    /// <summary>
    /// Unlocks a shell change notification when disposed.
    /// </summary>
    internal sealed class SHChangeNotification_UnlockSafeHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SHChangeNotification_UnlockSafeHandle(IntPtr handle, bool ownsHandle) : base(ownsHandle) => SetHandle(handle);

        protected override bool ReleaseHandle() => PInvoke.SHChangeNotification_Unlock(new HANDLE(handle));
    }
}
