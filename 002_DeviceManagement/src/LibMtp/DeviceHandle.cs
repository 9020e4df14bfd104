/*
 * Wraps a libmtp device pointer as a SafeHandle, released through LIBMTP_Release_Device when
 * disposed or finalized. Open finds a libusb device by bus number and device address and opens it
 * in libmtp. The instance methods pass this handle back to libmtp to list storages or run a custom
 * operation. GetDeviceStorages reads the native device struct directly, so it depends on the
 * storage list that libmtp keeps inside that struct.
 */
using DeviceManagement.LibMtp.Native;
using DeviceManagement.LibUsb;
using Microsoft.Win32.SafeHandles;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DeviceManagement.LibMtp;

internal sealed class DeviceHandle : SafeHandleZeroOrMinusOneIsInvalid
{
    public DeviceHandle() : base(true)
    {
    }

    public static DeviceHandle Open(MacDevice<RawDeviceHandle> device)
    {
        RawDevice raw = new()
        {
            BusLocation = Usb.GetBusNumber(device.Handle),
            DeviceNumber = Usb.GetDeviceAddress(device.Handle),
            DeviceEntry = new DeviceEntry
            {
                VendorId = device.VendorId,
                ProductId = device.ProductId
            }
        };

        return Mtp.LIBMTP_Open_Raw_Device_Uncached(ref raw);
    }

    public IReadOnlyList<DeviceStorageLocation> GetDeviceStorages()
    {
        // Refreshes the storage list inside the native device struct; its return value is not
        // checked, and the struct is read only after this call.
        Mtp.LIBMTP_Get_Storage(this, StorageSortBy.NotSorted);

        MtpDeviceStruct mtp = Marshal.PtrToStructure<MtpDeviceStruct>(handle);
        List<DeviceStorageLocation> storages = new();

        IntPtr next = mtp.storage;
        // Storages form a null-terminated linked list, so a device with no storages yields an
        // empty list.
        while (next != IntPtr.Zero)
        {
            DeviceStorageStruct storage = Marshal.PtrToStructure<DeviceStorageStruct>(next);
            storages.Add(new DeviceStorageLocation(storage.Id, storage.StorageDescription, storage.StorageType, storage.MaxCapacity, storage.FreeSpaceInBytes));
            next = storage.Next;
        }

        return storages.AsReadOnly();
    }

    /// <summary>
    /// Throws <see cref="LibMtpException"/> on failure.
    /// </summary>
    public byte[] GetGenericData(DeviceManagement.Mtp.OpCode opCode)
    {
        IntPtr data = IntPtr.Zero;

        try
        {
            // Any nonzero result counts as failure, and the exception gathers libmtp's error stack
            // for this device.
            if (Mtp.LIBMTP_Custom_Operation_With_Data(this, opCode, out data, out uint response, 0) != 0)
            {
                throw new LibMtpException($"Failed LIBMTP_Get_Generic_Data_No_Params OpCode {opCode} failed.", this);
            }

            byte[] result = new byte[response];
            Marshal.Copy(data, result, 0, (int)response);

            return result;
        }
        finally
        {
            Marshal.FreeHGlobal(data);
        }
    }

    protected override bool ReleaseHandle()
    {
        Mtp.LIBMTP_Release_Device(handle);
        return true;
    }
}
