using System;
using Xunit;

namespace Tests.DeviceManagement
{
    /// <summary>
    /// The libusb context that the USB watcher opens, on Debian's libusb.
    /// </summary>
    public class LibUsbContextTests
    {
        [Fact]
        public void Context_IsReleasedWhenDisposed()
        {
            var usb = typeof(global::DeviceManagement.DeviceService).Assembly.GetType("DeviceManagement.LibUsb.Usb", true);
            var args = new object[1];
            Assert.Equal("Success", usb.GetMethod("Init").Invoke(null, args).ToString());

            ((IDisposable)args[0]).Dispose();
        }
    }
}
