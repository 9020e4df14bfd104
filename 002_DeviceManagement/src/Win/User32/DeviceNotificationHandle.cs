/*
 * Owning SafeHandle for a device-notification registration: zero and -1 count as invalid, and
 * releasing a valid handle calls UnregisterDeviceNotification, whose result tells the runtime
 * whether the release succeeded.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace DeviceManagement.Win.User32
{
    internal class DeviceNotificationHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        [DllImport("User32.dll", EntryPoint = "UnregisterDeviceNotification")]
        private static extern bool UnregisterDeviceNotification(IntPtr handle);

        public DeviceNotificationHandle()
            : base(ownsHandle: true)
        {
        }

        protected override bool ReleaseHandle()
        {
            return UnregisterDeviceNotification(this.handle);
        }
    }
}
