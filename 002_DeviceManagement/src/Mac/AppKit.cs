/*
 * Declares a CoreFoundation mutable array handle. The owned form drops its reference through
 * CFObject's CFRelease when it is disposed.
 */
using Microsoft.Win32.SafeHandles;

namespace DeviceManagement.Mac
{
    class OwnedCFMutableArray : CFMutableArray
    {
        public OwnedCFMutableArray() : base(true)
        {
        }
    }

    abstract class CFMutableArray : CFObject
    {
        protected CFMutableArray(bool ownsHandle) : base(ownsHandle)
        {
        }
    }
}
