/*
 * USB device whose identifier is built as USB#VID_xxxx&PID_xxxx#serial in upper case, so vendor
 * 0x05ac gives VID_05AC. It owns a SafeHandle that Dispose releases, and the handle takes no part
 * in equality.
 */
using System;

namespace DeviceManagement
{
    internal sealed class MacDevice<T> : Device, IDisposable
        where T : System.Runtime.InteropServices.SafeHandle
    {
        public MacDevice(ushort vendorId, ushort productId, string serialNum, DeviceType deviceType, DateTime mountTime, T handle)
            : base($"USB#VID_{vendorId:x4}&PID_{productId:x4}#{serialNum}".ToUpperInvariant(), deviceType, mountTime)
        {
            VendorId = vendorId;
            ProductId = productId;
            Handle = handle;
        }

        public ushort VendorId { get; }

        public ushort ProductId { get; }

        public T Handle { get; }

        public void Dispose()
        {
            Handle.Dispose();
        }
    }
}
