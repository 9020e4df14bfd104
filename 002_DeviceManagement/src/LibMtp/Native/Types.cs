using System;

namespace DeviceManagement.LibMtp.Native;

/// <summary>
/// LIBMTP_raw_device_t.
/// </summary>
internal struct RawDevice
{
    public DeviceEntry DeviceEntry;
    public uint BusLocation;
    public byte DeviceNumber;
}

/// <summary>
/// The start of LIBMTP_mtpdevice_t, up to its storage list.
/// </summary>
internal struct MtpDeviceStruct
{
    public byte object_bitsize;
    public IntPtr @params;
    public IntPtr usbinfo;
    public IntPtr storage;
}

internal enum StorageSortBy
{
    NotSorted = 0,
    FreeSpace = 1,
    MaxSpace = 2
}
