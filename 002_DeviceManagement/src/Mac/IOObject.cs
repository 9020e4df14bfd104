/*
 * Wraps IOKit registry objects and releases each one with IOObjectRelease. GetUsbDevice starts
 * from a disk's media entry and walks up the IOService plane through all ancestors, returning the
 * first one that conforms to IOUSBDevice. The caller then owns that object and reads its
 * properties through GetCFPropertyString and GetCFPropertyUShort, which both return null when the
 * key is absent.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace DeviceManagement.Mac
{
    class IOObject : SafeHandleZeroOrMinusOneIsInvalid
    {
        public IOObject() : base(true)
        {
        }

        [DllImport("IOKit.framework/IOKit")]
        static extern int IOObjectRelease(IntPtr obj);

        [DllImport("IOKit.framework/IOKit")]
        private static extern OwnedCFObject IORegistryEntryCreateCFProperty(
            IOObject entry,
            CFString key,
            IntPtr allocator,
            UInt32 options);

        [DllImport("IOKit.framework/IOKit", EntryPoint = "IORegistryEntryCreateCFProperty")]
        private static extern OwnedCFString IORegistryEntryCreateCFStringProperty(
            IOObject entry, 
            CFString key, 
            IntPtr allocator, 
            UInt32 options);

        [DllImport(Constants.CoreFoundationLibrary, CharSet = CharSet.Auto)]
        static extern bool CFNumberGetValue(
            CFObject number,
            CFNumberType theType,
            out IntPtr valuePtr);

        [DllImport("DiskArbitration.framework/DiskArbitration")]
        private static extern IOObject DADiskCopyIOMedia(DADisk disk);

        [DllImport("IOKit.framework/IOKit")]
        private static extern IOObject IOIteratorNext(IOObject iterator);

        [DllImport("IOKit.framework/IOKit")]
        private static extern int IORegistryEntryCreateIterator(IOObject entry, string plane, uint options,
            out IOObject iterator);

        [DllImport("IOKit.framework/IOKit")]
        private static extern bool IOObjectConformsTo(IOObject obj, string className);

        public static IOObject GetUsbDevice(DADisk daDisk)
        {
            using IOObject daMedia = DADiskCopyIOMedia(daDisk);
            // Combining the recursive flag with the parents flag makes the iterator visit every
            // ancestor of the media entry, not only its direct parent.
            IORegistryEntryCreateIterator(daMedia, "IOService", 0x1 /* kIORegistryIterateRecursively */ | 0x2 /* kIORegistryIterateParents */,
                out var iterator);
            using (iterator)
            {
                while (true)
                {
                    // Each object the iterator yields is owned here and must be disposed unless it
                    // is returned. A null or invalid object marks the end of the iteration.
                    IOObject obj = IOIteratorNext(iterator);
                    if (obj == null || obj.IsInvalid)
                        break;

                    // The match is returned without disposing it, which hands ownership to the
                    // caller. The using blocks still release the media entry and the iterator on
                    // the way out.
                    if (IOObjectConformsTo(obj, "IOUSBDevice"))
                        return obj;

                    obj.Dispose();
                }
            }

            // Reached when no ancestor conforms to IOUSBDevice, so callers must handle a null
            // result.
            return null;
        }

        public string GetCFPropertyString(CFString key)
        {
            using CFString value = IORegistryEntryCreateCFStringProperty(this, key, IntPtr.Zero, 0);
            // A missing property yields an invalid handle, which becomes null. Otherwise the text
            // is read before the using block releases the string.
            return value.IsInvalid ? null : value.Value;
        }

        public ushort? GetCFPropertyUShort(CFString key)
        {
            using OwnedCFObject value = IORegistryEntryCreateCFProperty(this, key, IntPtr.Zero, 0);
            if (value.IsInvalid)
            {
                return null;
            }
            // kCFNumberShortType writes a 16-bit value into the IntPtr, and the cast keeps only
            // the low 16 bits. For example, a stored 0x1234 reads as 4660 and a stored -1 reads as
            // 65535.
            CFNumberGetValue(value, CFNumberType.kCFNumberShortType, out var ptr);
            return (ushort)ptr;
        }

        /// <summary>
        /// Runs once, when an owning wrapper is disposed or finalized, and drops this wrapper's
        /// registry reference.
        /// </summary>
        protected override bool ReleaseHandle()
        {
            IOObjectRelease(handle);
            return true;
        }
    }
}
