using System;
using System.Runtime.InteropServices;

namespace DeviceManagement.LibUsb;

/// <summary>
/// libusb_error: 0 is success, negative values are failures.
/// </summary>
internal enum Error
{
    Success = 0,
    Io = -1,
    InvalidParam = -2,
    Access = -3,
    NoDevice = -4,
    NotFound = -5,
    Busy = -6,
    Timeout = -7,
    Overflow = -8,
    Pipe = -9,
    Interrupted = -10,
    NoMem = -11,
    NotSupported = -12,
    Other = -99
}

[Flags]
internal enum HotplugEvent
{
    DeviceArrived = 0x01,
    DeviceLeft = 0x02
}

[Flags]
internal enum HotplugFlag
{
    None = 0,
    Enumerate = 0x01
}

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal delegate int HotplugCallbackFn(IntPtr context, IntPtr device, HotplugEvent hotplugEvent, IntPtr userData);
