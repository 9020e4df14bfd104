/*
 * COM list of property keys, the form GetSupportedProperties returns and GetValues takes to choose
 * which values to fetch. GetCount writes the element count into pcElems; GetAt reads the key at
 * dwIndex into pKey.
 */
namespace PortableDeviceApiLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Security;

    [ComImport, CompilerGenerated, TypeIdentifier("d2710a15-5c09-3a8f-af69-e0b8a7af5ecc", "PortableDeviceApiLib.IPortableDeviceKeyCollection"), Guid("DADA2357-E0AD-492E-98DB-DD61C53BA353")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPortableDeviceKeyCollection
    {
        void GetCount([In] ref uint pcElems);
        void GetAt([In] uint dwIndex, [In] ref _tagpropertykey pKey);
        void Add([In] ref _tagpropertykey key);
        void Clear();
    }
}
