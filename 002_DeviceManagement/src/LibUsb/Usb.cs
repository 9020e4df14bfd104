/*
 * Declares P/Invoke bindings for libusb-1.0, loaded from its macOS dylib, plus two helpers that
 * turn an Error result into an exception. Handles are used in a fixed order: Init yields a
 * ContextHandle, a RawDeviceHandle names an enumerated device, and Open turns it into a
 * DeviceHandle. The configuration, interface, string descriptor and transfer calls need that
 * DeviceHandle. Hotplug callbacks registered on a context run only while the event-handling calls
 * are being made on that context.
 */
using DeviceManagement.LibUsb.Native;
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace DeviceManagement.LibUsb;

internal static unsafe class Usb
{
    /// <summary>
    /// The runtime's native library search resolves this name, since no directory is given.
    /// </summary>
    private const string LibUsbPath = "libusb-1.0.0.dylib";

    [DllImport(LibUsbPath, EntryPoint = "libusb_handle_events")]
    public static extern Error HandleEvents(ContextHandle handle);

    [DllImport(LibUsbPath, EntryPoint = "libusb_handle_events_completed")]
    public static extern Error HandleEventsCompleted(ContextHandle ctx, ref int completed);

    [DllImport(LibUsbPath, EntryPoint = "libusb_init")]
    public static extern Error Init(out ContextHandle handle);

    /// <summary>
    /// Exit and Close take raw pointers rather than handle wrappers.
    /// </summary>
    [DllImport(LibUsbPath, EntryPoint = "libusb_exit")]
    public static extern void Exit(IntPtr handle);

    /// <summary>
    /// This overload lets the marshaller pin a managed array for the call, while the pointer
    /// overload below takes memory the caller has already pinned or allocated.
    /// </summary>
    [DllImport(LibUsbPath, EntryPoint = "libusb_bulk_transfer")]
    public static extern Error BulkTransfer(DeviceHandle devHandle, byte endpoint, byte[] data, int length, out int actualLength, uint timeout);

    [DllImport(LibUsbPath, EntryPoint = "libusb_bulk_transfer")]
    public static extern Error BulkTransfer(DeviceHandle devHandle, byte endpoint, byte* data, int length, out int actualLength, uint timeout);

    [DllImport(LibUsbPath, EntryPoint = "libusb_interrupt_transfer")]
    public static extern Error InterruptTransfer(DeviceHandle devHandle, byte endpoint, byte* data, int length, out int actualLength, uint timeout);

    [DllImport(LibUsbPath, EntryPoint = "libusb_get_device_descriptor")]
    public static extern Error GetDeviceDescriptor(RawDeviceHandle handle, out DeviceDescriptor desc);

    [DllImport(LibUsbPath, EntryPoint = "libusb_open")]
    public static extern Error Open(RawDeviceHandle handle, out DeviceHandle devHandle);

    [DllImport(LibUsbPath, EntryPoint = "libusb_close")]
    public static extern void Close(IntPtr devHandle);

    [DllImport(LibUsbPath, EntryPoint = "libusb_set_configuration")]
    public static extern Error SetConfiguration(DeviceHandle devHandle, int configuration);

    [DllImport(LibUsbPath, EntryPoint = "libusb_claim_interface")]
    public static extern Error ClaimInterface(DeviceHandle devHandle, int interfaceNumber);

    [DllImport(LibUsbPath, EntryPoint = "libusb_release_interface")]
    public static extern Error ReleaseInterface(DeviceHandle devHandle, int interfaceNumber);

    /// <summary>
    /// Native code calls the delegate passed here, so the caller must keep it referenced until the
    /// callback is deregistered, or the garbage collector may reclaim it.
    /// </summary>
    [DllImport(LibUsbPath, EntryPoint = "libusb_hotplug_register_callback")]
    public static extern Error HotplugRegisterCallback(
        ContextHandle ctx,
        HotplugEvent events,
        HotplugFlag flags,
        int vendorId, int productId, int devClass,
        HotplugCallbackFn Delegate, IntPtr userData, out int callbackHandle);

    [DllImport(LibUsbPath, EntryPoint = "libusb_hotplug_deregister_callback")]
    public static extern void HotplugDeregisterCallback(ContextHandle ctx, int callbackHandle);

    [DllImport(LibUsbPath, EntryPoint = "libusb_get_string_descriptor_ascii")]
    public static extern Error GetStringDescriptorAscii(DeviceHandle devHandle, byte descIndex, StringBuilder data, int length);

    [DllImport(LibUsbPath, EntryPoint = "libusb_get_descriptor")]
    public static extern Error GetDescriptor(IntPtr devHandle, byte descType, byte descIndex, ref IntPtr data, int length);

    /// <summary>
    /// Both overloads bind the same entry point and differ only in which handle type is marshalled.
    /// </summary>
    [DllImport(LibUsbPath, EntryPoint = "libusb_get_bus_number")]
    public static extern byte GetBusNumber(RawDeviceHandle dev);

    [DllImport(LibUsbPath, EntryPoint = "libusb_get_bus_number")]
    public static extern byte GetBusNumber(DeviceHandle dev);

    [DllImport(LibUsbPath, EntryPoint = "libusb_get_port_number")]
    public static extern byte GetPortNumber(RawDeviceHandle dev);

    [DllImport(LibUsbPath, EntryPoint = "libusb_get_device_address")]
    public static extern byte GetDeviceAddress(RawDeviceHandle dev);

    /// <summary>
    /// Takes a double pointer so libusb can write back the address of the descriptor it allocates.
    /// </summary>
    [DllImport(LibUsbPath, EntryPoint = "libusb_get_config_descriptor")]
    public static extern Error GetConfigDescriptor(IntPtr dev, byte configIndex, ConfigDescriptor** config);

    /// <summary>
    /// Gets an ASCII string descriptor, throws <see cref="LibUsbException"/> on fail.
    /// </summary>
    public static string GetStringDescriptor(DeviceHandle handle, byte descriptorIndex)
    {
        // The capacity of 64 is passed as the buffer length, so libusb writes at most 64 bytes
        // including the terminator, and longer strings are cut to fit.
        var builder = new StringBuilder(64);
        GetStringDescriptorAscii(handle, descriptorIndex, builder, builder.Capacity).ThrowOnError();

        return builder.ToString();
    }

    /// <summary>
    /// Throws <see cref="LibUsbException"/> on failure.
    /// </summary>
    public static DeviceHandle Open(RawDeviceHandle rawHandle)
    {
        Error error = Open(rawHandle, out DeviceHandle devHandle);
        // Throwing before the return means callers never receive a handle from a failed open.
        error.ThrowOnError();
        return devHandle;
    }
}
