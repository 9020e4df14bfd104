/*
 * COM property reader: GetSupportedProperties reports the keys an object ID has, and GetValues
 * returns the values for an object ID and a key collection.
 */
namespace PortableDeviceApiLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Security;

    [ComImport, CompilerGenerated, TypeIdentifier("990bb898-13cc-3f96-8fa3-baad03d1fefe", "PortableDeviceApiLib.IPortableDeviceProperties"), Guid("7F6D695C-03DF-4439-A809-59266BEEE3A6")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPortableDeviceProperties
    {
        void GetSupportedProperties([In, MarshalAs(UnmanagedType.LPWStr)] string pszObjectID, [MarshalAs(UnmanagedType.Interface)] out IPortableDeviceKeyCollection ppKeys);
        /// <summary>
        /// Fills the vtable slot between the two methods around it; removing it would send
        /// GetValues to the wrong native method.
        /// </summary>
        void _VtblGap1_1();
        void GetValues([In, MarshalAs(UnmanagedType.LPWStr)] string pszObjectID, [In, MarshalAs(UnmanagedType.Interface)] IPortableDeviceKeyCollection pKeys, [MarshalAs(UnmanagedType.Interface)] out IPortableDeviceValues ppValues);
    }
}
