/*
 * Wraps a device pointer that it does not own, so nothing is freed when it is disposed. Equality
 * and hashing use only the pointer value, so two wrappers of one pointer match as the same
 * dictionary or set key.
 */
using System;
using Microsoft.Win32.SafeHandles;

namespace DeviceManagement.LibUsb
{
    internal sealed class RawDeviceHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// Passing false stops Dispose and finalization from calling ReleaseHandle, so the throwing
        /// override below is not reached through them.
        /// </summary>
        public RawDeviceHandle(IntPtr handle) : base(false)
        {
            this.SetHandle(handle);
        }

        protected override bool ReleaseHandle()
        {
            throw new NotSupportedException();
        }

        public override int GetHashCode()
        {
            return this.handle.GetHashCode();
        }

        public override bool Equals(object? obj)
        {
            return obj is RawDeviceHandle other && other.handle == this.handle;
        }
    }
}
