/*
 * Owns a native USB context pointer and passes it to Usb.Exit once on release; zero or minus one
 * counts as no handle.
 */
using Microsoft.Win32.SafeHandles;

namespace DeviceManagement.LibUsb
{
    internal sealed class ContextHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public ContextHandle() : base(true)
        {
        }

        protected override bool ReleaseHandle()
        {
            Usb.Exit(handle);
            return true;
        }
    }
}
