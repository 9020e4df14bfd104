/*
 * COM enumerator of object ID strings; Next returns one ID through pObjIDs, and the root classes
 * call it with a count of 1 until pcFetched comes back 0.
 */
namespace PortableDeviceApiLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Security;

    [ComImport, CompilerGenerated, TypeIdentifier("0210cc92-6217-3f69-adc5-f6d5bb5cd1bd", "PortableDeviceApiLib.IEnumPortableDeviceObjectIDs"), Guid("10ECE955-CF41-4728-BFA0-41EEDF1BBF19")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEnumPortableDeviceObjectIDs
    {
        void Next([In] uint cObjects, [MarshalAs(UnmanagedType.LPWStr)] out string pObjIDs, [In, Out] ref uint pcFetched);
    }
}
