/*
 * Wraps a disk pointer without owning it. Release does nothing, so the pointer's lifetime stays
 * with whoever supplied it.
 */
using System;
using Microsoft.Win32.SafeHandles;

namespace DeviceManagement.Mac
{
    class DADisk : SafeHandleZeroOrMinusOneIsInvalid
    {
        public DADisk(IntPtr handle) : base(false)
        {
            this.SetHandle(handle);
        }

        protected override bool ReleaseHandle()
        {
            return true;
        }
    }
}
