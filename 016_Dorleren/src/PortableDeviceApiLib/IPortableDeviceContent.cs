/*
 * COM interface to a device's object store, called through its IUnknown-based vtable, so each
 * method's position in the declaration picks the native slot it calls and the order must not
 * change. Properties and Transfer hand out the property reader and resource interfaces, the Create
 * methods make new objects, and Delete removes the IDs held in a collection.
 */
namespace PortableDeviceApiLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Security;

    [ComImport, CompilerGenerated, TypeIdentifier("da074878-9e8a-3ed7-8451-8fdd6c35bd3b", "PortableDeviceApiLib.IPortableDeviceContent"), Guid("6A96ED84-7C73-4480-9938-BF5AF477D426")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPortableDeviceContent
    {
        /// <summary>
        /// The root classes call this with flags 0, the parent ID "DEVICE" and a null filter to
        /// list the top-level objects.
        /// </summary>
        void EnumObjects([In] uint dwFlags, [In, MarshalAs(UnmanagedType.LPWStr)] string pszParentObjectID, [In, MarshalAs(UnmanagedType.Interface)] IPortableDeviceValues pFilter, [MarshalAs(UnmanagedType.Interface)] out IEnumPortableDeviceObjectIDs ppenum);
        void Properties([MarshalAs(UnmanagedType.Interface)] out IPortableDeviceProperties ppProperties);
        void Transfer([MarshalAs(UnmanagedType.Interface)] out IPortableDeviceResources ppResources);
        void CreateObjectWithPropertiesOnly([In, MarshalAs(UnmanagedType.Interface)] IPortableDeviceValues pValues, [In, Out, MarshalAs(UnmanagedType.LPWStr)] ref string ppszObjectID);
        void CreateObjectWithPropertiesAndData([In, MarshalAs(UnmanagedType.Interface)] IPortableDeviceValues pValues, [MarshalAs(UnmanagedType.Interface)] out IStream ppData, [In, Out] ref uint pdwOptimalWriteBufferSize, [In, Out, MarshalAs(UnmanagedType.LPWStr)] ref string ppszCookie);
        void Delete([In] uint dwOptions, [In, MarshalAs(UnmanagedType.Interface)] IPortableDevicePropVariantCollection pObjectIDs, [In, Out, MarshalAs(UnmanagedType.Interface)] ref IPortableDevicePropVariantCollection ppResults);
    }
}
