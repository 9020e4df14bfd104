/*
 * Base safe handle for CoreFoundation references. The owned form calls CFRelease once, on dispose
 * or finalization. The unowned form wraps references held elsewhere, and the runtime never calls
 * ReleaseHandle for it.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace DeviceManagement.Mac
{
    class OwnedCFObject : CFObject
    {
        public OwnedCFObject() : base(true)
        {
        }
    }

    class UnownedCFObject : CFObject
    {
        public UnownedCFObject() : base(false)
        {
        }
    }

    internal abstract class CFObject : SafeHandleZeroOrMinusOneIsInvalid
    {
        public CFObject(bool ownsHandle) : base(ownsHandle)
        {
        }

        [DllImport(Constants.CoreFoundationLibrary)]
        private static extern void CFRelease(IntPtr cf);

        protected override bool ReleaseHandle()
        {
            CFRelease(handle);

            return true;
        }
    }
}
