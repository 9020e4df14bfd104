/*
 * COM list of PROPVARIANT values, the form Delete uses for the object IDs to remove and for its
 * per-object results. GetCount and GetAt read entries; GetType and ChangeType get and set the
 * variant type code, vt.
 */
namespace PortableDeviceApiLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Security;

    [ComImport, CompilerGenerated, TypeIdentifier("1b34a943-d567-3da2-a43b-ab773f8273f0", "PortableDeviceApiLib.IPortableDevicePropVariantCollection"), Guid("89B2E422-4F1B-4316-BCEF-A44AFEA83EB3")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPortableDevicePropVariantCollection
    {
        void GetCount([In] ref uint pcElems);
        void GetAt([In] uint dwIndex, [In] ref tag_inner_PROPVARIANT pValue);
        void Add([In] ref tag_inner_PROPVARIANT pValue);
        void GetType(out ushort pvt);
        void ChangeType([In] ushort vt);
        void Clear();
    }
}
