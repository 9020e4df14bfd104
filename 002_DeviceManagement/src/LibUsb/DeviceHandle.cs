/*
 * Owns an opened USB device pointer and passes it to Usb.Close once on release; zero or minus one
 * counts as no handle.
 */
using Microsoft.Win32.SafeHandles;

namespace DeviceManagement.LibUsb
{
    internal sealed class DeviceHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public DeviceHandle() : base(true)
        {
        }

        protected override bool ReleaseHandle()
        {
            Usb.Close(handle);
            return true;
        }
    }
}
